/*
 * Drives one level's marble-drop play each frame. Update first checks whether the game has ended,
 * then turns pointer or keyboard input into a horizontal aim (vPos, x). It calls ChooseNextBall to
 * queue and promote marbles, and ValidateBalls to drop held marbles whose type has run out. It
 * also shows tips and places the two marbles it owns: nextBall, waiting at vDropPosition, and
 * dropBall, held at the aim until release. Awake must run before anything reads Instance, and
 * Start fills ballRenderer and vDropPosition before Update uses them.
 */
using UnityEngine;

public class DropController : MonoBehaviour {
	private const int c_DefaultLayer = 0;
	private const int c_LayerMaskBackground = 256;
	/// <summary>
	/// Marbles that are queued or held sit on this layer. A released marble goes back to layer 0
	/// (c_DefaultLayer), and at a puzzle win every active marble is moved onto this layer.
	/// </summary>
	public const int c_NextBallLayer = 9;

	public GameObject ballObj;
	public GameObject explosion;
	public BallDescriptor nextBall;
	public BallDescriptor dropBall;
	
	public GameObject nextDropPos;	// Where the next bomb is dropping

	public GameObject InGameMenu;				// this is the menu that gets loaded when you hit the Esc key
	public GameObject InGameMenuPremium;
	public GameObject CurrentInGameMenu;		// the current in game menu
	public GameObject PauseGameDialog;
	public GameObject dropToStart;
	public GameObject dropToStartIcon;
	public GameObject dropToBeginPrefab;		// banner that is different from level to level
	public GameObject firstDropBannerPrefab;
	public GameObject lockedMarbleBannerPrefab;
	public GameObject frozenMarbleBannerPrefab;
	public GameObject fruitFlowerBannerPrefab;
	public GameObject pigletFlowerBannerPrefab;
	public GameObject dragonPrinceBannerPrefab;
	public GameObject sandyBannerPrefab;
	public GameObject playField;
	public GameObject tipBuyPowerPrefab;
	public GameObject tipUsePowerPrefab;		
	public GameObject tipUseHourglassPrefab;
	public GameObject tipBuyHourglassPrefab;
	public GameObject tipBuyUnlimitedTimePrefab;
	
	public GameObject timeNotify;
	private bool dismissTimeWarning = false;
	private bool canShowTimeWarning = true;
	
	private GameObject currentPauseGame;

	public int numBalls = 10;
	/// <summary>
	/// Height of the held marble and of the release point; vPos.y is reset to it every frame.
	/// </summary>
	public float y = 3.0f;
	/// <summary>
	/// Aim position used to place and release dropBall; its x is x clamped to plus or minus
	/// playAreaWidth.
	/// </summary>
	private Vector3 vPos = Vector3.zero;

	public GameObject scoresheetPrefab;
	private bool lastMouseState = false;

	/// <summary>
	/// Unclamped horizontal aim. Playfield hits and the arrow-key axis both write it, and it is
	/// kept within plus or minus 22.
	/// </summary>
	public float x = 0;
	/// <summary>
	/// Set to float.MaxValue on every playfield hit, so that the comparison in Update then copies
	/// the hit position into x. Without a hit it equals vPos.x, so key movement is not overwritten.
	/// </summary>
	public float lastMouseX;

	public BallRenderer ballRenderer;

	/// <summary>
	/// Slide-in time for a newly queued marble moving to its resting spot.
	/// </summary>
	private Timers.Interval nextBallInterval = new Timers.Interval(.45f);

	private BallRenderer.BallType nextBallType = BallRenderer.BallType.None;
	private BallRenderer.BallType currentBallType = BallRenderer.BallType.None;

	/// <summary>
	/// Level time at which the current dropBall was promoted. ChooseNextBall waits more than 1
	/// second after it, and Update slides the held marble and blocks pointer drops for the first
	/// 0.5 second.
	/// </summary>
	float dropTime;

	/// <summary>
	/// Half-width of the aim range; a playfield texture u of 0 to 1 maps to -15 to 15.
	/// </summary>
	public float playAreaWidth = 15f;

