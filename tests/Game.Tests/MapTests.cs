/*
 * Checks the map scene: stone states from saved progress, selecting and playing stones, missed
 * power-up hints, the companions' walk and their one-time story, switching halves, the social
 * page, god mode, the unlock purchase, freestyle stones and the upsell at stone 19. Complete
 * records progress in GameDB the way a finished level does, and Map builds a full map root that
 * reads that progress when it starts. So each test sets up Managers and progress first, then calls
 * Map, then clicks and steps frames.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MapTests : Scene
	{
		/// <summary>
		/// Both are set by Map and replaced on each call.
		/// </summary>
		MapSelector map;
		GameObject playButton;

		/// <summary>The map scene: 72 stones (one a level), 36 on each half, the companions, the freestyle stones, Play and the upsell.</summary>
		void Map(int count = 72)
		{
			Application.LoadLevel("map 1");
			Frames(1);
			GameObject root = Build("Map", typeof(MapSelector), typeof(MapStoryline));
			map = root.GetComponent<MapSelector>();
			map.map1 = Child(root, "Map 1");
			map.map2 = Child(root, "Map 2");
			map.stones = new SteppingStone[count];
			map.monkeyPositions = new Vector3[count];
			map.pigPositions = new Vector3[count];
			map.sandyPositions = new Vector3[count];
			for (int i = 0; i < count; i++)
			{
				GameObject stone = Child(i < 36 ? map.map1 : map.map2, "Stone " + i, typeof(MeshCollider), typeof(SteppingStone));
				stone.transform.localPosition = new Vector3(-5.5f + i % 12, 2 - 2 * (i % 36 / 12), 0);
				stone.transform.localScale = new Vector3(0.8f, 0.8f, 1);
				map.stones[i] = stone.GetComponent<SteppingStone>();
				// Every companion's stop for a stone is the stone's own position.
				map.monkeyPositions[i] = map.pigPositions[i] = map.sandyPositions[i] = stone.transform.localPosition;
			}
			map.monkWalkObject = Child(root, "Monk");
			map.monkRideObject = Child(root, "Monk on Horse");
			map.monkeyKingObject = Child(root, "Monkey King");
			map.pigletObject = Child(root, "Piglet");
			map.sandyObject = Child(root, "Sandy");
			map.canoeObject = Child(root, "Canoe");
			map.fullCanoeObject = Child(root, "Full Canoe");
			map.puzzleCenter = Child(root, "Puzzle");
			map.puzzlePrefabs = new GameObject[12];
			for (int i = 0; i < 12; i++)
			{
				map.puzzlePrefabs[i] = Prefab("Puzzle " + i, typeof(PuzzleMgrMap));
				// Each puzzle prefab gets an empty pieces array, so no puzzle pieces are placed.
				map.puzzlePrefabs[i].GetComponent<PuzzleMgrMap>().pieces = new GameObject[0];
			}
			map.mapHintPrefab = Prefab("Missed Hint");
			Child(map.mapHintPrefab, "Label", typeof(TextMesh), typeof(LocalizeText));
			map.upsellImage = Child(root, "Upsell");
			map.demoImage = Child(root, "Demo");
			// Both images start hidden, so a test can see the map turn one on.
			map.upsellImage.active = map.demoImage.active = false;
			GameObject[] freestyle = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				freestyle[i] = Child(root, "Freestyle " + i, typeof(MeshCollider), typeof(FreestyleStone));
				// The three freestyle stones sit at x = -4, 0 and 4, with difficulty 0, 1 and 2
				// for easy, medium and hard.
				freestyle[i].transform.localPosition = new Vector3(-4 + 4 * i, -4, -11);
				freestyle[i].GetComponent<FreestyleStone>().difficultyIndex = i;
			}
			map.easyButton = freestyle[0];
			map.mediumButton = freestyle[1];
			map.hardButton = freestyle[2];
			map.freeStyleEasyHintPrefab = map.freeStyleMediumHintPrefab = map.freeStyleHardHintPrefab = Prefab("Freestyle Hint");
			GameObject loading = Prefab("Loading", typeof(LevelLoader));
			loading.GetComponent<LevelLoader>().progressBar = Child(loading, "Bar", typeof(ProgressBarMesh)).GetComponent<ProgressBarMesh>();
			map.loadGamePrefab = loading;

			MapStoryline story = root.GetComponent<MapStoryline>();
			story.monkeyKingPrefab = Prefab("Monkey Story");
			story.dragonPresentPrefab = Prefab("Dragon Story");
			story.pigletPrefab = Prefab("Piglet Story");
			story.sandyPrefab = Prefab("Sandy Story");
			story.canoePrefab = Prefab("Canoe Story");

			playButton = Child(root, "Play", typeof(MeshCollider), typeof(PlayButtonMap));
			playButton.transform.localPosition = new Vector3(6, -4.5f, -11);
			root.active = true;
			Frames(1);
		}

		/// <summary>
		/// The absolute index is split into puzzle absolute / 6 and level absolute % 6; for example
		/// 13 gives puzzle 2, level 1. The companions' walk is turned off afterwards, so a test
		/// must set MoveCharacterPieces again to see it.
		/// </summary>
		static void Complete(int absolute)
		{
			GameDB.Instance.SetPuzzle(GameDB.Instance.GetPuzzleName(absolute / 6));
			GameDB.Instance.SetLevelDB(absolute % 6);
			GameDB.Instance.CurrentLevelIndexAbsolute = absolute;
			GameDB.Instance.LevelCompleted = true;
			GameState.Instance.MoveCharacterPieces = false;
		}

		[Fact]
		public void StonesFollowTheSavedProgressAndPlayLoadsTheChosenLevel()
		{
			Managers();
			for (int i = 0; i < 3; i++) Complete(i);
			// Completing levels 0 to 2 makes level 3 the next one.
			Assert.Equal(3, GameDB.Instance.NextLevelIndex);
			// a map with fewer stones than the database has levels
			Map(70);

			Assert.Equal(3, map.CurrentLevelIndex);
			Assert.True(map.stones[3].isNext && map.stones[3].isVisited);
			Assert.False(map.stones[4].isVisited || map.stones[4].IsActive);
			// Stone 1 is expected to be marked missing (its power-up was not collected) and stone
			// 0 not; stone 5, the sixth of its puzzle, is a milestone.
			Assert.True(map.stones[1].isMissing);
			Assert.False(map.stones[0].isMissing);
			Assert.True(map.stones[5].isMilestone);
			Assert.Equal("Koi", GameDB.Instance.LevelDB);
			Assert.Null(map.mapHintObject);

			// a visited stone is selected
			Click(map.stones[1].gameObject);
			// 60 frames let the selection settle before it is read.
			Frames(60);
			Assert.Equal(1, map.CurrentLevelIndex);
			Assert.Equal(1, GameDB.Instance.CurrentLevelIndexAbsolute);

			// a stone not reached yet does nothing
			Click(map.stones[4].gameObject);
			// Stone 4 is neither visited nor active, so clicking it keeps the selection on 1.
			Assert.Equal(1, map.CurrentLevelIndex);

			Click(playButton);
			Frames(1);
			// Play loads the game scene and moves both the next and current index to the chosen
			// level 1.
			Assert.Equal("simplebowl", Application.loadedLevelName);
			Assert.Equal(1, GameDB.Instance.NextLevelIndex);
			Assert.Equal(1, GameDB.Instance.CurrentLevelIndex);
		}

		[Fact]
		public void EachMissedPowerUpHasItsHint()
		{
			Managers();
			for (int i = 0; i < 5; i++) Complete(i);
			Map();
			// The hint text is indexed by stone; slot 0 is never read because the loop stops at
			// stone 1.
			string[] hints = { null, "Cherry bomb missed", "Hourglass missed", "Fire missed", "Lightning missed" };
			for (int i = 4; i >= 1; i--)
			{
				Click(map.stones[i].gameObject);
				Frames(60);
				Assert.Equal(hints[i], map.mapHintObject.GetComponentInChildren<LocalizeText>().Text);
			}
		}

		[Fact]
		public void AfterAWonLevelTheCompanionsWalkOnAndItsStoryShowsOnce()
		{
			Managers();
			for (int i = 0; i < 6; i++) Complete(i);
			// Completing all six levels of the first puzzle sets the Monkey story element.
			Assert.Equal("Monkey", GameDB.Instance.StoryElement);
			GameState.Instance.MoveCharacterPieces = true;
			Map();

			// Exactly one story is shown and the element is cleared; the walk starts at stone 5
			// and after 120 frames reaches 6, ending at stone 6's position plus monkWalkOffset.
			Assert.Equal(1, Stories());
			Assert.Equal("", GameDB.Instance.StoryElement);
			Assert.True(map.monkeyKingObject.active);
			Assert.Equal(5, map.CurrentLevelIndex);
			Frames(120);
			Assert.Equal(6, map.CurrentLevelIndex);
			Assert.False(GameState.Instance.MoveCharacterPieces);
			Assert.Equal(map.stones[6].transform.localPosition + map.monkWalkOffset, map.monkWalkObject.transform.localPosition);

			// Neither a new map nor a restart shows the story again, because the cleared element
			// is kept.
			Map();
			Assert.Equal(0, Stories());
			Quit();
			Managers();
			Map();
			Assert.Equal(0, Stories());
		}

		[Fact]
		public void TheHalvesSwapAndTheStoryTellerTellsSandysEarlyStory()
		{
			Managers();
			// Level 40 lies on the second half (36 and up), so map2 is shown at the origin and
			// map1 is moved out to x = 100.
			GameDB.Instance.NextLevelIndex = 40;
			Map();
			Assert.Equal(Vector3.zero, map.map2.transform.localPosition);
			Assert.Equal(100, map.map1.transform.localPosition.x);

			GameObject toMap1 = Build("To Map 1", typeof(MeshCollider), typeof(ButtonSwitchMap));
			toMap1.transform.position = new Vector3(-6, -4.5f, -20);
			toMap1.GetComponent<ButtonSwitchMap>().activateMap = map.map1;
			toMap1.GetComponent<ButtonSwitchMap>().deactivateMap = map.map2;
			GameObject teller = Build("Story", typeof(MeshCollider), typeof(StoryTeller));
			teller.transform.position = new Vector3(-3, -4.5f, -20);
			teller.GetComponent<StoryTeller>().storyPrefab = Prefab("Story");
			teller.GetComponent<StoryTeller>().sandyEarlyPrefab = Prefab("Sandy Early");
			toMap1.active = teller.active = true;
			Frames(1);
			Click(toMap1);
			// After switching, map1 is at the origin and the monk, whose stone 40 is on map2, is
			// moved out to x = 100.
			Assert.Equal(Vector3.zero, map.map1.transform.localPosition);
			Assert.Equal(100, map.monkWalkObject.transform.localPosition.x);

			// Without companion 2 the teller shows the early Sandy story; once companion 2 is set
			// it shows the general story.
			Click(teller);
			Assert.NotNull(System.Array.Find((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Sandy Early(Clone)"));
			GameDB.Instance.SetCompanion(2, true);
			Click(teller);
			Assert.NotNull(System.Array.Find((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Story(Clone)"));
		}

		[Fact]
		public void TheSocialPageShowsThisPuzzlesBestScoresAndLeaderboardsShowTheirData()
		{
			Managers();
			Complete(0);
			// Each score is set after its Complete, so 1234 belongs to level 0 and 20000 to level
			// 1.
			GameDB.Instance.LevelScore = 1234;
			Complete(1);
			GameDB.Instance.LevelScore = 20000;
			Map();
			GameObject page = Build("Social", typeof(SocialPage));
			SocialPage social = page.GetComponent<SocialPage>();
			social.leaderboardTitle = Child(page, "Title", typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>();
			social.stepStones = new LocalizeText[6];
			social.levelScore = new CCText[6];
			for (int i = 0; i < 6; i++)
			{
				social.stepStones[i] = Child(page, "Stone " + i, typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>();
				social.stepStones[i].textID = "stonename";
				social.levelScore[i] = Child(page, "Score " + i, typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();
			}
			social.totalScore = Child(page, "Total", typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();
			social.tellFriend = Child(page, "Tell a Friend");
			page.active = true;
			Frames(2);
			// The page shows the first puzzle: stone names are numbered from 1, scores use a
			// thousands comma, the unplayed level 2 shows "----" and the total is 1234 + 20000 =
			// 21,234.
			Assert.Equal("Koi Pond", social.leaderboardTitle.Text);
			Assert.Equal("Step 3", social.stepStones[2].Text);
			Assert.Equal("1,234", social.levelScore[0].Text);
			Assert.Equal("20,000", social.levelScore[1].Text);
			Assert.Equal("----", social.levelScore[2].Text);
			Assert.Equal("21,234", social.totalScore.Text);
			Assert.False(social.tellFriend.active);

			GameObject panel = Build("Race Board", typeof(Leaderboards));
			panel.GetComponent<Leaderboards>().mode = GameState.GamePlayMode.Race;
			panel.GetComponent<Leaderboards>().title = Child(panel, "Title", typeof(TextMesh)).GetComponent<TextMesh>();
			GameObject row = Child(Child(panel, "Rows"), "Row", typeof(TextMesh), typeof(LeaderboardFormat));
			row.GetComponent<LeaderboardFormat>().val = row.GetComponent<TextMesh>();
			panel.active = true;
			Frames(1);
			// A race board with no data shows dashes in its row and the mode's name as its title.
			Assert.Equal("-----", row.GetComponent<TextMesh>().text);
			Assert.Equal("Race", panel.GetComponent<Leaderboards>().title.text);
		}

		[Fact]
		public void GodOpensEveryStoneInAPreReleaseBuildOnly()
		{
			Managers();
			GameDB.Instance.IsGod = true;
			Map();
			Click(map.stones[25].gameObject);
			// God alone does not open stone 25; the selection stays at 0.
			Assert.Equal(0, map.CurrentLevelIndex);

			ApplicationState.Instance.IsPreRelease = true;
			try
			{
				Map();
				// In a pre-release build every stone is visited and stone 20 can be selected.
				Assert.True(System.Array.TrueForAll(map.stones, s => s.isVisited));
				Click(map.stones[20].gameObject);
				Frames(60);
				Assert.Equal(20, map.CurrentLevelIndex);
			}
			finally
			{
				// ApplicationState.Instance is shared, so the flag is put back even if an
				// assertion fails.
				ApplicationState.Instance.IsPreRelease = false;
			}
		}

		[Fact]
		public void AnUnlockAnsweredPaidInATestOpensTheMapBeyondStoneNineteen()
		{
			Managers();
			GameDB.Instance.NextLevelIndex = 19;
			Map();
			GameObject buy = Build("Buy", typeof(MeshCollider), typeof(ButtonMapPurchase));
			buy.transform.position = new Vector3(-3, -3, -20);
			buy.active = true;
			Frames(1);
			// The test store is told to answer as paid and then completes the buy call; the answer
			// is reset in finally so other tests see an unpaid store.
			RENVEVIATestStore.Instance.AnswerPaid(true);
			try
			{
				Click(buy);
				RENVEVIATestStore.Instance.SucceedTheCall();
				Frames(2);
			}
			finally
			{
				RENVEVIATestStore.Instance.AnswerPaid(false);
			}
			// After the purchase the game is premium and the unlock item is hidden, so a rebuilt
			// map shows no upsell and Play loads the game.
			Assert.True(GameState.IsPremium.Value);
			Assert.False(Store.Instance.FindStoreItem("unlock").IsVisible);
			Map();
			Assert.False(map.upsellImage.active);
			Click(playButton);
			Frames(1);
			Assert.Equal("simplebowl", Application.loadedLevelName);
		}

		static int Stories()
		{
			// Counts the Monkey story instances currently in the scene.
			return System.Array.FindAll((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Monkey Story(Clone)").Length;
		}

		[Fact]
		public void AFreestyleStonePicksALevelOfItsDifficulty()
		{
			Managers();
			Map();
			Click(map.mediumButton);
			Assert.True(GameDB.Instance.IsFreeStylePlay);
			// The medium stone picks freestyle index 1 with five marble types; playing it leaves
			// the story's NextLevelIndex at 0.
			Assert.Equal(1, GameDB.Instance.CurrentFreestyleIndex);
			Assert.Equal(5, GameDB.Instance.NumBallTypes);
			Click(playButton);
			Frames(1);
			Assert.Equal("simplebowl", Application.loadedLevelName);
			Assert.Equal(0, GameDB.Instance.NextLevelIndex);
		}

		[Fact]
		public void FromStoneNineteenTheUnlockIsOfferedAndPlayIsOff()
		{
			Managers();
			for (int i = 0; i < 19; i++) Complete(i);
			GameState.Instance.MoveCharacterPieces = true;
			Map();
			Frames(120);
			// After the 120 frame walk the current stone is 19; from there the upsell is shown and
			// Play stays on the map.
			Assert.Equal(19, map.CurrentLevelIndex);
			Assert.True(map.upsellImage.active);
			Assert.False(map.demoImage.active);
			Click(playButton);
			Assert.Equal("map 1", Application.loadedLevelName);

			GameObject menu = Build("Main Menu", typeof(MeshCollider), typeof(ButtonMapPurchase));
			menu.transform.position = new Vector3(3, -3, -20);
			menu.GetComponent<ButtonMapPurchase>().buttonState = ButtonMapPurchase.State.MainMenu;
			menu.active = true;
			Frames(1);
			// A purchase button set to the MainMenu state goes back to the main menu.
			Click(menu);
			Assert.Equal("mainmenu", Application.loadedLevelName);
		}
	}
}
