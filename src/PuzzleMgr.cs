/*
 * Tracks progress through the scene's puzzle pieces. FinishPiece schedules a fill step two seconds
 * later. That step finds the piece whose index matches the stored puzzle piece for that slot,
 * creates a build effect, plays a build sound and, a further second later, starts that piece's
 * fly-in. Start records each piece's position and gives it the working texture, and Update
 * re-records the positions when the landscape flag changes.
 */
using UnityEngine;

public class PuzzleMgr : MonoBehaviour
{
    public GameObject[] pieces;
    public Vector3[] locations;
    public int currentIndex = 0;
    bool lastLandscape;

    public GameObject buildPiecePrefab;

    public Texture workingImage;
    public Texture finalImage;

    static PuzzleMgr s_mgr;
    public static PuzzleMgr Instance
    {
        get { return s_mgr; }
    }
    public Vector3 CurrentPieceLocation
    {
        get { return EffectRenderer.Instance.BuildEffectLocation; }
    }
    public Vector3 CurrentPuzzleFrameLocation
    {
        get { return gameObject.transform.position; }
    }

    public bool IsPuzzleDone
    {
        get { return currentIndex >= pieces.Length; }
    }

    public int NumberOfPieces
    {
        get { return pieces.Length; }
    }

    public int CurrentPuzzlePiece
    {
        get { return currentIndex; }
        // Clamped to the last index in locations, so this setter never makes IsPuzzleDone true;
        // only FinishPiece's increment can.
        set { currentIndex = Mathf.Clamp(value, 0, locations.Length - 1); }
    }

    void BeginPuzzleAnimation(object obj)
    {
        PuzzleFlyIn flyIn = (PuzzleFlyIn)obj;
        flyIn.BeginPuzzleAnimation();
    }

    void BeginFillPuzzle(object obj)
    {
        int index = (int)obj;
        // GameDB's piece number is one-based and PuzzleFlyIn.index is zero-based; for example, a
        // stored 3 selects the piece with index 2.
        index = GameDB.Instance.GetPuzzlePiece(index) - 1;

        foreach (GameObject go in pieces)
        {
            PuzzleFlyIn script = go.GetComponent<PuzzleFlyIn>();

            // not all pieces have the fly in script
            if (script == null)
                continue;

            if (script.index == index)
            {
                EffectRenderer.Instance.CreatePuzzlePieceEffect();
                LevelState.Instance.AddTimedEvent(1f, BeginPuzzleAnimation, script);

                // The sound depends on whether any puzzle-type balls remain.
                if (BallRenderer.Instance.GetNumBallsOfType(BallRenderer.BallType.Puzzle) > 0)
                {
                    GameAudio.PlaySoundEffect(GameAudio.SoundEffect.BuildPuzzle, 1f, AudioManager.AudioPriority.High);
                }
                else
                {
                    GameAudio.PlaySoundEffect(GameAudio.SoundEffect.BuildPuzzleDone, 1f, AudioManager.AudioPriority.High);
                }

                break;
            }
        }
    }

    public void FinishPiece()
    {
        // currentIndex is boxed before the increment, so the delayed fill uses the slot just
        // finished.
        LevelState.Instance.AddTimedEvent(2f, BeginFillPuzzle, currentIndex);
        currentIndex++;
    }


    /// Revert changes
    public void DisableAllPieces()
    {
        // remove
        for (int i = 0; i < pieces.Length; i++)
        {
            pieces[i].gameObject.active = false;
        }
    }

    void Awake()
    {
        s_mgr = this;
    }
	void Start()
	{
        locations = new Vector3[pieces.Length];
        for (int i = 0; i < pieces.Length; i++)
        {
            locations[i] = pieces[i].transform.position;
            pieces[i].gameObject.renderer.material.mainTexture = workingImage;
        }

        lastLandscape = Utils.IsLandscape;
	}

    void Update()
    {
        // Positions are re-read only when the orientation flips.
        if (Utils.IsLandscape == lastLandscape)
            return;
        lastLandscape = Utils.IsLandscape;

        for (int i = 0; i < pieces.Length; i++)
        {
            locations[i] = pieces[i].transform.position;
        }

    }
}