	Timers.Interval showTip = new Timers.Interval(3f);
	/// <summary>
	/// Restarted on each drop; until it elapses, running out of standard marbles neither ends the
	/// game nor shows the power tip.
	/// </summary>
	Timers.Interval checkGameDone = new Timers.Interval(8.0f);
	Timers.Interval highlightInterval = new Timers.Interval(7.0f);
	float laserHold;
	/// <summary>
	/// Resting spot of the queued marble and the start point of the held marble's slide.
	/// </summary>
	Vector3 vDropPosition;

	public GameObject winGameElimination;
	public GameObject winGameRace;
	public GameObject loseGameRace;
	public GameObject timeUpLosePrefab;

	public GameObject gameCenterObject;	// This is the local offset point for all prefabs

	public TextMesh debugMesh;
			
	/// <summary>
	/// Latches once an end condition is met; IsGameOver then returns true immediately.
	/// </summary>
	bool gameOver = false;
	public bool simulateWin = false;
	private bool started = false;
	float gameOverTime;


	/// <summary>
	/// We store the number of times that time has ran low so that we can change our notifications
	/// to players as they get more familiar with the game.
	/// </summary>
	private PersistentInt lowTimeCounter;


	///////////////////////////////////////////////////////////////////////////
	// Singleton interface

	static DropController s_Controller;
	/// <summary>
	/// Logs an error when read before Awake has stored the controller, and returns null in that
	/// case.
	/// </summary>
	public static DropController Instance
	{
		get
		{
			if( !s_Controller )
			{
				Debug.LogError( "Drop Controller is null. It's not valid to call Instance yet." );
			}
			return s_Controller;
		}
	}
	/// <summary>
	/// The setter acts only until the game has started: it begins a new LevelState game, destroys
	/// the start banner and icon, and stores value in started. The checkGameDone timer is restarted
	/// on every set.
	/// </summary>
	public bool IsGameRunning
	{
		get
		{
			return (started && !gameOver);
		}
		set
		{
			if (!started) {
				LevelState.Instance.BeginNewGame();
				if (dropToStart) {
					GameObject.DestroyObject(dropToStart);
					dropToStart = null;
				}
				if (dropToStartIcon) {
					GameObject.DestroyObject(dropToStartIcon);
					dropToStartIcon = null;
				}
				started = value;
			}
			checkGameDone.StartTimer();		// Don't allow game over to early in game Start
		}
	}

	public GameObject PlayingField
	{
		get {return playField; }
		set {playField = value; }
	}

	/// <summary>
	/// Stores the singleton in Awake so other objects' Start methods can already use Instance.
	/// </summary>
	void Awake()
	{
		s_Controller = this;
	}
	
	void CreateStartBanner() {
	
		// The banner prefab is chosen by the name GameDB reports; an unknown name creates nothing
		// and leaves dropToStart as it was.
		switch (GameDB.Instance.GetDropBanner)
		{
			case "standard":
				dropToStart = Instantiate(dropToBeginPrefab) as GameObject;
				break;
			case "firstdrop":
				dropToStart = Instantiate(firstDropBannerPrefab) as GameObject;
				break;
			case "fierymountain":
				dropToStart = Instantiate(frozenMarbleBannerPrefab) as GameObject;
				break;
			case "fruitflower":
				dropToStart = Instantiate(fruitFlowerBannerPrefab) as GameObject;
				break;
			case "dragonprince":
				dropToStart = Instantiate(dragonPrinceBannerPrefab) as GameObject;
				break;
			case "piglet":
				dropToStart = Instantiate(pigletFlowerBannerPrefab) as GameObject;
				break;
			case "sandy":
				dropToStart = Instantiate(sandyBannerPrefab) as GameObject;
				break;
						
			default:
				break;
		}
       
		// Banners start hidden; Update shows them once the level has run 7 scaled seconds without
		// a drop.
		if (dropToStart) {
			Utils.SetObjectActive(dropToStart, false, true);	// Deactivate overlay animation, enabled by timer
		}
		if (dropToStartIcon) {
			Utils.SetObjectActive(dropToStartIcon, false, true);	// Deactivate overlay animation, enabled by timer
		}
	}

