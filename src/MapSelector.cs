/*
 * Drives the level map: it places the monk, the companion avatars and the canoe on the selected
 * stepping stone, walks them between nearby stones, sweeps a highlight along the path, and points
 * GameDB at the chosen puzzle and level. Start fills each stone's state from GameDB through
 * SetupStoneValues and then places the pieces. Setting CurrentLevelIndex either snaps the pieces
 * or builds interpolation paths, which Update advances through MovePieces each frame while
 * movingAvatars is set. Stones below half the stone count show on map1 and the rest on map2; the
 * hidden map is moved 100 units to the right. In freestyle mode the monk is parked beside one of
 * three difficulty buttons and the companions are hidden.
 */
using UnityEngine;

public class MapSelector : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so the last instance to wake is the one returned by Instance to the stones and
	/// to SocialPage.
	/// </summary>
	static MapSelector s_selector;

	public SteppingStone[] stones;
	public int startingLevel = 0;

	public GameObject pathHighlight = null;
	public float highlightInterval = .25f;
	public int currentHighlight = 0;

	/// <summary>
	/// Indexed by stone index, like monkeyPositions, pigPositions and sandyPositions, so each array
	/// must be at least as long as stones.
	/// </summary>
	public Vector3[] canoePositions = new Vector3[76];
	public Vector3 fullCanoeOffset = Vector3.zero;
	
	public int currentIndex = 0;
	public int startIndex = 0;
	/// <summary>
	/// Time.timeSinceLevelLoad value after which Update spawns the next path highlight.
	/// </summary>
	public float nextHighlightTime = 0.0f;

	/// <summary>
	/// Seconds per stone: a walk across diff stones lasts walkRate * diff seconds.
	/// </summary>
	public float walkRate = 0.5f;
	/// <summary>
	/// Direction of the last index change; MovePieces uses it to step from startIndex and to decide
	/// when the full canoe appears at stone 61.
	/// </summary>
	private bool movingforward = true;
	/// <summary>
	/// Alternates between a 5 second Pause phase and an 8 second Create phase, driven from Update.
	/// </summary>
	private Timers.Interval highlightTimer = new Timers.Interval(8);
	/// <summary>
	/// Started in Start when GameState asks for the pieces to move; once it is done, Update
	/// advances one stone.
	/// </summary>
	private Timers.Interval walkTimer = new Timers.Interval (1);
	/// <summary>
	/// moveMonk sets the pace: MovePieces samples all five paths at moveMonk.T, so they stay in
	/// step.
	/// </summary>
	public InterpVector3Array moveMonk = new InterpVector3Array();
	public InterpVector3Array moveMonkey = new InterpVector3Array();
	public InterpVector3Array movePig = new InterpVector3Array();
	public InterpVector3Array moveSandy = new InterpVector3Array();
	public InterpVector3Array moveCanoe = new InterpVector3Array();

	public GameObject map1 = null;
	public GameObject map2 = null;

	public GameObject monkWalkObject = null;
	public GameObject monkRideObject = null;
	public GameObject monkeyKingObject = null;
	public GameObject pigletObject = null;
	public GameObject sandyObject = null;
	public GameObject canoeObject = null;
	public GameObject fullCanoeObject = null;
	
	public GameObject mapHintPrefab = null;

	public GameObject[] puzzlePrefabs = null;
	public GameObject currentPuzzle = null;

	public GameObject upsellImage = null;
	public GameObject demoImage = null;

	/// <summary>
	/// Returns false when no upsell image is assigned.
	/// </summary>
	public bool IsUpsellImage {
		get {
			if(upsellImage)
				return upsellImage.active;
			
			return false;
		}
	}

	public GameObject puzzleCenter = null;

	public GameObject easyButton = null;
	public GameObject mediumButton = null;
	public GameObject hardButton = null;
	public GameObject freeStyleEasyHintPrefab = null;
	public GameObject freeStyleMediumHintPrefab = null;
	public GameObject freeStyleHardHintPrefab = null;

	public static MapSelector Instance {
		get {
			return s_selector;
		}
	}

	public int CurrentLevelIndex {
		get {
			return Mathf.Clamp(currentIndex, 0, stones.Length - 1);
		}
		set {
			// Out-of-range values are clamped first, so both -3 and stones.Length + 5 land on a
			// valid stone.
			value = Mathf.Clamp(value, 0, stones.Length - 1);

			// Reselecting the current stone does nothing, except in freestyle mode, where it
			// leaves freestyle and snaps the pieces back onto the stone.
			if(currentIndex == value && !isFreestyle) return;

			int diff = Mathf.Abs(currentIndex - value);
			// Only short moves are animated. For example, 3 to 7 (diff 4) walks, but 3 to 8 (diff
			// 5) snaps.
			bool shouldMove = diff < 5;

			if(diff == 0 || isFreestyle) shouldMove = false;

			isFreestyle = false;

			movingforward = currentIndex < value;
			
			startIndex = currentIndex;
				
			// Moves that cross the boundary between the two map halves snap, because the halves
			// sit on different maps. With 76 stones, mid is 37, so moving from 37 to 38 snaps.
			int mid = stones.Length / 2 - 1;
			if(shouldMove && currentIndex <= mid && value > mid) {
				shouldMove = false;
			}

			if(shouldMove && value <= mid && currentIndex > mid) {
				shouldMove = false;
			}

			if(shouldMove)
			{
				// The path holds one point per stone from the start up to the target, plus the
				// target. For 3 to 6 the points come from stones 3, 4, 5 and 6.
				Vector3[] positions = new Vector3[diff + 1];
				Vector3[] monkeyPositions = new Vector3[diff + 1];
				Vector3[] pigPositions = new Vector3[diff + 1];
				Vector3[] sandyPositions = new Vector3[diff + 1];
				Vector3[] canoePos = new Vector3[diff + 1];
				int i = 0;

				int current = currentIndex;
				while(current != value)
				{
					positions[i] = stones[current].transform.localPosition;
					monkeyPositions[i] = this.monkeyPositions[current];
					pigPositions[i] = this.pigPositions[current];
					sandyPositions[i] = this.sandyPositions[current];
					canoePos[i] = this.canoePositions[current];
					++i;
					current += currentIndex > value ? -1 : 1;
				}
				Vector3 pos = stones[value].transform.localPosition;
				// Only the monk's final point gets this depth; the earlier monk points keep the
				// stones' own z.
				pos.z = -46f;
				positions[i] = pos;
				monkeyPositions[i] = this.monkeyPositions[value];
				pigPositions[i] = this.pigPositions[value];
				sandyPositions[i] = this.sandyPositions[value];
				canoePos[i] = this.canoePositions[value];
				moveMonk.Array = positions;
				moveMonkey.Array = monkeyPositions;
				movePig.Array = pigPositions;
				moveSandy.Array = sandyPositions;
				moveCanoe.Array = canoePos;
				// All five paths get the same duration, so they finish together.
				moveMonk.StartTimer(walkRate * diff);
				moveMonkey.StartTimer(walkRate * diff);
				moveSandy.StartTimer(walkRate * diff);
				movePig.StartTimer(walkRate * diff);
				moveCanoe.StartTimer(walkRate * diff);

				// Keeps Update calling MovePieces(true) until moveMonk finishes.
				movingAvatars = true;
			}

			// Stored before MovePieces so a snap lands on the new stone. A walk instead steps from
			// startIndex according to its progress along the path.
			currentIndex = value;
			
			MovePieces(shouldMove);

			// The canoes are pushed off only on the first half; on the second half MovePieces
			// places them.
			if(currentIndex < (stones.Length / 2)) {
				map1.transform.localPosition = Vector3.zero;
				map2.transform.localPosition = Vector3.right * 100.0f;
				
				canoeObject.transform.localPosition = Vector3.right * 100.0f;
				fullCanoeObject.transform.localPosition = Vector3.right * 100.0f;
			}
			else {
				map1.transform.localPosition = Vector3.right * 100.0f;
				map2.transform.localPosition = Vector3.zero;
			}
		}
	}

	public string GetLevelName {
		get {
			// Writes the clamped index back into currentIndex, as well as returning the name.
			currentIndex = Mathf.Clamp(currentIndex, 0, stones.Length - 1);
			return stones[currentIndex].puzzleName;	
		} 
	}

	public void SetupCurrentDatabaseInfo() {
		currentIndex = Mathf.Clamp(currentIndex, 0, stones.Length - 1);
		// The same GameDB selection as the stone's own button press, without moving the pieces.
		GameDB.Instance.SetPuzzle(stones[currentIndex].puzzleName);
		GameDB.Instance.SetLevelDB(stones[currentIndex].levelID);
	}

	public void LoadSelectedLevel() {	
		// In freestyle the difficulty index chooses the play; otherwise the stone's puzzle and
		// level are selected and stored as the next level.
		if(isFreestyle) {
			GameDB.Instance.SetFreestylePlay(freestyleIndex);
		}
		else {
			GameDB.Instance.SetPuzzle(stones[currentIndex].puzzleName);
			GameDB.Instance.SetLevelDB(stones[currentIndex].levelID);
	
			GameDB.Instance.NextLevelIndex = currentIndex;
		}
		if(mapHintObject) {
			DestroyObject(mapHintObject);
		}
		// With a loader prefab, the level loads through that child object placed at z -41; without
		// one, LevelLoader loads it directly.
		if(loadGamePrefab) {
			GameObject go = Instantiate(loadGamePrefab) as GameObject;
			if(go) {
				go.transform.parent = this.gameObject.transform;
				Vector3 pos = Vector3.zero;
				pos.z = -41f;
				go.transform.localPosition = pos;
			}
		}
		else {
			LevelLoader.LoadGameLevel();
		}
	}

	void Awake() {
		s_selector = this;
	}

	void Start() {
		// The freestyle state is read before the pieces are placed, so MovePieces takes the
		// freestyle branch from the start.
		isFreestyle = GameDB.Instance.IsFreeStylePlay;
		freestyleIndex = GameDB.Instance.CurrentFreestyleIndex;

		// Sets currentIndex from GameDB's next level; the puzzle and level selection below depends
		// on it.
		SetupStoneValues();
		GameDB.Instance.SetPuzzle(stones[currentIndex].puzzleName);
        GameDB.Instance.SetLevelDB(stones[currentIndex].levelID);

		GameDB.Instance.CurrentLevelIndexAbsolute = currentIndex;
		
		// The highlight cycle begins in its 5 second Pause phase.
		highlightTimer.SetTimerDirection(Timers.TimeDirection.LoopForward);
		highlightTimer.StartTimer(5.0f, Timers.State.Pause);
		MovePieces(false);
		
		// The pieces are drawn one stone back; when walkTimer finishes, Update increments
		// CurrentLevelIndex so they walk forward onto the stone.
		if(GameState.Instance.MoveCharacterPieces) {
			currentIndex--;
			MovePieces(false);
			walkTimer.StartTimer();
		}

		// check to see if we need to activate the upsell image
		if (upsellImage) {
			// Upsell or demo art shows only from stone 19 on, for non-premium freemium or demo
			// builds; the demo image is used where the store has no in-app purchase. The stone is
			// the one selected, not the one the pieces walk from.
			if(GameDB.Instance.CurrentLevelIndexAbsolute >= 19 && !GameState.IsPremium.Value &&
				(ApplicationState.Instance.IsFreemium || ApplicationState.Instance.IsDemoBuild)) {
				if(Store.Instance.CanSupportFeature(Store.StoreCapabilities.IAP)) {
					Utils.SetObjectActive(upsellImage, true, true);
				}
				else {
					Utils.SetObjectActive(demoImage, true, true);
				}
			}
			else {
				Utils.SetObjectActive(upsellImage, false, true);
				Utils.SetObjectActive(demoImage, false, true);
			}
		}

		// The loop bound is sandyPositions.Length, so the other position arrays must be at least
		// that long. Canoe depth is -40 below index 61 and -50 from 61 on.
		for(int i=0; i<sandyPositions.Length; i++) {
			monkeyPositions[i].z = -45f;
			sandyPositions[i].z = -43f;
			pigPositions[i].z = -44f;
			if(i < 61) {
				canoePositions[i].z = -40f;
			}
			else {
				canoePositions[i].z = -50f;
			}
		}

		// Expects a MapStoryline on the same object; it shows any pending story element once.
		MapStoryline storyline = this.gameObject.GetComponent<MapStoryline>();
		storyline.ShowStoryElement();

		// Reapplied after placement so the monk is parked and the difficulty hint is spawned.
		if(isFreestyle) {
			SetFreestylePlay(freestyleIndex);
		}

		if(currentIndex < (stones.Length / 2)) {
			map1.transform.localPosition = Vector3.zero;
			map2.transform.localPosition = Vector3.right * 100.0f;
			
			canoeObject.transform.localPosition = Vector3.right * 100.0f;
			fullCanoeObject.transform.localPosition = Vector3.right * 100.0f;
		}
		else {
			map1.transform.localPosition = Vector3.right * 100.0f;
			map2.transform.localPosition = Vector3.zero;
		}
	}

	void Update() {
		if(GameState.Instance.MoveCharacterPieces && walkTimer.IsDone) {
			// move character
			CurrentLevelIndex++;
			GameState.Instance.MoveCharacterPieces = false;
		}

		// The cycle runs Pause for 5 seconds, then Create for 8 seconds, then back to Pause, which
		// resets the sweep to stone 0 for the next Create.
		if(highlightTimer.IsDone) {
			if(highlightTimer.TimerState == Timers.State.Create) {
				currentHighlight = 0;
				nextHighlightTime = Time.timeSinceLevelLoad;
				highlightTimer.StartTimer(5.0f, Timers.State.Pause);
			}
			else if(highlightTimer.TimerState == Timers.State.Pause) {
				highlightTimer.StartTimer(8.0f, Timers.State.Create);
			}
		}

		// At most one highlight spawns per frame and per highlightInterval. With 0.25 seconds, an
		// 8 second phase reaches about 32 stones.
		if(highlightTimer.TimerState == Timers.State.Create &&
				pathHighlight != null && Time.timeSinceLevelLoad >= nextHighlightTime &&
				currentHighlight < stones.Length) {
			
			// Uses world position. The spawned highlights are not parented or tracked here.
			Vector3 pos = stones[currentHighlight].transform.position;
			pos.z = -2f;
			Instantiate(pathHighlight, pos, Quaternion.identity);

			nextHighlightTime = Time.timeSinceLevelLoad + highlightInterval;
			currentHighlight++;
		}
		if(movingAvatars) {
			MovePieces(true);
		}
	}

	/// <summary>
	/// Places the pieces only when the map half holding the current stone is shown at x 0;
	/// otherwise every avatar is pushed off screen.
	/// </summary>
	public void SnapAvatars() {
		bool movepieces = false;
		movepieces = movepieces || ((currentIndex < (stones.Length / 2)) && Mathf.Approximately(map1.transform.localPosition.x, 0.0f));
		movepieces = movepieces || ((currentIndex >= (stones.Length / 2)) && Mathf.Approximately(map2.transform.localPosition.x, 0.0f));

		if(movepieces) {
			MovePieces(false);
		}
		else {
			monkWalkObject.transform.localPosition = Vector3.right * 100;
			monkRideObject.transform.localPosition = Vector3.right * 100;
			monkeyKingObject.transform.localPosition = Vector3.right * 100;
			pigletObject.transform.localPosition = Vector3.right * 100;
			sandyObject.transform.localPosition = Vector3.right * 100;
			canoeObject.transform.localPosition = Vector3.right * 100;
			fullCanoeObject.transform.localPosition = Vector3.right * 100;
		}

		// While map2 is anywhere short of its hidden position, Sandy is parked at a fixed spot
		// when companion 2 is missing, and the empty canoe is set at stone 61.
		if(map2.transform.localPosition.x < 100f) {
			if(!GameDB.Instance.HasCompanion(2)) {
				sandyObject.transform.localPosition = new Vector3(7.805f, -8.9879f, -43.0f);
			}
			canoeObject.transform.localPosition = stones[61].gameObject.transform.localPosition + monkWalkOffset;
		}
	}

	/// <summary>
	/// In the first pass, every level of every puzzle, taken in GameDB order, gets a flat index,
	/// and the index of the last completed level is kept. Adding one makes the following stone
	/// count as visited. For example, if levels 0 to 2 are done, the result is 3, so stones 0 to 3
	/// are visited. If no level is done, it stays 0.
	/// </summary>
	private void SetupStoneValues() {
		int cIndex = 0;
		int maxFinishedLevelCounter = 0;
		bool levelCompleted = false;
		for(int p=0; p<GameDB.Instance.NumPuzzles; ++p) {
			string puzzle = GameDB.Instance.GetPuzzleName(p);
			GameDB.Instance.SetPuzzle(puzzle);
			for(int l=0; l<GameDB.Instance.GetNumLevelsInPuzzle; ++l) {
				GameDB.Instance.SetLevelDB(l);
				if(GameDB.Instance.LevelCompleted) {
					maxFinishedLevelCounter = cIndex;
					levelCompleted = true;
				}
				cIndex++;
			}
		}

		if(levelCompleted) 
			maxFinishedLevelCounter++;
		Debug.Log("The max level number is: "+maxFinishedLevelCounter);
		cIndex = 0;
		for(int p=0; p<GameDB.Instance.NumPuzzles; ++p) {
			string puzzle = GameDB.Instance.GetPuzzleName(p);
			GameDB.Instance.SetPuzzle(puzzle);
			for(int l=0; l<GameDB.Instance.GetNumLevelsInPuzzle; ++l) {
				// The index is incremented before use, so stone cIndex - 1 gets this level. Levels
				// with cIndex below startingLevel are skipped, and those stones keep their
				// inspector values.
				cIndex++;
				if(cIndex < startingLevel) continue;
				// The break leaves only the inner loop; each later puzzle stops at its first level
				// on the same check.
				if((cIndex - 1) >= stones.Length) {
					Debug.Log("Done processing stones at index: "+(cIndex-1));
					break;
				}
				Debug.Log("Process puzzle: "+p+" ID: "+l+" index: "+cIndex+" starting level: "+startingLevel);

				GameDB.Instance.SetLevelDB(l);
				int numPieces = 0;
				numPieces += GameDB.Instance.NumFirePieces;
				numPieces += GameDB.Instance.NumHourglassPieces;
				numPieces += GameDB.Instance.NumLightningPieces;
				numPieces += GameDB.Instance.NumBombPieces;

				// Missed pieces count only on completed levels, so an unplayed level never shows
				// as missing.
				if(!GameDB.Instance.LevelCompleted)
					numPieces = 0;
				stones[cIndex - 1].puzzleName = puzzle;
				stones[cIndex - 1].levelID = l;
				stones[cIndex - 1].index = cIndex - 1;

				stones[cIndex - 1].isVisited = (cIndex-1) <= maxFinishedLevelCounter || GameDB.Instance.IsGod;
				stones[cIndex - 1].isMissing = numPieces > 0;
				stones[cIndex - 1].isNext = stones[cIndex-1].index == GameDB.Instance.NextLevelIndex;
				stones[cIndex - 1].isMilestone = GameDB.Instance.IsMilestone;
			}
		}

		// The stone under the clamped next-level index is marked next, even when the stored index
		// was past the end.
		currentIndex = Mathf.Clamp(GameDB.Instance.NextLevelIndex, 0, stones.Length - 1);
		if(currentIndex >= stones.Length) {
			CurrentLevelIndex = stones.Length-1;
			GameDB.Instance.NextLevelIndex = currentIndex;
		}
		stones[currentIndex].isNext = true;
	}
	/// <summary>
	/// Indices 0 to 2 choose the easy, medium or hard hint; any other index spawns no hint. The
	/// hint always sits 15 units right of the medium button, at z -45, and the puzzle preview is
	/// removed.
	/// </summary>
	public void SetFreestylePlay(int index) {
		isFreestyle = true;
		freestyleIndex = index;
		MovePieces(false);

		GameDB.Instance.SetFreestylePlay(index);

		Vector3 buttonPos = mediumButton.gameObject.transform.localPosition;
		buttonPos.x += 15f;
		buttonPos.z = -45.0f;

		switch(index) {
			case 0:
				mapHintObject = Utils.InstantiateAsChild(freeStyleEasyHintPrefab, buttonPos, this.gameObject);
				break;
			case 1:
				mapHintObject = Utils.InstantiateAsChild(freeStyleMediumHintPrefab, buttonPos, this.gameObject);
				break;
			case 2:
				mapHintObject = Utils.InstantiateAsChild(freeStyleHardHintPrefab, buttonPos, this.gameObject);
				break;
		}

		if(currentPuzzle) {
			DestroyObject(currentPuzzle);
		}
	}
	private void MovePieces(bool walk) {
		// The clamp is written back, so a stray index such as -1 from Start becomes 0 here.
		currentIndex = Mathf.Clamp(currentIndex, 0, stones.Length - 1);
		int index = currentIndex;
		if(mapHintObject != null) {
			DestroyObject(mapHintObject);
			mapHintObject = null;
		}

		// This branch returns early, skipping the puzzle preview, the missed-piece hint and the
		// canoe logic.
		if(this.isFreestyle) {
			switch(freestyleIndex) {
				case 0:
					{
						Vector3 buttonPos = easyButton.gameObject.transform.localPosition;
						monkRideObject.transform.localPosition = buttonPos + monkHorseOffset;
						monkWalkObject.transform.localPosition = buttonPos + monkWalkOffset;
					}
					break;
				case 1:
					{
						Vector3 buttonPos = mediumButton.gameObject.transform.localPosition;
						monkRideObject.transform.localPosition = buttonPos + monkHorseOffset;
						monkWalkObject.transform.localPosition = buttonPos + monkWalkOffset;
					}
					break;
				case 2:
					{
						Vector3 buttonPos = hardButton.gameObject.transform.localPosition;
						monkRideObject.transform.localPosition = buttonPos + monkHorseOffset;
						monkWalkObject.transform.localPosition = buttonPos + monkWalkOffset;
					}
					break;
			}
			monkeyKingObject.transform.localPosition = Vector3.right * 100;
			pigletObject.transform.localPosition = Vector3.right * 100;
			sandyObject.transform.localPosition = Vector3.right * 100;
			canoeObject.transform.localPosition = Vector3.right * 100;
			fullCanoeObject.transform.localPosition = Vector3.right * 100;

			if(GameDB.Instance.IsMonkOnHorse) {
				monkWalkObject.gameObject.active = false;
				monkRideObject.gameObject.active = true;
			}
			else {
				monkRideObject.gameObject.active = false;
				monkWalkObject.gameObject.active = true;
			}
			return;
		}
		if(walk) {
			// While the path runs, the avatars follow it, and index tracks the stone reached,
			// counted as steps from startIndex in the walk direction.
			if(!moveMonk.IsDone) {
				Vector3 pos = moveMonk.GetValue(moveMonk.T);
				monkWalkObject.transform.localPosition = pos + monkWalkOffset;
				monkRideObject.transform.localPosition = pos + monkHorseOffset;
				monkeyKingObject.transform.localPosition = moveMonkey.GetValue(moveMonk.T);
				pigletObject.transform.localPosition = movePig.GetValue(moveMonk.T);
				sandyObject.transform.localPosition = moveSandy.GetValue(moveMonk.T);
				
				if(movingforward) {
					index = startIndex + moveMonk.Index(moveMonk.T);
				}
				else {
					index = startIndex - moveMonk.Index(moveMonk.T);
				}
				movingAvatars = true;
			}
			else {
				// A finished path falls through to the snap branch, which clears movingAvatars.
				walk = false;
			}
		}
		if(!walk) {
			startIndex = currentIndex;
			movingAvatars = false;

			Vector3 pos = stones[currentIndex].gameObject.transform.localPosition;

			monkWalkObject.transform.localPosition = pos + monkWalkOffset;
			monkRideObject.transform.localPosition = pos + monkHorseOffset;

			pigletObject.transform.localPosition = pigPositions[currentIndex];
			monkeyKingObject.transform.localPosition = monkeyPositions[currentIndex];
			sandyObject.transform.localPosition = sandyPositions[currentIndex];
			
			if(currentPuzzle) {
				DestroyObject(currentPuzzle);
			}

			// The preview uses GameDB's current puzzle image, not the stone's; an empty slot in
			// puzzlePrefabs leaves no preview.
			int puzzleImage = GameDB.Instance.GetPuzzleImageIndex;
			if(puzzlePrefabs[puzzleImage]) {
				currentPuzzle = Utils.InstantiateAsChild(puzzlePrefabs[puzzleImage], Vector3.zero, puzzleCenter);
				currentPuzzle.transform.localScale = Vector3.one;
				PuzzleMgrMap pm = currentPuzzle.GetComponent<PuzzleMgrMap>();
				pm.SetupPuzzleImage();
			}

			if(GameDB.Instance.LevelCompleted) {
				if(GameDB.Instance.NumBombPieces > 0 || GameDB.Instance.NumFirePieces > 0 ||
						GameDB.Instance.NumHourglassPieces > 0 || GameDB.Instance.NumLightningPieces > 0) {
					// The hint moves 6 units toward the vertical centre and its x is clamped to
					// ±13. A monk at y 4 gives a hint at y -2; at y -3 it gives y 3.
					Vector3 hintPos = monkWalkObject.gameObject.transform.localPosition;
					if(hintPos.y > 0f) {
						hintPos.y -= 6f;
					}
					else {
						hintPos.y += 6f;
					}
					hintPos.x = Mathf.Clamp(hintPos.x, -13f, 13f);
					mapHintObject = Utils.InstantiateAsChild(mapHintPrefab, hintPos, this.gameObject);
					LocalizeText label = mapHintObject.GetComponentInChildren<LocalizeText>();
					if(label) {
						// Each matching check overwrites the text, so the last one wins:
						// lightning, then bomb, then fire, then hourglass.
						if(GameDB.Instance.NumHourglassPieces > 0) {
							label.SetTextID("HourglassMissed", string.Empty);
						}
						if(GameDB.Instance.NumFirePieces > 0) {
							label.SetTextID("FireMissed", string.Empty);
						}
						if(GameDB.Instance.NumBombPieces > 0) {
							label.SetTextID("BombMissed", string.Empty);
						}
						if(GameDB.Instance.NumLightningPieces > 0) {
							label.SetTextID("LightningMissed", string.Empty);
						}
					}
				}      	
			}
		}

		if(GameDB.Instance.IsMonkOnHorse) {
			monkWalkObject.gameObject.active = false;
			monkRideObject.gameObject.active = true;
		}
		else {
			monkRideObject.gameObject.active = false;
			monkWalkObject.gameObject.active = true;
		}
		monkeyKingObject.gameObject.active = GameDB.Instance.HasCompanion(0);
		pigletObject.gameObject.active = GameDB.Instance.HasCompanion(1);
		sandyObject.gameObject.active = true;
		// Without companion 2, Sandy and the canoe are off screen below stone 36; from 36 on,
		// Sandy waits at a fixed spot and the empty canoe sits at stone 61.
		if(GameDB.Instance.HasCompanion(2) == false) {
			if(currentIndex < 36) {
				sandyObject.transform.localPosition = Vector3.right * 100;
				canoeObject.transform.localPosition = Vector3.right * 100; 
			}
			else {
				sandyObject.transform.localPosition = new Vector3(7.805f, -8.9879f, -43.0f);
				canoeObject.transform.localPosition = stones[61].gameObject.transform.localPosition + monkWalkOffset;
			}
		}
		fullCanoeObject.gameObject.transform.localPosition = monkWalkObject.transform.localPosition;
		// Past stone 61, or on reaching 61 while moving forward, the full canoe replaces all the
		// avatars. Walking from 60 to 62 shows it from 61 on; walking back from 62 to 60 shows the
		// avatars on foot again at 61.
		if((index > 61)  || (index == 61 && movingforward)) {
			fullCanoeObject.gameObject.active = true;
			canoeObject.gameObject.active = false;
			monkWalkObject.gameObject.active = false;
			monkRideObject.gameObject.active = false;
			monkeyKingObject.gameObject.active = false;
			pigletObject.active = false;
			sandyObject.active = false;
		}
		else {
			fullCanoeObject.gameObject.active = false;
			canoeObject.gameObject.active = true;
		}
	}

	public Vector3[] monkeyPositions;
	public Vector3[] pigPositions;
	public Vector3[] sandyPositions;
	public Vector3 monkWalkOffset = new Vector3(-0.3f, -1.84f, -45.0f);
	public Vector3 monkHorseOffset = new Vector3(0.95f, 0.685f, -45.0f);

	public GameObject loadGamePrefab = null;
	/// <summary>
	/// Set by the CurrentLevelIndex setter and kept set by MovePieces while the walk path is still
	/// running.
	/// </summary>
	public bool movingAvatars = false;

	/// <summary>
	/// Only one hint is kept. It is destroyed by MovePieces and by LoadSelectedLevel.
	/// </summary>
	public GameObject mapHintObject = null;

	bool isFreestyle = false;
	int freestyleIndex = 0;
}
