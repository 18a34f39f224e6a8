/*
 * Plays the puzzle-completion sequence. Start checks each puzzle's levels, hides the scrolls of
 * incomplete puzzles, and moves the just-built puzzle, made transparent, to the puzzle manager's
 * frame location at border scale. Update fades in the other scrolls, then fades in the built
 * puzzle and sends it along a spline to its placed position and scale. Afterwards an incomplete
 * set shows the map button, while a finished final puzzle runs a timer chain of golden scrolls,
 * final scroll, fade-out overlay and a final fade before loading the end game.
 */
using UnityEngine;

public class PuzzleScrollBuilder : MonoBehaviour {
	
	public float fadeTime = 1.0f;
	public float animateTime = 1.0f;
	public float displayButtonTime = 1.0f;
	
	public GameObject[] puzzleList = null;
	public int buildingPuzzleIndex = 0;
	public GameObject buildingPuzzle = null;
	public Vector3 puzzleBorderScale = new Vector3(0.358f, 0.405f, 1);
	public PushButton button = null;
	public GameObject finalScroll = null;
	public GameObject goldenScrolls = null;
	public GameObject fadeOutObject = null;
	
	public Vector3 puzzlePlaceScale;
	public Vector3 puzzlePlacePos;
	public bool movePuzzle = false;
	
	public bool fadeIn = true;
	private float alpha = 0;
	
	private BSplineFollowObject followObj;
	
	private bool allComplete = true;
	
	private Timers.Interval fadeTimer = new Timers.Interval(1.0f);
	
	/// <summary>
	/// Applies the shared alpha to every scroll except the one being built, plus this object, so
	/// the built puzzle fades separately.
	/// </summary>
	void SetAlpha()
	{
		for (int i = 0; i < puzzleList.Length; i++)
		{
			if (buildingPuzzleIndex != i)
				Utils.SetAlphaColor(puzzleList[i].gameObject, alpha);
		}
		
		Utils.SetAlphaColor (gameObject, alpha);   
	}
	