	void Start () {

		// this forces the in-paly GUI elements to be drawn at screen resolution.
		Utils.SetGUICamera(null);

		// Persistent count of low-time purchase tips. Once it exceeds 4, free-to-play players with
		// in-app purchases get the unlimited-time tip instead of the hourglass one.
		lowTimeCounter = new PersistentInt("Auriga", 0);

		ballRenderer = FindObjectOfType(typeof(BallRenderer)) as BallRenderer;

		GameState.Instance.ResetScore();
		highlightInterval.StartTimer();
		
		// Falls back to (15, -10) when no drop-position object is set. Only this start value gets
		// z = 3; later refreshes take nextDropPos's own z.
		if (nextDropPos) {
			vDropPosition = nextDropPos.transform.position;
		} else {
			vDropPosition = new Vector3(15,-10,0);
		}
		vDropPosition.z = 3;

		// The game timer stays stopped and reset until the first drop starts it.
		GameState.Instance.GameTimer.StopTimer();
		GameState.Instance.GameTimer.Reset(false, Timers.State.None);
    
	}

    /// <summary>
    /// First returns the first active marble that is a power-up. Otherwise it makes up to 100
    /// random picks and returns the first one that is non-null, not a puzzle marble, and neither
    /// nextBall nor dropBall. Inactive marbles are logged but can still be returned. If every pick
    /// fails, it returns null.
    /// </summary>
    public BallDescriptor GetPowerWheelZapBall()
    {
        int ballCount = BallRenderer.Instance.GetNumActiveBalls();
        // search the existing balls for one that is a power wheel indicator first
        for (int i = 0; i < ballCount; i++)
        {
            BallDescriptor ball = ballRenderer.GetBallByIndex(i);
            if (ball.IsPowerUp)
                return ball;
        }

		// if none - then look randomly for a ball that is not a puzzle, and is not the current ball or the next ball
		for (int j = 0; j < 100; j++) {
			int choice = UnityEngine.Random.Range(0, ballCount);
			BallDescriptor ball = ballRenderer.GetBallByIndex(choice);
			if (ball == null) {
				Debug.Log("ball: " + choice + " is null");
			} else if (!ball.gameObject.active) {
				Debug.Log("Zap ball returned a ball that was inactive: " + ball.gameObject.name);
			} 
			if (ball != null && !ball.IsPuzzle && ball != nextBall && ball != dropBall) {
				return ball;
			}                
		}
           
        return null;
    }

	public void LoadInGameMenu()
	{
		// One menu at a time: one that is still open, or closing, stays the current one.
		if (!CurrentInGameMenu)
			CurrentInGameMenu = Utils.InstantiateAsChild(InGameMenu, Vector3.zero, gameCenterObject);
	}

	/// <summary>
	/// CurrentInGameMenu is not reassigned here; Unity's null test on it turns false once
	/// destruction completes, which lets LoadInGameMenu open a new menu. The time scale is restored
	/// even when no menu was open.
	/// </summary>
	public void CloseInGameMenu()
	{
		if (CurrentInGameMenu)
		{
			GameObject.DestroyObject(CurrentInGameMenu);
		}

		Time.timeScale = 1.0f;
	}

	///////////////////////////////////////////////////////////////////////////
	
	void ChooseNextBall() {

		// No marbles are queued after game over, or during the first 9 seconds of the level before
		// the game has started.
		if(gameOver || (!LevelState.Instance.IsGameStarted && Time.timeSinceLevelLoad < 9))
				return;

		// Both steps need more than 1 second since the last promotion. At level start, with
		// dropTime 0, the first call both allocates a marble and promotes it. A new queued marble
		// then appears one second later.
		float t = Time.timeSinceLevelLoad - dropTime;

		if(!nextBall && t > 1.0f) {
			nextBallType = ballRenderer.GetBallToDrop();
			if (nextDropPos) {
				vDropPosition = nextDropPos.transform.position;
			}
			// If the renderer offers no valid type, nothing is allocated and the attempt repeats
			// next frame.
			if(ballRenderer.IsBallTypeValid(nextBallType)) {
				Vector3 position = vDropPosition;
				// When the next-ball preview is off, the queued marble is parked 100 units up
				// instead of at the drop spot.
				if(!GameState.Instance.IsUsingNextBall()) {
					position = Vector3.up * 100;
				}
				nextBall = ballRenderer.AllocateBall(nextBallType, position, BallRenderer.BallState.Active);
				nextBall.TargetScale = 1.4f;
				nextBallInterval.StartTimer();
				GameAudio.PlaySoundEffect(GameAudio.SoundEffect.NextMarbleSlide, .5f, AudioManager.AudioPriority.Normal);
			}
			if(nextBall) {
				nextBall.gameObject.layer = c_NextBallLayer;										// Our "nextBall" layer, since its been removed from the physics center of the universe
			}
		}
		// Promotion happens only when nothing is held, so after a release the waiting marble moves
		// up immediately. Its scale target drops to 0 and its type moves to currentBallType.
		// Clearing nextBall lets a new one be queued a second later.
		if(!dropBall && nextBall && t > 1.0f) {
			dropBall = nextBall;
			dropBall.TargetScale = 0;
			currentBallType = nextBallType;
			dropTime = Time.timeSinceLevelLoad;
			BallDescriptor b = dropBall.gameObject.GetComponent(typeof(BallDescriptor)) as BallDescriptor;
			if(b) {
				ballRenderer.SetNextBallIndex(b.BallIndex);
			}
			nextBall = null;
			nextBallType = BallRenderer.BallType.None;
		}
	}

