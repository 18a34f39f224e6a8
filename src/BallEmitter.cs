/*
 * Lowers the emitter and its dragon slider on a timer, spawns a column of balls once the emitter
 * is down, and redirects each ball that enters its trigger into the globe. An Interval timer
 * drives the cycle. It pauses for one second, then runs Down for one second while the emitter
 * lerps into place, then Out for raiseTime while it waits, then Up for one second in reverse.
 * DropSomeBalls records the first wave's balls in marbleList, and PickPuzzlePieces converts some
 * of them to puzzle pieces eight seconds later. BeginNewDrop restarts the cycle at Down and clears
 * the drop state.
 */
using UnityEngine;

public class BallEmitter : MonoBehaviour
{
	/// <summary>
	/// DropSomeBalls sets this so the Down-finished branch in Update drops only once per cycle;
	/// BeginNewDrop clears it.
	/// </summary>
	bool dropped = false;
	
	// For animating the ball emitter.
	Timers.Interval position;
	
	public bool emitHourglass;
	public bool emitLightning;
	public bool emitFire;
	
	public bool leftSide;
	
	public int dropWave;
	
	public bool playSound = false;
	
	public GameObject smokePrefab;
	public GameObject steamPrefab;
	
	public GameObject smokeEmitObject;
	
	// Script to show fire-eye
	public DragonSidePicker fireEye;
	
	/// <summary>
	/// Holds only balls from the first wave, in drop order; PickPuzzlePieces draws from the first
	/// dropCount entries.
	/// </summary>
	BallDescriptor[] marbleList;
	int dropCount = 0;
	
	public GameObject flashPrefab;
	
	public GameObject dragonSlider;
	public float dragonStartY;
	public float dragonStopY;
	public Vector3 dragonPos;
	
	/// <summary>
	/// This is the height at T = 0. downY is the emitter's scene height, captured in Start and
	/// reached at T = 1.
	/// </summary>
	float upY = 25.0f;
	float downY;
	
	public int numBalls = 100;
	
	// Raise time for the dragon.
	public float raiseTime = 4;
	
	// Maximum velocity ball will enter the globe.
	public float maxVelocity = 5.0f;
	
	// Min and max points defining the directions off-center from the pipe.
	public Vector3 minPoint = Vector3.zero;
	public Vector3 maxPoint = Vector3.zero;
	
	/// <summary>
	/// Unit directions from the emitter toward minPoint and maxPoint, computed in Start;
	/// OnTriggerEnter picks a random blend of the two.
	/// </summary>
	Vector3 minDir = Vector3.down;
	Vector3 maxDir = Vector3.down;
	
	public bool emitPuzzle = true;
	public bool emitBomb = true;
	
	public Vector3 emitPoint = Vector3.zero;
	
	public Vector3 dropPoint = Vector3.zero;
	
	public bool useDatabaseDirectionOverride = true;
	
	/// <summary>
	/// While the timer is Down or Up, the height follows T from upY to downY. As a side effect it
	/// also moves dragonPos.y from dragonStartY to dragonStopY, which Update then copies to the
	/// slider. In any other state the height is fixed at 30.
	/// </summary>
	Vector3 Position
	{
		get 
		{
			Vector3 pos = transform.position;
			if(position.TimerState == Timers.State.Down || position.TimerState == Timers.State.Up)
			{
				pos.y = Mathf.Lerp(upY, downY, position.T);
				dragonPos.y = Mathf.Lerp(dragonStartY, dragonStopY, position.T);
			} else 
			{
				pos.y = 30;
			}
			return pos;
		}
	
	}
	
