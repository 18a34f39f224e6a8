using UnityEngine;

/// <summary>
/// Per-level state and scoring singleton: runs the level clock, power wheel charge, match counters
/// and end-of-level bonuses. The last Awake wins the static slot.
/// </summary>
public class LevelState : MonoBehaviour
{	
	// singleton
	static LevelState s_state = null;
	
	public float levelDuration = 240;
	public float hourglassCharge = 60;
	
	// state for this level
	public float gameTime = 0;
	public int powerWheelCharges = 0;
	/// <summary>
	/// Charge used for the end bonus, capped at 8. It only ever follows powerWheelCharges downward,
	/// so spending charge also lowers the bonus.
	/// </summary>
	public int realPowerWheelCharges = 0;
	
	public int maxPowerWheelCharges = 4;
	
	public int scoreMultiplier = 1;
	public int score = 0;
	
	bool gameStarted = false;
	
	public GameObject showAchievementPrefab;
	
	public GameObject[] JarPrefabs;
	public GameObject[] JarColliderPrefabs;
	
	public GameObject[] PuzzlePrefabs;
	public GameObject puzzleCenter;
	
	EventList eventList;
	
	bool gameOver = false;
	/// <summary>
	/// Frozen by EndTheGame so the UI keeps showing the remaining-time fraction after the game is
	/// over.
	/// </summary>
	float gameOverTimePercent = 0;
	int dropCount = 0;
	/// <summary>
	/// Counts only matches made while no powerup was used since the last drop; see
	/// IncrMatchCounter.
	/// </summary>
	int matchCount = 0;
	/// <summary>
	/// Starts as a snapshot of the achievement totals and becomes a per-level delta in EndTheGame.
	/// </summary>
	int match4Count = 0;
	int match5Count = 0;
	
	int powerBonus = 0;
	int timeBonus = 0;
	
	bool didUsePowerWheel = false;
	bool didUsePowerup = false;
	
	/// <summary>
	/// Powerup inventory captured at level start, put back on a loss when IAP is unsupported.
	/// </summary>
	int startHourglass = 0;
	int startBomb = 0;
	int startLightning = 0;
	int startFire = 0;
	
	GameObject currentJar = null;
	GameObject currentJarCollider = null;
	
	// allow debug overrides to select a new jar (argh)
	public int jarOverride = 0;
	public bool isJarOverride = false;
	
	
	// query current state
	public static LevelState Instance
	{
		get
		{
			return s_state;
		}		
	}
	
	// has the game already been started
	public bool IsGameStarted
	{
		get
		{
			return gameStarted;
		}
	}
	
	// is the timer done?
	public bool IsTimeUp
	{
		get
		{
			if (!gameStarted)
				return false;

			// Not started means never timed out, even if gameTime is left over from an earlier
			// level.
			return gameTime >= levelDuration; 
		}
	}	
	
	// get/set the target time for this level
	public float GameDuration
	{
		get
		{
			return levelDuration;
		}
		set
		{
			levelDuration = value;
		}
	}

	// how much time does the hour glass extend by?
	public float HourglassTimeBoost
	{
		get
		{
			return hourglassCharge;
		}
	}
	
	// how much score multiplier have we accumulated
	public int ScoreMultiplier
	{
		get
		{
			return scoreMultiplier;
		}
		set
		{
			scoreMultiplier = value;
		}
	}
	
	// get/set our score
	public int Score
	{
		get
		{
			return score;
		}
		set
		{
			score = value;
		}
	}
	
	// how much time has elapsed
	public float GameTime
	{
		get
		{
			if (gameStarted)
				return gameTime;
			return 0;
		}	
		// Writes before BeginNewGame are dropped.
		set
		{
			if (gameStarted)
				gameTime = value;
		}
	}
	
	// just used
	public void UsePowerWheel()
	{
		didUsePowerWheel = true;
		PowerUser.Instance.Count++;
	}
	
