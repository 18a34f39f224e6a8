/*
 * Builds the game's text table once and serves it through the static DB property. The constructor
 * fills an "en" sub-database with UI labels, story text, tips, store and achievement strings. It
 * then fills a small "fr" sub-database with font names, one prompt and a nested "play" table of
 * scale floats. The first read of DB runs the constructor, and later reads return the same
 * Database. Values keep their %name% tokens and %r% markers as literal text, and nothing here
 * substitutes them.
 */
using MasterBlaster;

class JOMLocalizeText
{
    /// <summary>
    /// Set by the DB getter on its first call and never reset, so the table is built only once
    /// through that path.
    /// </summary>
    private static JOMLocalizeText s_inst;
    /// <summary>
    /// Field initializers run before the constructor body, so db already exists when CreateSubDB is
    /// called below. Each JOMLocalizeText owns its own Database.
    /// </summary>
    private Database db = new Database();
    /// <summary>
    /// The whole table is built in one pass from literals, with no file or asset loading. Adding a
    /// language or a string means adding AddStringEntry calls here.
    /// </summary>
    public JOMLocalizeText()
    {
        // The "en" sub-database holds the full key set, and "fr" below holds only a few keys. Most
        // values are display text, but the font entries, the tipNicon entries and several tips
        // hold names instead.
        Database w = db.CreateSubDB("en");
        // The four font entries hold font names rather than text. customfont is set only in "en",
        // while "fr" repeats the other three with the same values.
        w.AddStringEntry("font", "LatinFont");
        w.AddStringEntry("outlinefont", "LatinOutline");
        w.AddStringEntry("smoothfont", "LatinSmooth");
        w.AddStringEntry("customfont", "LatinInlaid");
        // dropstart is the short start prompt. Its key, written DropStart, is also the value of
        // many tipN entries further down.
        w.AddStringEntry("dropstart", "Drop a marble to begin");
        // firstdropstart and firstdropstartmouse differ only in their first two sentences, touch
        // versus mouse. A change to the shared rules text has to be made in both.
        w.AddStringEntry("firstdropstart", "Touch to position the marble over the bowl. Lift your finger to drop and begin your game. Match 3 or more of the same marble to empty the bowl. Connect the puzzle pieces to complete the level.");
        w.AddStringEntry("firstdropstartmouse", "Use the mouse to position the marble over the bowl. Left click to drop and begin your game. Match 3 or more of the same marble to empty the bowl. Connect the puzzle pieces to complete the level.");
        // fruitflower is the key that tip12 names as FruitFlower.
        w.AddStringEntry("fruitflower", "Flower-Fruit Mountain is the home of the Monkey King, but nobody has seen him for years.");
        w.AddStringEntry("monkeykingtitle", "The Monkey King");
        // The Monkey King panel uses a title and two paragraphs. The second paragraph is stored
        // under the key monkeykindpara2, exactly as written on the next line.
        w.AddStringEntry("monkeykingpara1", "The Monkey King was born of ancient rock formed by the forces of chaos on Flower-Fruit Mountain.");
        // The %r% marker appears twice in a row inside the text. It is stored literally, and only
        // the code that shows the string gives it meaning.
        w.AddStringEntry("monkeykindpara2", "Trapped for 500 years as a punishment for offending heaven, Sanzang has freed him from his prison.%r%%r%The Monkey King has agreed to follow you on your quest for truth, however the Monkey King has a strong will. To control this willful creature, he has been given a magical headband which he cannot remove.");
        w.AddStringEntry("dragontitle", "The Dragon Prince");
        
        // dragonpara1 stops mid-sentence and dragonpara2 continues it. The pair must be shown one
        // after the other, and re-splitting the text means moving words across both keys.
        w.AddStringEntry("dragonpara1", "The Dragon Prince is the third son of the Dragon King who lived under the sea. Banished from heaven for destroying a precious");
        w.AddStringEntry("dragonpara2", "pearl, the Dragon Prince was sent to aide Sanzang on his journey. However, the Dragon Prince did not recognize Sansang or companion and attacked them. The Dragon Prince lost a battle with the Monkey King and retreated to the sea. The Monkey King found him and for his cleverness solving the puzzle, the Dragon Prince transformed himself into a white horse for Sanzang to ride on his journey.");
        
        w.AddStringEntry("piglettitle", "Pigsy");
        // Same split as the dragon pair: pigletpara1 ends on "heavenly" and pigletpara2 starts
        // with "celebration".
        w.AddStringEntry("pigletpara1", "Once an immortal in command of the heavenly navy of the Milky Way, Zhu Bajie the pig behaved badly during a heavenly");
        w.AddStringEntry("pigletpara2", "celebration. He offended the Moon Goddess and was banished from Heaven. Zhu Bajie was sent to live a life as a mortal on earth. However, there was a mistake in the reincarnation wheel and he was born as half man half pig. Pigsy is very greedy and needs to eat constantly. By solving his puzzle, Pigsy agrees to leave the village and follow Sansang on his journey.");
        
        w.AddStringEntry("sandytitle", "Sandy Monk");
        
        // sandypara1 ends at a comma and sandypara2 completes the sentence, so the two keys form
        // one text.
        w.AddStringEntry("sandypara1", "Sandy was once a member of the imperial court and stood in attendance near the Hall of Miraculous Mist. During a Peach Banquet,");
        w.AddStringEntry("sandypara2", "Sandy accidentally smashed a crystal goblet belonging to the Queen Mother of the West. Turned to sand and exiled to Earth, the Sandy Monk took up residence near Kaidu River where he terrorized the local villagers and passing travelers. Subdued by the Monkey King and Pigsy, the Sandy Monk joined Sansang on his journey.");
        
        // sandyparaearly is a separate one-line text about the same character. It is not part of
        // the two-part sandy paragraphs.
        w.AddStringEntry("sandyparaearly", "Here lies a monk made of sand who terrorizes local villagers and travellers.");
        // newgame1 uses the same doubled %r% marker as the Monkey King paragraph to separate its
        // parts.
        w.AddStringEntry("newgame1", "In the year 629 a young monk named Sanzang left his home in China on a journey in search of truth. It was a journey that defied an emperor, challenged the thinking of a generation and inspired one of the greatest stories in Chinese literature.%r%%r%It was a journey to the west.");
        
        // Tap hints for the three power-ups that act on a single marble: bomb, lightning and fire.
        w.AddStringEntry("tapbomb", "Tap marble to unlock");
        w.AddStringEntry("taplightning", "Tap marble to zap");
        w.AddStringEntry("tapfire", "Tap marble to melt");
        // Counter labels are an "x" followed by one token per power-up. The token names differ
        // from the key names: bombcount uses %bombs% and hourglasscount uses %hourglass%.
        w.AddStringEntry("bombcount", "x%bombs%");
        w.AddStringEntry("hourglasscount", "x%hourglass%");
        w.AddStringEntry("firecount", "x%fire%");
        w.AddStringEntry("lightningcount", "x%lightning%");

        w.AddStringEntry("returnmap", "Return to map");
        w.AddStringEntry("loadgamelevel", "Loading");
        
        // End-of-level labels; the values that go with them follow.
        w.AddStringEntry("powerwheelbonustext", "Power Bonus");
        w.AddStringEntry("timebonustext", "Time Bonus");
        w.AddStringEntry("totalscoretext", "Total");

        // scorenumber, timebonus, powerwheelbonus and totalscore are nothing but a token, so their
        // shown text is the substituted value alone. The other lines in this group add a fixed
        // label.
        w.AddStringEntry("scorenumber", "%score%");
        w.AddStringEntry("timebonus", "%timebonus%");
        w.AddStringEntry("timebonusremain", "Bonus %timebonusremain%");
        w.AddStringEntry("powerwheelbonus", "%powerbonus%");

        // drops has two spaces between "Drops:" and the token, and that spacing is part of the
        // stored text.
        w.AddStringEntry("drops", "Drops:  %dropcount%");
        w.AddStringEntry("totalscore", "%totalscore%");
        w.AddStringEntry("droppercentage", "Match Percentage: %droppercent%");
        w.AddStringEntry("match4count", "Match 4: %match4count%");
        w.AddStringEntry("match5count", "Match 5: %match5count%");

        // In-play tips. The three low-time variants split by remedy: use an hourglass, spend coins
        // on time, or buy unlimited time in the store.
        w.AddStringEntry("playtippower", "Tip: Use the power wheel to grab items from the jar");
        w.AddStringEntry("playtipbuy", "Tip: Use some of your coins to charge the power wheel");
        w.AddStringEntry("playtipusehourglass", "Tip: Your time is running low. Use an hourglass to increase your play time.");
        w.AddStringEntry("playtipbuytime", "Tip: Your time is running low. Use some of your coins to buy more time.");
        w.AddStringEntry("playtipbuyunlimited", "Tip: Your time is running low. Why not buy unlimited time in the store?");
        // This touch and mouse pair for Race the Clock mirrors firstdropstart, ending with the
        // time limit instead of the puzzle goal.
        w.AddStringEntry("tipracetheclock", "Touch to position the marble over the bowl. Lift your finger to drop and begin your game. Match 3 or more of the same marble to empty the bowl before time runs out.");
        w.AddStringEntry("tipracetheclockmouse", "Use the mouse to position the marble over the bowl. Left click to drop and begin your game. Match 3 or more of the same marble to empty the bowl before time runs out.");
        // racetheclock describes the mode, not how to play it.
        w.AddStringEntry("racetheclock", "Play a solitaire game of Race the Clock. Empty the jar before the time runs out. Just you and a jar of marbles.");
       
        // endgame1 ends at a comma and endgame2 finishes the sentence, so the two keys must be
        // shown together.
        w.AddStringEntry("endgame1", "Sanzang was a real Budhist monk who lived c. 596 to 664. He was a scholar and translator who wrote of the interactions between India and China during the Tang Dyanasty. Despite a time of war between China and the Eastern Türk Göktürks,");
        w.AddStringEntry("endgame2", "Sansang left China in search of sacred Budhist scrolls. His travels led him through modern day Afghanistan, and down into India. His journey and the return home took 17 years and inspired one of the great works of Chinese literature: The Journey to the West");

        // tiptitle heads the tip panel. The tips themselves are keyed tip followed by a number,
        // starting at 0.
        w.AddStringEntry("tiptitle", "Tip");
        // tip0 holds FirstDropStart, tip12 holds FruitFlower and many tips hold DropStart. These
        // match the keys firstdropstart, fruitflower and dropstart apart from letter case, so not
        // every tip value is final text.
        w.AddStringEntry("tip0", "FirstDropStart");
        w.AddStringEntry("tip1", "Match 4 or more marbles to charge the power wheel. The power wheel can be used to destroy marbles.");
        // A tipNicon entry attaches an icon name to tip N. Only tips 1, 6, 7, 8, 9, 10, 16, 21,
        // 28, 48 and 60 have one, and the names used equal JOMStoreItem's product ids.
        w.AddStringEntry("tip1icon", "powerwheel");
        w.AddStringEntry("tip2", "It's very tranquil near the pond. Drop a marble to start your game.");
        w.AddStringEntry("tip3", "The faster you play, the higher your time bonus");
        w.AddStringEntry("tip4", "Match 3 hourglass marbles to take them from the jar. Hourglasses can increase your time.");
        w.AddStringEntry("tip5", "Koi symbolize good luck and fortune. Solve the puzzle to release them to bring good luck to your journey.");
        w.AddStringEntry("tip6", "When the power wheel is charged you may use it to grab special marbles from the jar.");
        w.AddStringEntry("tip6icon", "powerwheel");
        w.AddStringEntry("tip7", "The more power added to the power wheel the more marbles it can destroy");
        w.AddStringEntry("tip7icon", "powerwheel");
        w.AddStringEntry("tip8", "Save your power wheel to boost your score");
        w.AddStringEntry("tip8icon", "powerwheel");
        w.AddStringEntry("tip9", "Use the hourglass to increase your time.");
        w.AddStringEntry("tip9icon", "hourglass");
        w.AddStringEntry("tip10", "Use Cherry Bomb power-ups to destroy locks faster.");
        w.AddStringEntry("tip10icon", "bomb");
        w.AddStringEntry("tip11", "Plan your drops so marbles will fall creating combinations. The more marbles that connect in a single drop, the higher your score.");
        w.AddStringEntry("tip12", "FruitFlower");
        w.AddStringEntry("tip13", "The waterfall has an almost magical property to it.");
        w.AddStringEntry("tip14", "Stepping stones on the map remind you where missed power-ups are. You can go back and get them any time.");
        w.AddStringEntry("tip15", "Save your power-ups. They can help you later in the game.");
        w.AddStringEntry("tip16", "Plan carefully when you have special marbles in the jar. Don't go too fast or they will block you. Match 4 and use the wheel early.");
        w.AddStringEntry("tip16icon", "powerwheel");
        w.AddStringEntry("tip17", "The Monkey King used to sit under the nearby peach tree, protecting the other monkeys from harm. Where could he be?");
        w.AddStringEntry("tip18", "Some marbles have locks on them. Match 3 to unlock the marbles before you can remove them.");
        w.AddStringEntry("tip19", "DropStart");
        w.AddStringEntry("tip20", "This bridge crosses the river at the top of Water Curtain Waterfall. There is a cave in the waterfall that was once the home of the Monkey King.");
        w.AddStringEntry("tip21", "Lightning destroys all marbles of the same type, removing them from the jar.");
        w.AddStringEntry("tip21icon", "lightning");
        w.AddStringEntry("tip22", "Marbles shift and fall continuously during game play. Be patient and make your moves carefully.");
        w.AddStringEntry("tip23", "Be careful not to drop the marbles outside the jar.");
        w.AddStringEntry("tip24", "A Dragon Prince has occupied a nearby temple. He admires cunning and determination.");
        // tip25, tip26 and most tips from tip29 to tip47 hold only DropStart. The few with their
        // own text are tip27, tip28, tip31, tip42 and tip43.
        w.AddStringEntry("tip25", "DropStart");
        w.AddStringEntry("tip26", "DropStart");
        w.AddStringEntry("tip27", "As you travel up Fiery Mountain, it gets colder. Match 3 or more to thaw frozen marbles.");
        w.AddStringEntry("tip28", "Use Dragon Fire to thaw frozen marbles faster.");
        w.AddStringEntry("tip28icon", "fire");
        w.AddStringEntry("tip29", "DropStart");
        w.AddStringEntry("tip30", "DropStart");
        w.AddStringEntry("tip31", "Despite the freezing cold, the heat from the many fires provides warmth and comfort");
        w.AddStringEntry("tip32", "DropStart");
        w.AddStringEntry("tip33", "DropStart");
        w.AddStringEntry("tip34", "DropStart");
        w.AddStringEntry("tip35", "DropStart");
        w.AddStringEntry("tip36", "DropStart");
        w.AddStringEntry("tip37", "DropStart");
        w.AddStringEntry("tip38", "DropStart");
        w.AddStringEntry("tip39", "DropStart");
        w.AddStringEntry("tip40", "DropStart");
        w.AddStringEntry("tip41", "DropStart");
        w.AddStringEntry("tip42", "There is a rumor that a pig man lives in a nearby village.");
        w.AddStringEntry("tip43", "The pig man is incredibly strong, but lazy. He is eating all the villager's food.");
        w.AddStringEntry("tip44", "DropStart");
        w.AddStringEntry("tip45", "DropStart");
        w.AddStringEntry("tip46", "DropStart");
        w.AddStringEntry("tip47", "DropStart");
        w.AddStringEntry("tip48", "Use the power wheel to destroy obstacles in the jar");
        w.AddStringEntry("tip48icon", "powerwheel");
        // The numbering jumps from tip48 to tip54, and this table adds no entries for tip49 to
        // tip53.
        w.AddStringEntry("tip54", "Along the edge of the Kaidu River, a monk made of sand terrorizes travelers. Solve his riddle to pass safely.");
        w.AddStringEntry("tip55", "DropStart");
        w.AddStringEntry("tip56", "Villagers frequently disappear along the river.");
        w.AddStringEntry("tip57", "DropStart");
        w.AddStringEntry("tip58", "DropStart");
        w.AddStringEntry("tip59", "A golden bridge permits passage over the deep sands along the Kaidu River.");
        w.AddStringEntry("tip60", "Use the lightning to destroy obstacles in the jar.");
        w.AddStringEntry("tip60icon", "lightning");
        // tip61 is one of the few tips from tip54 onwards with prose instead of DropStart.
        w.AddStringEntry("tip61", "This dragon canoe will carry Sansang and his companions the final length of the journey to Thunder Temple");
        w.AddStringEntry("tip62", "DropStart");
        w.AddStringEntry("tip63", "Local villagers fish in these waters for fish, shrimp and crabs.");
        w.AddStringEntry("tip64", "DropStart");
        w.AddStringEntry("tip65", "DropStart");
        // tip66 is the highest tip number in the table.
        w.AddStringEntry("tip66", "Thunder Temple is finally in sight. Stay true to your path and you will fulfill your destiny.");
        // Lost-game tips split three ways: an hourglass is held, no hourglass but coins are held,
        // or neither.
        w.AddStringEntry("losttiphavehourglass", "Use your hourglass to increase the amount of playing time available");
        w.AddStringEntry("losttipnohourglasswithcoins", "Use coins to purchase an hourglass from the store. With an hourglass you can increase your play time.");
        w.AddStringEntry("losttipnohourglassnocoins", "Acquire coins in the store to purchase an hourglass. An hourglass may be used to incease your play time.");

        // Timeout banner and pause-menu labels follow.
        w.AddStringEntry("timesup", "Times Up!");

        w.AddStringEntry("gamepause", "Game paused");

        w.AddStringEntry("resume", "Resume");
        // uselaser and lockorientation are option labels that sit beside resume in the pause menu.
        w.AddStringEntry("uselaser", "Use laser pointer");
        w.AddStringEntry("lockorientation", "Lock orientation");

        // Map location names are keyed by short ids (koi, lamp, peachtree, pagoda and so on) that
        // differ from the shown names. Renaming a place means changing the value only, not the
        // key.
        w.AddStringEntry("koi", "Koi Pond");
        w.AddStringEntry("lamp", "Bamboo Forest");
        w.AddStringEntry("peachtree", "Fruit-Flower");
        w.AddStringEntry("bridge", "Water Curtain Bridge");
        w.AddStringEntry("pagoda", "Dragon Temple");
        w.AddStringEntry("peak", "Fire Mountain");
        w.AddStringEntry("monestary", "Guanyin Monastery");
        w.AddStringEntry("village", "Gao Village");
        w.AddStringEntry("castle", "Princess Castle");
        w.AddStringEntry("bridge2", "Bridge over Kaidu");
        w.AddStringEntry("fishing", "Fishing Village");
        w.AddStringEntry("temple", "Thunder Temple");
        
        // stonename uses %count%, the same token name that achievementpercent uses below.
        w.AddStringEntry("stonename", "Step %count%");

        // Store labels. The coin titles list the amounts that
        // JOMStoreItem.NotifySuccessfulPurchase adds for the 1000coins to 25000coins products. The
        // text and the amounts are set separately, so changing one means editing both.
        w.AddStringEntry("restorepurchase", "Restore purchase");
        w.AddStringEntry("restorebuypurchase", "Buy/Restore purchase");
        w.AddStringEntry("storetitle", "Store");
        w.AddStringEntry("featureitem", "Featured");
        w.AddStringEntry("buycoins", "Buy Coins");
        w.AddStringEntry("buycherrybomb", "Cherry Bomb");
        w.AddStringEntry("buyhourglass", "Hourglass");
        w.AddStringEntry("buyfire", "Dragon Fire");
        w.AddStringEntry("buylightning", "Lighting Blast");
        w.AddStringEntry("buyunlockgame", "Unlock Game");
        w.AddStringEntry("buyunlimitedtime", "Unlimited Time");
        w.AddStringEntry("buypower", "Charge Power Wheel");
        w.AddStringEntry("buy1kcoins", "1,000 coins");
        w.AddStringEntry("buy5kcoins", "5,000 coins");
        w.AddStringEntry("buy10kcoins", "10,000 coins");
        w.AddStringEntry("buy15kcoins", "15,000 coins");
        w.AddStringEntry("buy25kcoins", "25,000 coins");
        // One store title for each freestyle difficulty.
        w.AddStringEntry("freestyleeasy", "Easy Freestyle Play");
        w.AddStringEntry("freestylemedium", "Medium Freestyle Play");
        w.AddStringEntry("freestylehard", "Hard Freestyle Play");

        // Each achievement block adds an award label, a locked title and description, and an
        // awarded title and description. The counts named in the descriptions are text only, and
        // no threshold is set here.
        w.AddStringEntry("match4award", "Match 4 achievement");
        w.AddStringEntry("match4lockedtitle", "Match 4");
        w.AddStringEntry("match4lockdesc", "Make 20 combinations of 4 similar marbles");
        w.AddStringEntry("match4awardtitle", "Match 4 Awarded");
        w.AddStringEntry("match4awarddesc", "Make 20 combinations of 4 similar marbles");



        w.AddStringEntry("match5award", "Match 5 achievement");
        w.AddStringEntry("match5lockedtitle", "Match 5");
        w.AddStringEntry("match5lockdesc", "Make 10 combinations of 5 similar marbles");
        w.AddStringEntry("match5awardtitle", "Match 5 Awarded");
        w.AddStringEntry("match5awarddesc", "Make 10 combinations of 5 similar marbles");

        w.AddStringEntry("bombadieraward", "Bombadier achievement");
        w.AddStringEntry("bombadierlockedtitle", "Bomadier");
        w.AddStringEntry("bombadierlockdesc", "Use 4 bombs in the game");
        w.AddStringEntry("bombadierawardtitle", "Bombadier Awarded");
        w.AddStringEntry("bombadierawarddesc", "Use 4 bombs in the game");

        w.AddStringEntry("lightningaward", "Lightning blast achievement");
        w.AddStringEntry("lightninglockedtitle", "Lightning Blast");
        w.AddStringEntry("lightninglockdesc", "Use 4 lightning blasts in the game");
        w.AddStringEntry("lightningawardtitle", "Lightning Blast Awarded");
        w.AddStringEntry("lightningawarddesc", "Use 4 lightning blasts in the game");

        w.AddStringEntry("fireballaward", "Fire ball achievement");
        w.AddStringEntry("fireballlockedtitle", "Fire Ball");
        w.AddStringEntry("fireballlockdesc", "Use 4 dragon fire in the game");
        w.AddStringEntry("fireballawardtitle", "Fire Ball Awarded");
        w.AddStringEntry("fireballawarddesc", "Use 4 dragon fire in the game");

        w.AddStringEntry("timeshiftaward", "Time shifter achievement");
        w.AddStringEntry("timeshiftlockedtitle", "Time Shifter");
        w.AddStringEntry("timeshiftlockdesc", "Use 5 hourglasses in the game");
        w.AddStringEntry("timeshiftawardtitle", "Time Shifter Awarded");
        w.AddStringEntry("timeshiftawarddesc", "Use 5 hourglasses in the game");

        w.AddStringEntry("grabberaward", "Power grabber achievement");
        w.AddStringEntry("grabberlockedtitle", "Power Grabber");
        w.AddStringEntry("grabberlockdesc", "Grab 5 special marbles with the power wheel");
        w.AddStringEntry("grabberawardtitle", "Power Grabber Awarded");
        w.AddStringEntry("grabberawarddesc", "Grab 5 special marbles with the power wheel");

        w.AddStringEntry("zenmarblesaward", "Zen marbles achievement");
        w.AddStringEntry("zenmarbleslockedtitle", "Zen Marbles");
        w.AddStringEntry("zenmarbleslockdesc", "Complete 20 levels without the power wheel");
        w.AddStringEntry("zenmarblesawardtitle", "Zen Marbles Awarded");
        w.AddStringEntry("zenmarblesawarddesc", "Complete 20 levels without the power wheel");

        w.AddStringEntry("peachtreesaward", "Collector achievement");
        w.AddStringEntry("peachtreelockedtitle", "Marble Collector");
        w.AddStringEntry("peachtreelockdesc", "Collect 5 special marbles without power wheel");
        w.AddStringEntry("peachtreeawardtitle", "Marble Collector Awarded");
        w.AddStringEntry("peachtreeawarddesc", "Collect 5 special marbles without power wheel");

        w.AddStringEntry("poweruseraward", "Power user achievement");
        w.AddStringEntry("poweruserlockedtitle", "Power User");
        w.AddStringEntry("poweruserlockdesc", "Use the power wheel 10 times");
        w.AddStringEntry("poweruserawardtitle", "Power User Awarded");
        w.AddStringEntry("poweruserawarddesc", "Use the power wheel 10 times");

        w.AddStringEntry("chargeraward", "Charger achievement");
        w.AddStringEntry("chargerlockedtitle", "Charger");
        w.AddStringEntry("chargerlockdesc", "Charge the power wheel 150 times");
        w.AddStringEntry("chargerawardtitle", "Charger Awarded");
        w.AddStringEntry("chargerawarddesc", "Charger the power wheel 150 times");

        w.AddStringEntry("score5kaward", "Score 5k achievement");
        w.AddStringEntry("score5klockedtitle", "Score 5k");
        w.AddStringEntry("score5klockdesc", "Score 5,000 or more points on 10 levels");
        w.AddStringEntry("score5kawardtitle", "Score 5k Awarded");
        w.AddStringEntry("score5kawarddesc", "Score 5,000 or more points on 10 levels");

        w.AddStringEntry("score10kaward", "Score 10k achievement");
        w.AddStringEntry("score10klockedtitle", "Score 10k");
        w.AddStringEntry("score10klockdesc", "Score 10,000 or more points on 10 levels");
        w.AddStringEntry("score10kawardtitle", "Score 10k Awarded");
        w.AddStringEntry("score10kawarddesc", "Score 10,000 or more points on 10 levels");
       
       

        // achievementcompletion and achievementpercent each carry two tokens, a count and a total,
        // under different names.
        w.AddStringEntry("achievementcompletion", "Completed %achievementcompleted% of %achievementtotal%");
        w.AddStringEntry("achievementpercent", "%count% of %total%");
        w.AddStringEntry("coins", "%coins%");

        // Notices for the four power-ups when one is missed.
        w.AddStringEntry("hourglassmissed", "Hourglass missed");
        w.AddStringEntry("firemissed", "Fire missed");
        w.AddStringEntry("bombmissed", "Cherry bomb missed");
        w.AddStringEntry("lightningmissed", "Lightning missed");

        // Prompt naming the Escape key for leaving full-screen mode.
        w.AddStringEntry("escapefullscreen", "Press <Escape> to exit full screen mode");

        // The demo notice is stored as two entries, demoversion and demoversion2.
        w.AddStringEntry("demoversion", "Thank you for playing the Jar of Marbles II demo. To continue you journey, please visit one of our distribution partners to obtain the full version.");
        w.AddStringEntry("demoversion2", "Jar of Marbles II is available on the web, for the PC and Mac OSX platforms, for Apple iPhone and iPad and Google Android devices.");
        
        // Build-stage labels. versionnumber is fixed text, so the shown version changes only when
        // this string is edited.
        w.AddStringEntry("alphabuild", "Alpha Build");
        w.AddStringEntry("beta1build", "Beta 1 Build");
        w.AddStringEntry("beta2build", "Beta 2 Build");
        w.AddStringEntry("releasecandidate1", "Release Candidate 1");
        w.AddStringEntry("releasecandidate2", "Release Candidate 2");
        w.AddStringEntry("versionnumber", "Version 1.0");

        // Store notices: the titles, and the texts of the errors the store passes.
        w.AddStringEntry("purchasefailed", "Purchase failed");
        w.AddStringEntry("purchasecancelled", "Purchase cancelled");
        w.AddStringEntry("paymentdeclined", "The payment was declined.");
        w.AddStringEntry("paymentcancelled", "The payment was cancelled.");
        // The godmode key equals JOMStoreItem.c_ToggleGod, the product id of the god-mode store
        // item.
        w.AddStringEntry("free", "Free");
        w.AddStringEntry("godmode", "God Mode");

        // The power wheel's charge: %percent% is filled by its own parser, and the sign follows.
        w.AddStringEntry("percent", "%percent%%");
        // percentsymbol holds the sign alone, for places that show it apart from a number.
        w.AddStringEntry("percentsymbol", "%");
        // Short labels for remaining amounts and for the resolution picker.
        w.AddStringEntry("remaining", "Remaining");
        w.AddStringEntry("currentresolution", "Current resolution");
        w.AddStringEntry("newresolution", "New resolution");

        // Leaderboard panel titles; a timed panel adds its length.
        w.AddStringEntry("race", "Race");
        w.AddStringEntry("timed", "Timed");
        w.AddStringEntry("elimination", "Elimination");
        // These keys begin with the number of minutes. The lengths offered are 3, 5, 10, 15 and
        // 20.
        w.AddStringEntry("3minutes", "3 Minutes");
        w.AddStringEntry("5minutes", "5 Minutes");
        w.AddStringEntry("10minutes", "10 Minutes");
        w.AddStringEntry("15minutes", "15 Minutes");
        w.AddStringEntry("20minutes", "20 Minutes");

        // Trivia, by GameState's trivia id: the two lines of the trivia panel ("a" and "b") and the
        // whole text for a TextFormatter. numtrivia is a number.
        w.AddStringEntry("numtrivia", "1");
        w.AddStringEntry("trivia0a", "Pigsy once commanded the heavenly navy of the Milky Way.");
        w.AddStringEntry("trivia0b", "He was banished from Heaven for offending the Moon Goddess.");
        // trivia0 is trivia0a and trivia0b joined by one space, so editing either line means
        // editing this one too.
        w.AddStringEntry("trivia0", "Pigsy once commanded the heavenly navy of the Milky Way. He was banished from Heaven for offending the Moon Goddess.");


        // "fr" holds only three font names and dropstart. Its dropstart is the English text with
        // an "EN: " prefix, and it has no customfont and no other text keys.
        Database w2 = db.CreateSubDB("fr");
        w2.AddStringEntry("font", "LatinFont");
        w2.AddStringEntry("outlinefont", "LatinOutline");
        w2.AddStringEntry("smoothfont", "LatinSmooth");
        w2.AddStringEntry("dropstart", "EN: Drop a marble to begin");

        // "play" is nested under "fr", not under the root, so it is reached through that
        // sub-database. scalex and scaley, both 1.0, are the only float entries in the table.
        Database play = w2.CreateSubDB("play");
        play.AddFloatEntry("scalex", 1.0f);
        play.AddFloatEntry("scaley", 1.0f);
    }

    /// <summary>
    /// Callers read the table through this property. The first read builds every entry via the
    /// constructor, and later reads return the same Database.
    /// </summary>
    public static Database DB
    {
        get
        {
            if (s_inst == null)
            {
                // Once set, s_inst is never cleared, so the constructor runs at most once through
                // this getter.
                s_inst = new JOMLocalizeText();
            }

            return s_inst.db;
        }
    }
}