	/// <summary>
	/// Needs both marbles; swaps them and retargets scales so the queued one shows at 1.4 and the
	/// held one shrinks to 0.
	/// </summary>
	public void SwapMarbles() {
	
		if (dropBall == null || nextBall == null) {
			return;
		}
		
		GameAudio.PlaySoundEffect(GameAudio.SoundEffect.SwapMarbles, 1.0f, AudioManager.AudioPriority.Normal);
		BallDescriptor temp = dropBall;
		dropBall = nextBall;
		nextBall = temp;
		nextBall.TargetScale = 1.4f;
		dropBall.TargetScale = 0;
		
	}
	
	/// <summary>
	/// Matches by BallIndex against either owned marble; ball must not be null.
	/// </summary>
	public bool IsDropBall(BallDescriptor ball) {
	
		if(nextBall != null && nextBall.BallIndex == ball.BallIndex) {
			return true;
		}
	
		if(dropBall != null && dropBall.BallIndex == ball.BallIndex) {
			return true;
		}

		return false;
	}

	/// <summary>
	/// Frees a queued or held marble with a bubble burst when the renderer's count of its type is
	/// at or below minLength. minLength is 2 when both marbles share a type, otherwise 1. For
	/// example, if both are Puzzle and the count is 2, both are freed.
	/// </summary>
	void ValidateBalls() {
		int minLength = (currentBallType == nextBallType) ? 2 : 1;
		if(nextBall && ballRenderer.GetNumBallsOfType(nextBallType) <= minLength) {
			EffectRenderer.Instance.BeginExplosion(nextBall.transform.position, 10, EffectRenderer.ParticleType.Bubble);
			ballRenderer.FreeBall(nextBall);
			nextBall = null;
			nextBallType = BallRenderer.BallType.None;
		}
		if(dropBall && ballRenderer.GetNumBallsOfType(currentBallType) <= minLength) {
			EffectRenderer.Instance.BeginExplosion(dropBall.transform.position, 10, EffectRenderer.ParticleType.Bubble);
			ballRenderer.FreeBall(dropBall);
			dropBall = null;
			currentBallType = BallRenderer.BallType.None;
		}
	}
	
	/// <summary>
	/// Callback for EnumActiveBalls at a puzzle win; moves each active marble onto the next-ball
	/// layer.
	/// </summary>
	void InvalidateAllActiveBalls(BallDescriptor ball)
	{
		ball.gameObject.layer = c_NextBallLayer;								// Our "nextBall" layer, since its been removed from the physics center of the universe
		
	}

    /// <summary>
    /// Timed-event callback; obj is ignored. The scoresheet is created under this object at z -15.
    /// </summary>
    void LoadScoresheet(object obj)
    {
        Vector3 pos = Vector3.zero;
        pos.z = -15;
        Utils.InstantiateAsChild(scoresheetPrefab, pos, gameObject);
    }