	// Use this for initialization
	void Start () 
	{
	    // The database overrides only the heights of the two target points; their x and z stay as
	    // set on the component.
	    if (useDatabaseDirectionOverride) {
	        minPoint.y = GameDB.Instance.EmitYMin;
	        maxPoint.y = GameDB.Instance.EmitYMax;
	    }
		minDir = minPoint - transform.position;
		maxDir = maxPoint - transform.position;
		
		minDir.Normalize();
		maxDir.Normalize();

		downY = transform.position.y;
		// Starting in Pause makes Update wait one second before it starts the Down animation.
		position = new Timers.Interval(1);
		position.StartTimer(Timers.State.Pause);
		position.SetTimerDirection(Timers.TimeDirection.Forward);
		
		// The Pause state takes the fixed branch of Position, so the emitter starts at height 30.
		transform.position = Position;
		
		
		maxVelocity = GameDB.Instance.MaxEmitterVelocity(maxVelocity);
		Debug.Log("Max velocity: " + maxVelocity);
		numBalls = GameDB.Instance.NumBalls;
		// The slider keeps its own x and z and starts at dragonStartY; only its y is driven
		// afterwards.
		dragonPos = dragonSlider.transform.localPosition;
		dragonPos.y = dragonStartY;
		dragonSlider.transform.localPosition = dragonPos;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Outside Down and Up the emitter keeps its last position, so it stays lowered through the
		// Out wait.
		if(position.TimerState == Timers.State.Down || position.TimerState == Timers.State.Up)
		{
			transform.position = Position;
			dragonSlider.transform.localPosition = dragonPos;
		}
		
		// The dropped flag guards this branch until BeginNewDrop clears it.
		if(!dropped && position.IsDone && position.TimerState == Timers.State.Down)
		{
			// When you're down start up and begin dropping.
			position.StartTimer(raiseTime, Timers.State.Out);
			DropSomeBalls(numBalls);
		}
	
		if(position.TimerState == Timers.State.Out && position.IsDone)
		{
			// Reversing makes T run back from one to zero, so Position lerps from downY up to upY
			// over one second.
			position.SetTimerDirection(Timers.TimeDirection.Reverse);
			position.StartTimer(1, Timers.State.Up);
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.DragonUp, 1.0f, AudioManager.AudioPriority.High);
		}
		