	// are we running low on time?
	public bool IsTimeLow
	{
		get
		{
			if (!gameStarted)
				return false;
			if (GameState.IsUnlimitedTime.Value)
				return false;
			
			// Under 45 seconds left counts as low; unlimited time never does.
			return GameTimeRemaining < 45;
		}
	}
	
	// what percentage of the target time has elapsed
	public float GamePercentRemaining
	{
		get
		{
			if (gameOver)
			{
				return gameOverTimePercent;
			}
			
			if (levelDuration == 0 || !gameStarted)
				return 1;
			// Min keeps the value at or below 1 if gameTime goes negative (for example after an
			// hourglass boost); it can drop below 0 once time runs out.
			return Mathf.Min(1, 1 - gameTime / levelDuration);
		}
	}
	
	// what percentage is the power meter charged
	public float PowerWheelPercentage
	{
		get
		{
			// Four of 4 charges gives 1.0; 6 charges is still clamped to 1.0.
			return Mathf.Clamp01((float)powerWheelCharges / maxPowerWheelCharges);			
		}
	}
	
	// set/get the current charge on our power wheel
	public int PowerWheelCharges
	{
		get
		{
			return powerWheelCharges;
		}
		set
		{
			// Plays the charge sound only on the step that first reaches max, not on every later
			// increment.
			if (value >= maxPowerWheelCharges && powerWheelCharges < maxPowerWheelCharges)
			{
				GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ChargePowerWheel, 1.0f, 
					AudioManager.AudioPriority.High);
			}
			
			powerWheelCharges = value;
			
			// Spending charge pulls the bonus charge down with it; adding charge never raises it
			// here.
			if (powerWheelCharges < realPowerWheelCharges)
				realPowerWheelCharges = powerWheelCharges;
		}
	}
	
	// set/get the current charge on our power wheel
	public int PowerWheelTrueCharge
	{
		get
		{
			return realPowerWheelCharges;
		}
		set
		{
			// 8 charges to the power wheel X 250 points each
			realPowerWheelCharges = Mathf.Min(value, 8);
		}
	}
	
	// is the power wheel fully charged?
	public bool IsPowerWheelCharged
	{
		get
		{
			return powerWheelCharges >= maxPowerWheelCharges;
		}			
	}
	
	public bool UsedPowerUp
	{
		get
		{
			return didUsePowerup;
		}
		set
		{
			didUsePowerup = value;
		}
	}
	
	// increment and decrement our counters for 'matches'
	public void IncrDropCounter()
	{
		dropCount++;
		// Each drop clears the powerup flag so the next match counts again.
		didUsePowerup = false;
	}
	
	public void IncrMatchCounter()
	{
		if (gameStarted && !didUsePowerup)
			matchCount++;
	}
	
	// what percentage of moves resulted in a match?
	public int MatchPercentage()
	{
		if (dropCount == 0)
			return 0;
		
		// Truncates: 2 matches out of 3 drops gives 66.
		return (int)(100.0f * ((float)matchCount / dropCount));
	}
	
	// how many points from the power wheel?
	public int PowerWheelBonus
	{
		get
		{
			return powerBonus;
		}
	}
	
	// how many points from the time bonus
	public int TimeBonus
	{
		get
		{
			return timeBonus;
		}
	}
	
	// how many points for the game total
	public int TotalScore
	{
		get
		{
			return score + timeBonus + powerBonus;
		}
	}
	
	// how many drops did the user have to use to win the game
	public int DropCount
	{
		get
		{
			return dropCount;
		}
	}
	
	// how many 2 x 2 matches did the user earn
	public int Match4Count
	{
		get
		{
			return match4Count;
		}
	}
	
	// how many 5-ball matches did the user earn
	public int Match5Count
	{
		get
		{
			return match5Count;
		}
	}
	
	// how many seconds are left on the clock
	public float GameTimeRemaining
	{
		get
		{
			if (GameState.IsUnlimitedTime.Value)
				return 1000;
			return levelDuration - gameTime;
		}
	}
	
	// how many bonus points from remaining time
	public int GameBonusRemaining
	{
		get
		{
			// Uses the GameDB duration, not levelDuration, so hourglass changes to levelDuration
			// do not change the bonus; 10 points per whole second, never negative.
			int bonus = (int)Mathf.Max(GameDB.Instance.LevelDuration - gameTime, 0);
			return bonus * 10;
		}		
	}

	// the game ended, tally up the bonuses for the game over state
	public void EndTheGame(bool gameWon)
	{
		// Runs once per level; repeat calls are ignored.
		if (gameOver)
			return;
		
		// A loss leaves scores and gameOver untouched, so a later win call can still tally.
		if (!gameWon)
		{
			// if the store supports purchases,
			// stop restoring your powerups on game end
			if (Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP))
			{
				// never restore powerups on a loss now
				return;
			}
			
			GameState.PowerupFire = startFire;
			GameState.PowerupBombs = startBomb;
			GameState.PowerupHourglass = startHourglass;
			GameState.PowerupLightning = startLightning;
			
			return;
		}
		
		// how much time was left on the clock
		gameOverTimePercent = GamePercentRemaining;
		
		// how many 4-matches and 5-ball bonuses
		match4Count = Match4.Instance.Count - match4Count;
		// Turns the Start snapshot into this level's count; this relies on Start having stored the
		// totals.
		match5Count = Match5.Instance.Count - match5Count;
		
		// turn the secondes remaining into points
		int bonus = (int)Mathf.Max(GameDB.Instance.LevelDuration - gameTime, 0); 
		// 35.7 seconds left becomes 35, which gives 350 points.
		timeBonus = bonus * 10;
		
		// turn the power charges into points
		
		// 8 charges to the power wheel X 250 points each
		// if we cached some extra power, don't show it in the UI
		powerBonus = Mathf.Min(realPowerWheelCharges, 8)  * 250;
				
		// never using the power wheel once, get a big bonus
		if (!didUsePowerWheel)
		{
			ZenMarbles.Instance.Count++;
		}
		
		// TotalScore already includes both bonuses, which must be set before these checks.
		if (TotalScore > 5000)
		{
			Score5000.Instance.Count++;
		}
		if (TotalScore > 10000)
		{
			Score10000.Instance.Count++;
		}
		
		// update our current database with the total score
		GameDB.Instance.LevelScore = TotalScore;
		
		// cleared out the during gameplay stuff
		gameOver = true;
	}
	
	// start to charge the power wheel after a delay
	public void IncrPowerWheel()
	{
		// create an event to delay
		AddTimedEvent(3.50f, IncreasePowerWheelEvent, null);
	}
	
	public void DelayFreeBall(BallDescriptor ball, float time)
	{
		AddTimedEvent(time, FreeBallEvent, ball);
	}
	
	void IncreasePowerWheelEvent(object data)
	{
		PowerWheelCharges++;
		
		// used to calculate score bonus
		PowerWheelTrueCharge++;
	}
	
	void FreeBallEvent(object data)
	{
		// got the ball? good...
		BallDescriptor ball = data as BallDescriptor;
		if (ball != null)
		{
			EffectRenderer.Instance.BeginExplosion(ball.gameObject.transform.position, 20, 
				EffectRenderer.ParticleType.Bubble);
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.ExplodeMarble, 1.0f, 
				AudioManager.AudioPriority.Normal);
			
			// Powerup marbles fly to their panel slot; dest is an offset from the ball, not a
			// world position.
			if (ball.IsPowerUp)
			{
				Debug.Log("Ball zapping a power-up");
				
				// figure out where we're going
				Vector3 dest = ball.PowerupPosition - ball.gameObject.transform.position;

				BallRenderer.Instance.FreeBallFade(ball, dest);
			}
			else
			{
				// this will actually throw it away later...
				BallRenderer.Instance.FreeBall(ball);	
			}
		}
	}
	
	public void AddTimedEvent(float timeFromNow, EventCallback callback, object data)
	{
		eventList.AddTimedEvent(timeFromNow, callback, data);
	}
	
	// snapshot our powerups so we can put them back
	// in case they fail the level
	public void SnapshotPowerups()
	{
		startHourglass = GameState.PowerupHourglass;
		startBomb = GameState.PowerupBombs;
		startLightning = GameState.PowerupLightning;
		startFire = GameState.PowerupFire;
		Debug.Log("Snapshot. Lightning is now: " + startLightning);
	}	

	// create our new game state
	public void BeginNewGame()
	{
		gameTime = 0;
		gameStarted = true;
		// Must come after gameStarted is set so a failed level restores these counts.
		SnapshotPowerups();
	}	
	
	void ShowAchievementCallback(AchievementItem item)
	{
		Debug.Log("Showing achievement");
		
		// show the achievement!
		if (showAchievementPrefab) 
		{
			GameObject achievement = Instantiate(showAchievementPrefab) as GameObject;
			if (achievement != null)
			{
				achievement.GetComponent<ShowAchievement>().BeginShowAchievement(item);
				// Parented under this object so the popup goes away with the level.
				achievement.transform.parent = this.gameObject.transform;
			}
		}		
	}
	
	void OnEnable()
	{
		Debug.Log("Register achievement listener");
		// Every OnEnable registers again, so OnDisable must unregister to avoid double popups.
		AchievementManager.Instance.RegisterCallbacks(ShowAchievementCallback, null);
	}
	
	void OnDisable()
	{
		AchievementManager.Instance.UnregisterCallbacks(ShowAchievementCallback, null);
	}
	
	public void CreateJar(int jar)
	{
		if (currentJar)
			Destroy(currentJar);
		if (currentJarCollider)
			Destroy(currentJarCollider);
		
		// Indexes come from GameDB or the debug override with no bounds check.
		currentJarCollider = Instantiate(JarColliderPrefabs[jar]) as GameObject;
		currentJar = Instantiate(JarPrefabs[jar]) as GameObject;
		currentJar.transform.parent = this.gameObject.transform.parent;
	}
	
	void Awake()
	{
		s_state = this;
	}
	
	// Use this for initialization
	void Start ()
	{
		int jar = GameDB.Instance.GetJarIndex;
		CreateJar(jar);
		
		// Created in Start, so AddTimedEvent calls made before Start have no list to use.
		eventList = new EventList();
		
		// Clamped so a stale puzzle index from GameDB still picks a valid prefab.
		int puzzle = Mathf.Clamp(GameDB.Instance.GetPuzzleImageIndex, 0, PuzzlePrefabs.Length - 1);
		
		// hmm, 75 seconds to recharge doesn't quite make you feel good when it's done...
		hourglassCharge = GameDB.Instance.RechargeTime;
		
		// updates our game time
		GameDuration = GameDB.Instance.LevelDuration;
		
		GameObject thumbImage = Utils.InstantiateAsChild(PuzzlePrefabs[puzzle],  Vector3.zero, puzzleCenter);
		thumbImage.transform.localScale = Vector3.one;
		
		// Baseline totals; EndTheGame subtracts them to get per-level counts.
		match4Count = Match4.Instance.Count;
		match5Count = Match5.Instance.Count;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// update the game time
		if (gameStarted 
			&& !DropController.Instance.IsGameOver())
			gameTime += Time.deltaTime;						
		
		// sorry dude! timer be tickin...
        if (GameTimeRemaining < 10 && !DropController.Instance.IsGameOver())
        {
			// Requested every frame while under 10 seconds; GameAudio is left to handle a sound
			// that is already playing.
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.TimeCountDown, 1.0f, AudioManager.AudioPriority.High);
        }
        else
        {
			GameAudio.StopCountdownTimer();
        }
		
		// handle any outstanding time based events
		eventList.ProcessEventList();
		
		// argh, made the jar too late...
		if (isJarOverride)
		{
			isJarOverride = false;
			// Applied in Update so an inspector change after Start still swaps the jar.
			CreateJar(jarOverride);
		}
	}
}