	public bool IsGameOver()
	{
		// wait for the game to have started before allowing game over
		if (!LevelState.Instance.IsGameStarted || Time.timeSinceLevelLoad < 11f)
		{
			return false;
		}

		// if its already known to be over - then just return true and don't execute the rest of the code
		if (gameOver)
		{
			return true;
		}

		// check time out first
		if (LevelState.Instance.GameTimeRemaining <= 0)
		{
			Vector3 pos = Vector3.zero;
			pos.z = -50f;
			LevelState.Instance.EndTheGame(false);
			Utils.InstantiateAsChild(timeUpLosePrefab, pos, gameCenterObject);
			gameOver = true;
			return true;
		}
		if(!GameDB.Instance.IsFreeStylePlay) {
			// End when all puzzle marbles are captured
			if(ballRenderer.GetNumBallsOfType( BallRenderer.BallType.Puzzle) == 0) {
				// Scoresheet follows 5 seconds after a puzzle win, and 1.5 seconds after a
				// freestyle win.
				ballRenderer.EnumActiveBalls(InvalidateAllActiveBalls);
				GameDB.Instance.LevelCompleted = true;
				LevelState.Instance.EndTheGame(true);
				gameOver = true;
				gameOverTime = Time.timeSinceLevelLoad;
                LevelState.Instance.AddTimedEvent(5f, LoadScoresheet, null);
				return true;
			} else if (dropToStart == null && checkGameDone.IsDone && BallRenderer.Instance.GetNumStandardBalls() == 0 && 
                !Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP)) {

				Vector3 pos = Vector3.zero;
				pos.z = -50f;

				LevelState.Instance.EndTheGame(false);
				Utils.InstantiateAsChild(timeUpLosePrefab, pos, gameCenterObject);

				gameOver = true;
				return true;
			}
			
		} 
		else if(ballRenderer.GetNumActiveBalls() == 0) {
			GameDB.Instance.LevelCompleted = true;
			LevelState.Instance.EndTheGame(true);
			gameOver = true;
			gameOverTime = Time.timeSinceLevelLoad;
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.YouWinRace, 1.0f, AudioManager.AudioPriority.Normal);
            LevelState.Instance.AddTimedEvent(1.5f, LoadScoresheet, null);
		}

		return false;
	}

	///////////////////////////////////////////////////////////////////////////

	public bool IsGamePaused
	{
		// True while the time scale is about 0; the setter ignores its value.
		get
		{
			return Mathf.Approximately(Time.timeScale, 0);
		}

		set
		{
		}
	}

	///////////////////////////////////////////////////////////////////////////

	void Update () {
		// Nothing runs while GameState reports a pause.
		if (GameState.IsGamePaused)
		{
			return;
		}

		// Any exception is logged and ends only this frame, so later frames still run.
		try
		{
			if (debugMesh)
			{
				debugMesh.text = "Game Over: " + gameOver + "Time: " + Time.timeSinceLevelLoad + " Scale: " + Time.timeScale;
			}

			if (!gameOver)
			{
				if (IsGameOver())
				{
					return;
				}
			}

            // For the first 1.5 scaled seconds after load, the end check runs but input does not.
            if (Time.timeSinceLevelLoad < 1.5f * Time.timeScale)
			{
				return;
			}

			if (Input.GetKeyUp(KeyCode.P))
			{
				GameState.IsGamePaused = false;
			}

			if (currentPauseGame)
			{
				GameObject.DestroyObject(currentPauseGame);
				currentPauseGame = null;
			}

		    // Shows the start banner and icon after 7 scaled seconds until the first drop sets
		    // started.
		    if (Time.timeSinceLevelLoad > 7 * Time.timeScale && !started) {
				if(dropToStart && !dropToStart.active) {
					Utils.SetObjectActive(dropToStart, true, true);
				}

				if(dropToStartIcon && !dropToStartIcon.active) {
					Utils.SetObjectActive(dropToStartIcon, true, true);
				}
			}

			// Handle in-game menu when the escape key is pressed
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Menu) || Input.GetKeyUp(KeyCode.M))
            {
               LoadInGameMenu();
            }			


			GameState.Instance.SetCurrentGameTime(GameState.Instance.GameTimer.ElapsedTime);
        
			Vector3 mouse = Utils.MouseWorldPos;
			mouse.z = -20;
			
			// The ray starts at z -20 and runs forward, so RaycastAll collects every collider
			// under the pointer.
			Ray ray = new Ray(mouse, Vector3.forward);

			bool bGoodHit = false;
			RaycastHit[] hits = Physics.RaycastAll(ray);
			
			float hitX = vPos.x;
			// The first pass maps the playfield hit's texture u onto the aim range. For example, u
			// 0.25 with width 15 gives -7.5.
			foreach (RaycastHit hit in hits) {
				if(hit.collider.gameObject == playField) 
				{
					hitX = Mathf.Lerp(-playAreaWidth, playAreaWidth, hit.textureCoord.x);
					lastMouseX = float.MaxValue;
					bGoodHit = true;
					break;
				}
			}
			 
			// The second pass makes any non-marble collider on the GUI layer cancel the aim and
			// clear lastMouseState. A press over the GUI therefore never counts as a release on
			// the field.
			foreach (RaycastHit hit in hits) {
				if(hit.collider.gameObject == playField) 
				{
					continue;
				}

				BallDescriptor b = hit.collider.gameObject.GetComponent(typeof(BallDescriptor)) as BallDescriptor;

				if((b == null) && hit.collider.gameObject.layer == GuiManager.Instance.GUILayer)
				{
					lastMouseState = false;
					bGoodHit = false;
					break;
				}
			}
			
			if (bGoodHit)
			{
				vPos.x = hitX;
			}

	        vPos.y = y;
					
			if (lastMouseX != vPos.x)
			{
				lastMouseX = vPos.x;
				this.x = vPos.x;
			}
	
			// At full axis, x moves 22 units per unscaled second, since deltaTime / timeScale
			// undoes the scaling; at 60 fps that is about 0.37 units per frame.
			float axis = Input.GetAxis("Horizontal");
			bool bAdjusting = false;		// Set to true when the player is using the keys to move the balls.
			if (axis != 0)
			{
				x += Time.deltaTime / Time.timeScale * (22f * axis);
				if (x < -22)
					x =-22;
				if (x > 22)
					x = 22;
				bAdjusting = true;
			}
		
			vPos.x =  Mathf.Clamp(x, -playAreaWidth, playAreaWidth);
			// ChooseNextBall runs before ValidateBalls, so a marble queued or promoted this frame
			// is checked in the same frame.
			ChooseNextBall();
		    ValidateBalls();
		
			// Start highlight event
			if(highlightInterval.IsDone) {
				highlightInterval.StartTimer(Random.Range(7.0f,12.0f));
				BallRenderer.Instance.AddMarbleHighlight();
			}
		
		
			// Show low time and mo remaining standard marble warnings
			if(!gameOver) {
				// Display icon tip when we think the user might not know how to continue playing
				if(dropToStart == null && checkGameDone.IsDone && BallRenderer.Instance.GetNumStandardBalls() == 0) {
					if(timeNotify == null) {
						if(Mathf.Approximately(LevelState.Instance.PowerWheelPercentage, 1f)) {
							timeNotify = Instantiate(tipUsePowerPrefab) as GameObject;
						} else if(Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP)) {
							timeNotify = Instantiate(tipBuyPowerPrefab) as GameObject;
						}
						dismissTimeWarning = false;
					}
				} 
				else if(dropToStart == null && LevelState.Instance.IsTimeLow) {					// See how low the time is
					if(timeNotify == null) {
						// Only one low-time tip appears per stretch of low time. If the player
						// holds hourglasses, the use tip is shown; otherwise, with in-app
						// purchases, a purchase tip is shown and the counter is bumped.
						if(canShowTimeWarning) {
							if(GameState.PowerupHourglass > 0) {
								timeNotify = Instantiate(tipUseHourglassPrefab) as GameObject;
							} else if(Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP)) {
                                if (ApplicationState.Instance.IsFreeToPlay && lowTimeCounter.Value > 4)
                                {
									timeNotify = Instantiate(tipBuyUnlimitedTimePrefab) as GameObject;	
								}
                                else
                                {
									timeNotify = Instantiate(tipBuyHourglassPrefab) as GameObject;
								}
                                lowTimeCounter.Value++;
							}
							showTip.StartTimer();
							// Only one low-time tip is shown while time stays low; another is
							// allowed once time is no longer low.
							canShowTimeWarning = false;
							dismissTimeWarning = false;
						}
					} else if(showTip.IsDone && dismissTimeWarning) {
						if(timeNotify) {
							Utils.DestroyObject(ref timeNotify);
						}
						showTip.StartTimer();
					}
				} 
				else if(timeNotify) {
					Utils.DestroyObject(ref timeNotify);
				}
			} 
			else if(timeNotify) {
				Utils.DestroyObject(ref timeNotify);
			}
		
		
			// Re-arms the low-time tip as soon as time is no longer low.
			canShowTimeWarning |= !LevelState.Instance.IsTimeLow;
		
			if(dropBall) {
				// Gravity is cancelled each frame by zeroing the held marble's velocity.
				dropBall.rigidbody.velocity = Vector3.zero;
				if(dropBall) {

	                 float t = Time.timeSinceLevelLoad - dropTime;
					
					Vector3 drop = vPos;
					// For its first second, the held marble slides from vDropPosition toward the
					// aim. Lerp uses t * 2, so it arrives at 0.5 second; at t 0.25 it is halfway.
					if (t < 1.0f * Time.timeScale)
					{
						drop = Vector3.Lerp(vDropPosition, vPos, (t) * 2);
					}
					drop.z = 0; // Should always be this in 2d land
					dropBall.transform.position = drop;

					// A release only counts while the pointer aims at the playfield and no
					// multi-touch effect is running.
					if(bGoodHit && !MultiTouchEffect.Instance.IsEffectActive) {
                        bool bDrop = false;
                        // A pointer release is detected as not pressed now but pressed last frame,
                        // or as a reported release. It needs t >= 0.5 so that the slide has
                        // finished; Space is accepted without that wait.
                        if (!CurrentInGameMenu && !GameState.Instance.IsThemeDialogOpen() && ((!Utils.IsMousePressed() && Utils.IsMousePressed() != lastMouseState) || Utils.IsMouseButtonReleased()))
                        {
                            if (t >= 0.5f)
                            {
                                bDrop = true;
                            }
                        }

						// If the player isn't touching the screen and they press space - then drop!
                        if (!CurrentInGameMenu && !GameState.Instance.IsThemeDialogOpen() && Input.GetKeyUp(KeyCode.Space))
						{
							bDrop = true;
						}
						
						// Releasing moves the marble back to layer 0 and pushes it down at 10. It
						// also resets the score multiplier, records the drop and starts the game
						// timer. The first drop begins the game, restarts checkGameDone and allows
						// the tip to be dismissed.
						if(bDrop && bGoodHit) {
							vPos.x = this.x;
							vPos.y = y;
							vPos.z = 0;
							dropBall.transform.position = vPos;
							dropBall.gameObject.layer = c_DefaultLayer;
							if(dropBall.rigidbody) {
								dropBall.rigidbody.velocity = Vector3.down * 10;

							}
							dropBall = null;
							currentBallType = BallRenderer.BallType.None;
							LevelState.Instance.ScoreMultiplier = 1;
							LevelState.Instance.IncrDropCounter();
							GameState.Instance.RecordDropBall();
                            GameState.Instance.GameTimer.StartTimer();
							highlightInterval.Reset(true, Timers.State.None);
							IsGameRunning = true;
							started = true;
							checkGameDone.StartTimer();
							dismissTimeWarning = true;
						}
					}
				}
				// Last frame's press state is tracked only while a marble is held, and is forced
				// false while a menu is open.
				if(!CurrentInGameMenu) {
					lastMouseState = Utils.IsMousePressed() || Utils.IsMouseButtonDown();
				} else {
					lastMouseState = false;
				}
			}
			
			// The queued marble slides in from 10 units to the left in landscape, or 10 above in
			// portrait, over nextBallInterval. Once that timer stops, it sits exactly at
			// vDropPosition.
			if(nextBall) {
				vDropPosition = nextDropPos.transform.position; 
				Vector3 position = vDropPosition;
                if (Utils.IsLandscape)
                {
                    position.x -= 10f;
                }
                else
                {
                    position.y += 10f;
                }

                Vector3 newPos = Vector3.Lerp(position, vDropPosition, nextBallInterval.T);
				if(!nextBallInterval.IsTimerRunning) {
					newPos = vDropPosition;
				}
				if(!GameState.Instance.IsUsingNextBall()) {
					newPos = Vector3.up * 100;
				}
				nextBall.rigidbody.velocity = Vector3.zero;
				nextBall.transform.position = newPos;
			}


	    }
		catch (System.Exception e)
		{
			Debug.LogError(e);
			if (debugMesh)
			{
				debugMesh.text = "Someone threw an exception";
			}
		}
	}
}