		// Ends the initial one-second pause and starts lowering.
		if(position.IsDone && position.TimerState == Timers.State.Pause)
		{
			position.StartTimer(1, Timers.State.Down);
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.DragonDown, 1.0f, AudioManager.AudioPriority.High);
		}
	}
	
	public int GetNumDropBalls
	{
		get
		{
			return numBalls;
		}
	}
	
	/// <summary>
	/// The next drop gives this count; DropSomeBalls then sets it back to GameDB.NumBalls.
	/// </summary>
	public void BeginNewDrop(int numBalls)
	{
		this.numBalls = numBalls;
		// Starting Down directly skips the pause, and the forward direction undoes the reverse set
		// for the previous Up.
		position.StartTimer(Timers.State.Down);
		position.SetTimerDirection(Timers.TimeDirection.Forward);
		dropped = false;
		marbleList = new BallDescriptor[numBalls];
		dropCount =0;
	}
	
	public int GetNumBalls
	{
		get { return numBalls; }
	}
	
	void OnTriggerEnter(Collider col)
	{
		// The fill sound plays once, on the first ball into the left emitter.
		if(!playSound && leftSide)
		{
			playSound = true;
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.MarblesFillBowl, 1.0f, AudioManager.AudioPriority.High);
		}
		// For example, lp = 0.5 gives the midpoint of minDir and maxDir.
		float lp = Random.Range(0.0f,1.0f);
		// Assigning to a Vector2 drops z, so the new direction lies in the x-y plane.
		Vector2 dir = Vector2.Lerp(minDir, maxDir, lp);
		dir.Normalize();
		// Only the speed survives, and it becomes maxVelocity. A zero incoming velocity stays zero
		// after Normalize, so that ball ends with no speed. Example: (0,-2,0) with maxVelocity 5
		// gives speed 5 along dir.
		Vector3 v = col.gameObject.rigidbody.velocity;
		v.Normalize();
		v *= maxVelocity;
		col.gameObject.rigidbody.velocity = dir * v.magnitude;
		
		// A zero emitPoint means the ball stays where it entered.
		if(emitPoint.sqrMagnitude > 0)
		{
			col.gameObject.transform.position = emitPoint;
		}
		
		// Snow levels get steam and other levels get smoke, both turned 90 degrees about up and
		// mirrored by side.
		if (GameDB.Instance.HasSnow) {
			if (steamPrefab) {
				Instantiate(steamPrefab, smokeEmitObject.transform.position, leftSide ? Quaternion.AngleAxis(90,Vector3.up) : Quaternion.AngleAxis(-90,Vector3.up));
			}
		} else {
			if (smokePrefab) {
				Instantiate(smokePrefab, smokeEmitObject.transform.position, leftSide ? Quaternion.AngleAxis(90,Vector3.up) : Quaternion.AngleAxis(-90,Vector3.up));
			}
		}
		
		// Make fire-eyes
		if(fireEye)
		{
			fireEye.ShowFire();
		}
	}
	
	/// <summary>
	/// True only for ordinary balls, so the placement loops in DropSomeBalls never overwrite a
	/// special already placed.
	/// </summary>
	bool IsReplacableBall(BallRenderer.BallType ballType) {
		
		return ballType != BallRenderer.BallType.Puzzle 
			&& ballType != BallRenderer.BallType.Bomb 
			&& ballType != BallRenderer.BallType.Fire
			&& ballType != BallRenderer.BallType.Hourglass
			&& ballType != BallRenderer.BallType.BallDrop
			&& ballType != BallRenderer.BallType.Lightning;
	}
	
	/// <summary>
	/// The obj parameter is unused; the signature matches the AddTimedEvent callback.
	/// </summary>
	void PickPuzzlePieces(object obj)
	{   
		int numPuzzlePieces = 3;
		// Pieces must be at least 4.5 units apart.
		float minimumDistance = 4.5f;
		int foundPp = 0;
		int numTests = 0;
		// Stops after three pieces, after 200 random draws, or at once when no first-wave balls
		// were recorded.
		while(foundPp < numPuzzlePieces && numTests < 200 && dropCount > 0)
		{
			// Every pick counts, so the loop ends after 200 draws even if no ball qualifies.
			int ndx = Random.Range(0, dropCount);
			numTests++;
			
			// Only targets active balls.
			if(marbleList[ndx].state != BallRenderer.BallState.Active) continue;
			
			// Cannot convert a drop ball, it must remain the drop ball.
			if(DropController.Instance.IsDropBall(marbleList[ndx])) continue;
			
			// Cannot convert special balls.
			if(BallRenderer.Instance.IsSpecialNonPuzzle(marbleList[ndx].BallType)) continue;

			bool notFarEnough = false;
			float minDist = float.MaxValue;
			// Scan the current list to ensure the ball isn't TOO close.
			for(int i = 0; i < dropCount; i++)
			{
				if(marbleList[i].State != BallRenderer.BallState.Active) continue;
				if(marbleList[i].BallType != BallRenderer.BallType.Puzzle) continue;
				
				Vector3 diff = marbleList[ndx].transform.position - marbleList[i].transform.position;
				
				minDist = Mathf.Min(diff.magnitude, minDist);
				if(diff.magnitude < minimumDistance)
				{
					notFarEnough = true;
					break;
				}
			}
				
			if(notFarEnough) continue;

			if(flashPrefab)
			{
				Vector3 pos = BallRenderer.Instance.BallWorldPosition(marbleList[ndx]);
				pos.z = -1.0f;
				Instantiate(flashPrefab, pos, Quaternion.identity);
			}	
			
			// The ball is replaced in place: a puzzle ball is allocated at the same spot, the old
			// ball is freed, and the slot is updated so later distance checks count the new piece.
			BallDescriptor newBall = BallRenderer.Instance.AllocateBall(BallRenderer.BallType.Puzzle, marbleList[ndx].transform.position, BallRenderer.BallState.Active);
		
			BallRenderer.Instance.FreeBall(marbleList[ndx]);
			marbleList[ndx] = newBall;
			
			foundPp++;
		}
		// The second pass drops the spacing rule and accepts any active ordinary ball that is not
		// already a puzzle piece, with numTests restarting from zero.
		if(foundPp < numPuzzlePieces || numTests == 200)
		{
			Debug.Log("Secondary search for puzzle piece location because they don't all fit");
			numTests = 0;
			// Here, we need to settle for whatever is available.
			while(foundPp < numPuzzlePieces && numTests <200)
			{
				int i = Random.Range(0, dropCount);
				numTests++;
				if(marbleList[i].State != BallRenderer.BallState.Active) continue;
				if(marbleList[i].BallType == BallRenderer.BallType.Puzzle) continue;
				if(DropController.Instance.IsDropBall(marbleList[i])) continue;
				if(BallRenderer.Instance.IsSpecialNonPuzzle(marbleList[i].BallType)) continue;	
				BallDescriptor newBall = BallRenderer.Instance.AllocateBall(BallRenderer.BallType.Puzzle, marbleList[i].transform.position, BallRenderer.BallState.Active);

				BallRenderer.Instance.FreeBall(marbleList[i]);
				marbleList[i] = newBall;
				Debug.Log("Replacement marble is: " + newBall.BallIndex);

				foundPp++;
			}
		}
		
		// Entering the second pass resets the counter, so only that pass can leave numTests at
		// 200, and then the current level reloads.
		if(numTests == 200)
		{
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	/// <summary>
	/// Drops Amount balls. The emitter's count goes back to GameDB.NumBalls, so a redrop asks for
	/// half the level's count.
	/// </summary>
	public void DropSomeBalls(int Amount)
	{	
		numBalls = GameDB.Instance.NumBalls;
		GameState.Instance.SetNumBallTypes(GameDB.Instance.NumBallTypes);
		
		// The array is sized by the database count while the loop below runs Amount times; only
		// wave 0 writes into it.
		marbleList = new BallDescriptor[numBalls];
		dropCount = 0;

		
		Vector3 pos = dropPoint;
		
		// Each ball is placed 3 × 2.5 = 7.5 units above the previous one, so with 100 balls the
		// last sits 742.5 units above dropPoint.
		float delta = 2.5f;
				
		BallRenderer ballRenderer = FindObjectOfType(typeof(BallRenderer)) as BallRenderer;
		// With no BallRenderer in the scene nothing drops and dropped stays false.
		if(!ballRenderer) return;
		
		BallRenderer.BallType[] ballList = new BallRenderer.BallType[Amount];
		for(int i = 0; i < Amount; i++)
		{
			// Ordinary kinds are the first NumBallTypes values of BallType, chosen uniformly.
			ballList[i] = ((BallRenderer.BallType) Random.Range(0, GameState.Instance.GetNumBallTypes()));
		}
		
		// A side gets a special type when leftSide matches this parity and the count is at least
		// 1; both sides get it when the count exceeds 1. Example: startLevelIndex 4 with one bomb
		// piece gives bombs only to the left emitter.
		bool evenThisSide = (GameDB.Instance.startLevelIndex % 2) == 0;
		// Puzzle pieces are scheduled only for the first wave outside freestyle play, to run eight
		// seconds after the drop.
		if(dropWave==0 && !GameDB.Instance.IsFreeStylePlay)
		{   // 8 seconds of puzzle piece viable
		    // even when not evenThisSide
			if((evenThisSide == leftSide) || (GameDB.Instance.NumPuzzlePieces > 1))
		    	LevelState.Instance.AddTimedEvent(8.0f, PickPuzzlePieces, null);
		}
		emitBomb = ((evenThisSide == leftSide) && (GameDB.Instance.NumBombPieces > 0))
			     || (GameDB.Instance.NumBombPieces > 1);
		emitHourglass = ((evenThisSide == leftSide) && (GameDB.Instance.NumHourglassPieces > 0))
				     || (GameDB.Instance.NumHourglassPieces > 1);
		
		emitLightning = ((evenThisSide == leftSide) && (GameDB.Instance.NumLightningPieces > 0))
					 || (GameDB.Instance.NumLightningPieces > 1);
		
		emitFire = ((evenThisSide == leftSide) && (GameDB.Instance.NumFirePieces > 0))
				|| (GameDB.Instance.NumFirePieces > 1);
		
		bool emitBallDrop 
				= ((evenThisSide == leftSide) && (GameDB.Instance.NumRedropPieces > 0))
				|| (GameDB.Instance.NumRedropPieces > 1);
				
		// Unlimited time turns hourglasses off after the side rule has run.
		if (emitHourglass && GameState.IsUnlimitedTime.Value) {
			emitHourglass = false;
		}
		
		// Each enabled type replaces three random ordinary balls on the first wave. The retry loop
		// exits only on a replaceable slot, so Amount must hold enough ordinary balls for up to
		// fifteen specials.
		if(emitBomb && dropWave == 0)
		{
			for(int i = 0; i < 3; i++)
			{
				int j = 0;
				// Find an available pebble within the drop list.
				do 
				{
					j = Random.Range(0, Amount);
				}
				while(!IsReplacableBall(ballList[j]));
				ballList[j] = BallRenderer.BallType.Bomb;
			}
		}	
		
		if(emitBallDrop && dropWave == 0)
		{
			for(int i = 0; i < 3; i++)
			{
				int j = 0;
				// Find an available pebble within the drop list.
				do 
				{
					j = Random.Range(0, Amount);
				}
				while(!IsReplacableBall(ballList[j]));
				ballList[j] = BallRenderer.BallType.BallDrop;
			}
		}
		
		if(emitHourglass && dropWave == 0)
		{
			for(int i = 0; i < 3; i++)
			{
				int j = 0;
				// Find an available pebble within the drop list.
				do 
				{
					j = Random.Range(0, Amount);
				}
				while(!IsReplacableBall(ballList[j]));
				ballList[j] = BallRenderer.BallType.Hourglass;
			}
		}
		
		if(emitFire && dropWave == 0)
		{
			for(int i = 0; i < 3; i++)
			{
				int j = 0;
				// Find an available pebble within the drop list.
				do 
				{
					j = Random.Range(0, Amount);
				}
				while(!IsReplacableBall(ballList[j]));
				ballList[j] = BallRenderer.BallType.Fire;
			}
		}

		if(emitLightning && dropWave == 0)
		{
			for(int i = 0; i < 3; i++)
			{
				int j = 0;
				// Find an available pebble within the drop list.
				do 
				{
					j = Random.Range(0, Amount);
				}
				while(!IsReplacableBall(ballList[j]));
				ballList[j] = BallRenderer.BallType.Lightning;
			}
		}
		
		// These are percent chances, each rolled against 0–99.
		int freezeProbability = GameDB.Instance.FreezeProbability;
		int lock1Probability = GameDB.Instance.Lock1Probability;
		int lock2Probability = GameDB.Instance.Lock2Probability;
		
		// Ensure it's put on the correct side.
		if(GameDB.Instance.GetNumPebbles == 1 && dropWave == 0)
		{
			if(leftSide && GameDB.Instance.CurrentLevelIndex % 2 == 1)
			{
				// On the left hand side.
				ballList[ballList.Length -3] = BallRenderer.BallType.Pebble;
			}
			else if(!leftSide && GameDB.Instance.CurrentLevelIndex % 2 == 0)
			{
				ballList[ballList.Length -3] = BallRenderer.BallType.Pebble;
			}
		}
		// With two pebbles, the side matching the parity gets Length-3 and the other side gets
		// Length/2; for 100 balls that is 97 and 50.
		if(GameDB.Instance.GetNumPebbles == 2 && dropWave == 0)
		{
			if(leftSide)
			{
				if(GameDB.Instance.CurrentLevelIndex % 2 == 1)
				{
					ballList[ballList.Length -3] = BallRenderer.BallType.Pebble;
				}
				else
				{
					ballList[ballList.Length /2] = BallRenderer.BallType.Pebble;
				}
			}
			if(!leftSide)
			{
				if(GameDB.Instance.CurrentLevelIndex % 2 == 0)
				{
					ballList[ballList.Length -3] = BallRenderer.BallType.Pebble;
				}
				else
				{
					ballList[ballList.Length /2] = BallRenderer.BallType.Pebble;
				}
			}
		}
		
		for(int i = 0; i < Amount; i++)
		{
			BallRenderer.BallType kind = ballList[i];
			
			BallRenderer.BallState state = BallRenderer.BallState.Active;
			// The three rolls are independent and a later hit overrides an earlier one, so a ball
			// that hits both freeze and lock2 ends Locked2.
			if(Random.Range(0,100) < freezeProbability)
			{
				state = BallRenderer.BallState.Frozen;
			}
			if(Random.Range(0,100) < lock1Probability)
			{
				state = BallRenderer.BallState.Locked;
			}
			if(Random.Range(0,100) < lock2Probability)
			{
				state = BallRenderer.BallState.Locked2;
			}
				
			BallDescriptor newBall = ballRenderer.AllocateBall(kind, pos, state);
			// Later waves are not recorded, so PickPuzzlePieces converts only first-wave balls.
			if(dropWave == 0)
			{
				marbleList[dropCount] = newBall;
				dropCount++;
			}
						
			// Make the ball drop into the globe.
			newBall.gameObject.rigidbody.useGravity = true;
			
			pos.y += delta * 3;
		}
		dropped = true;
		// Once past wave 0, later drops get no specials, no pebbles and no puzzle scheduling.
		dropWave++;
	}
}