	// Use this for initialization
	void Start () {
		
		// Read before the loop below, which calls SetPuzzle and SetLevelDB for every puzzle and
		// level.
		buildingPuzzleIndex = GameDB.Instance.GetPuzzleImageIndex;
		buildingPuzzle = puzzleList[buildingPuzzleIndex];		
		bool isFinal = GameDB.Instance.IsLastPuzzle;
		
		allComplete = true;
		for (int i = 0; i < GameDB.Instance.NumPuzzles; i++)
		{
			string puzzleName = GameDB.Instance.GetPuzzleName(i);
			
			GameDB.Instance.SetPuzzle(puzzleName);
			
			bool isSiteIncomplete = false;
			
			// if we haven't unlocked all the pieces for this puzzle, deactivate the scroll around it
			for (int j = 0; j < GameDB.Instance.GetNumLevelsInPuzzle; j++)
			{
				GameDB.Instance.SetLevelDB(j);
				
				// Any uncompleted level marks the puzzle incomplete unless god mode is on; levels
				// done, not done, done yield true.
				isSiteIncomplete |= (!GameDB.Instance.LevelCompleted && !GameDB.Instance.IsGod);
			}
			
			if (isSiteIncomplete)
			{
				puzzleList[i].gameObject.active = false;
				allComplete = false;
			}
		}
		
		// The closing sequence needs every puzzle complete and the built puzzle to be the last
		// one.
		if (allComplete)
			allComplete = isFinal;
		
		if (allComplete)
			GameDB.Instance.NextLevelIndex = 0;
		
		if (GetComponent<AutoScalar>())
			GetComponent<AutoScalar>().SetScale();
		
		// Reactivated in case the loop hid it as incomplete.
		buildingPuzzle.gameObject.active = true;
		
		// The scroll's placed position and scale become the spline's destination, while it starts
		// from the frame location at border scale.
		puzzlePlaceScale = buildingPuzzle.gameObject.transform.localScale;
		puzzlePlacePos = buildingPuzzle.gameObject.transform.position;
		
		Vector3 framePosition = PuzzleMgr.Instance.CurrentPuzzleFrameLocation;
		
		// don't change the z value of the object (delay)
		framePosition.z = buildingPuzzle.gameObject.transform.position.z;
		
		buildingPuzzle.gameObject.transform.position = framePosition;
		buildingPuzzle.gameObject.transform.localScale = puzzleBorderScale;
		
		Utils.SetAlphaColor(buildingPuzzle, 0, true);
		
		finalScroll.gameObject.active = false;
		goldenScrolls.gameObject.active = false;
		fadeOutObject.gameObject.active = false;
		
		PuzzleMgr.Instance.DisableAllPieces();
		
		Utils.SetObjectActive(button.gameObject, false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if (fadeIn)
		{
			// Alpha rises by twice deltaTime, so each fade lasts half a second, about 30 frames at
			// 60 fps.
			alpha = Mathf.Clamp01(alpha + Time.deltaTime * 2);
			SetAlpha();
			
			if (alpha >= 1)
			{
				fadeIn = false;
				alpha = 0;
			}
		}
		else
		{
			alpha = Mathf.Clamp01(alpha + Time.deltaTime * 2);
			
			if (buildingPuzzle)
			{
				Utils.SetAlphaColor(buildingPuzzle, alpha);
			}
			
			// when we're done fading in, begin animation of the puzzle pieces
			if (alpha >= 1 && !movePuzzle)
			{
				// Set first so the spline starts only once, even though alpha stays at 1 on later
				// frames.
				movePuzzle = true;
				followObj = buildingPuzzle.GetComponent<BSplineFollowObject>();
				
				if (followObj)
				{
					Vector3 beginScale = buildingPuzzle.gameObject.transform.localScale;
					followObj.BeginFollowingSpline(buildingPuzzle.gameObject.transform.position, puzzlePlacePos, new Vector3[]{beginScale, beginScale, beginScale, puzzlePlaceScale});
				}
			}
		}
		
		// pop up the button to go to the puzzle map
		if (followObj && followObj.IsDoneFollowing)
		{
			if (!allComplete)
			{
				Utils.SetObjectActive(button.gameObject, true);
			}
			else
			{
				// start the timer if we're complete
				fadeTimer.StartTimer(Timers.State.Pause);
			}
			
			// Cleared so this branch runs once; without a spline component followObj stays null
			// and neither the button nor the timer chain starts.
			followObj = null;
		}
		  
		// fade in the golden scrolls
		if (fadeTimer.IsTimerRunningWithState(Timers.State.Stage1))
		{
			goldenScrolls.gameObject.active = true;
			Utils.SetAlphaColor(goldenScrolls, fadeTimer.T, true);
			
			if (fadeTimer.IsDone)
				fadeTimer.StartTimer(3, Timers.State.Pause);
		}
		
		// pause for a moment before continuing
		if (fadeTimer.IsDoneWithState(Timers.State.Pause))
		{
			// Chooses the next stage from what is already visible: golden scrolls first, then the
			// final scroll with its sound, then the overlay; durations passed along the chain are
			// 1, 3, 1, 2, 1, 2 and 1.
			if (!goldenScrolls.gameObject.active)
			{
				fadeTimer.StartTimer(1, Timers.State.Stage1);
			}
			else if (!finalScroll.gameObject.active)
			{
				GameAudio.PlaySoundEffect(GameAudio.SoundEffect.RevealScroll, 1.0f, AudioManager.AudioPriority.High);
				
				fadeTimer.StartTimer(1, Timers.State.Stage2);
			}
			else
			{
				fadeTimer.StartTimer(1, Timers.State.Stage3);
			}
		}
		
		// fade in the final, high-level scroll
		if (fadeTimer.IsTimerRunningWithState(Timers.State.Stage2))
		{
			finalScroll.gameObject.active = true;
			Utils.SetAlphaColor(finalScroll, fadeTimer.T, true);
			
			if (fadeTimer.IsDone)
				fadeTimer.StartTimer(2, Timers.State.Pause);
		}
		
		// fade in the fade-out overlay
		if (fadeTimer.IsTimerRunningWithState(Timers.State.Stage3))
		{
			fadeOutObject.gameObject.active = true;
			Utils.SetAlphaColor(fadeOutObject, fadeTimer.T, true);
			
			if (fadeTimer.IsDone)
				fadeTimer.StartTimer(2, Timers.State.Stage4);
		}
		
		// pause for a moment before continuing
		if (fadeTimer.IsTimerRunningWithState(Timers.State.Stage4))
		{
			if (fadeTimer.IsDone)
				fadeTimer.StartTimer(1, Timers.State.Stage5);
		}
		
		// fade out the image
		if (fadeTimer.IsTimerRunningWithState(Timers.State.Stage5))
		{
			// Fades the final scroll back out; the end game loads once this timer is done.
			Utils.SetAlphaColor(finalScroll, 1.0f - fadeTimer.T, true);
			
			if (fadeTimer.IsDone)
			{
				LevelLoader.LoadEndGame();
			}
		}
	}
}
