/*
 * Keeps a pool of marble GameObjects and draws each one every frame as atlas sprites with
 * overlays. AllocateBall takes a ball from the BallHeap, picks its atlas image through the
 * per-level mapper, registers it with the tracker for its type and raises the count for that type.
 * Each frame Update runs the search of each dirty tracker, and groups of three or more go to
 * ProcessCollisionList, which turns the active ones into fading particles. The particle render
 * pass returns a ball to the heap once it has faded. Awake builds the trackers and the mapper and
 * Start builds the heap, so AllocateBall fails with a null heap if it runs before Start.
 */
using System;

using UnityEngine;
using MasterBlaster;
#pragma warning disable 219

/// <summary>
/// Sprite drawing, clearing and capacity come from the MarbleAtlas base class; balls on the
/// next-ball layer are drawn through forwardMarbleLayerRenderer instead of this one.
/// </summary>
public class BallRenderer : MarbleAtlas
{
	const int c_NoBallChosen = -1;
	/// <summary>
	/// Size of the BallDescriptor array and of the heap built in Start.
	/// </summary>
	const int c_MaxBalls = 250;
	const int c_PreallocBalls = 250;
	/// <summary>
	/// Random picks in GetBallToDrop cover indices 0 to 15, which are Ball1 to Ball15 plus Puzzle.
	/// </summary>
	const int c_MaxBallTypes = 16;
	const float subPixel = 0.00390625f; // 0.5f * 1.0f/128.0f;
	const int c_DefaultLayer = 0;

	/// <summary>
	/// The numeric order matters: ballCounter and ballTracker are indexed by (int)BallType, and
	/// None equals the tracker count, so it is not a valid index.
	/// </summary>
	public enum BallType
	{
		Ball1,
		Ball2,
		Ball3,
		Ball4,
		Ball5,
		Ball6,
		Ball7,
		Ball8,
		Ball9,
		Ball10,
		Ball11,
		Ball12,
		Ball13,
		Ball14,
		Ball15,
		Puzzle,
		Bomb,
		Lightning,
		Fire,
		Hourglass,
		Coins,
		BallDrop,
		Pebble,
		None
	};

	public enum BallState
	{
		Active,
		Free,
		Particle,
		Frozen,
		Locked,
		Locked2
	};

	/// <summary>
	/// Public scene settings, not read by any method in this class.
	/// </summary>
	public float texWidth = 0.25f;
	public float texHeight = 0.25f;
	public Material LowResMaterial;

	public GameObject puzzleTrailObject; 
	public BallRendererAssistant forwardMarbleLayerRenderer;

	float laserSize = 0.05f;
	private Texture currentMarbleTexture;
	
	#region Private Fields


	private BallDescriptor[] balls;
	/// <summary>
	/// Live ball count per type, indexed by (int)BallType. AllocateBall raises it and FreeBall
	/// lowers it. Its 32 slots exceed the 23 real types.
	/// </summary>
	public int[] ballCounter;
	/// <summary>
	/// GetBallToDrop fills the first 16 slots with type indices and sorts them by count, most
	/// common first.
	/// </summary>
	private int[] ballSorter;			// points to semirandom access into ballcounter

	/// <summary>
	/// Slots 0 to 14 give the atlas image for Ball1 to Ball15. The other 25 slots are never
	/// written.
	/// </summary>
	MarbleAtlas.ID[] ballMapper = new MarbleAtlas.ID[40];


	public int usedSize = 0;
	
	float minMarbleSize = 1.0f;
	float maxMarbleSize = 1.0f;
	int lastDroppedBall;
	float lastBallDrop = 0.0f;
	public GameObject ballObject;
	public bool laserPointer;
	public int laserIndex;

	int nextBallIndex = 0;
	GameObject editorBallParent;

	public int numActiveBalls;
	/// <summary>
	/// The sweep position for the highlight effect, built from -24, 24 and 2.
	/// AnimateMarbleHighlight compares ball x positions against it.
	/// </summary>
	Timers.LerpFloat highlightEffect = new Timers.LerpFloat( -24.0f, 24.0f, 2.0f );
	MarbleAtlas.ID marbleHighlightImage = MarbleAtlas.ID.MARBLEHIGHLIGHT96;

	/// <summary>
	/// One tracker per BallType, excluding None. Each tracker collects the matching groups for its
	/// type.
	/// </summary>
	BallTracker[] ballTracker;
	private BallHeap heap;
	/// <summary>
	/// The sweep position from the previous frame. A ball gets a bubble only if its x lies between
	/// this value and the current one.
	/// </summary>
	private float lastHighlightValue = 0.0f;
	private Database saveGameDB;
	/// <summary>
	/// The sprite capacity last passed to Setup from Update. It starts at 0, so the first frame
	/// with any balls resizes.
	/// </summary>
	private int spriteCounter = 0;
	
	#endregion
	
	private static BallRenderer s_renderer = null;
	/// <summary>
	/// Returns the cached renderer when it is still alive. Unity's bool conversion of a destroyed
	/// object is false, so a destroyed renderer triggers a new scene search. If the scene has no
	/// renderer, a new GameObject carrying one is created.
	/// </summary>
	public static BallRenderer Instance {
		get {
			if ( s_renderer ) {
				return s_renderer;
			}
			
			s_renderer = UnityEngine.Object.FindObjectOfType( typeof( BallRenderer ) ) as BallRenderer;
			if ( !s_renderer ) {
				s_renderer = new GameObject() { name = "Ball Renderer" }.AddComponent( typeof( BallRenderer ) ) as BallRenderer;
			}
			
			return s_renderer;
		}
	}

	#region Marble Mapper
	/// <summary>
	/// Allocates all per-type arrays before anything can allocate a ball. It then loads the default
	/// image set, which SetupMarbleMapper overwrites only when the saved MarbleSet is between 0 and
	/// 11.
	/// </summary>
	private void Awake()
	{
		balls = new BallDescriptor[c_MaxBalls];
		ballCounter = new int[32];
		ballSorter = new int[32];

		// (int)BallType.None is 23, so trackers exist for Ball1 through Pebble.
		ballTracker = new BallTracker[(int)BallType.None];
		for ( int i = 0; i < ballTracker.Length; ++i ) {
			ballTracker[i] = new BallTracker();
		}
		
		// Initial sprite capacity. Update later resizes it to match the live ball count.
		Setup( c_MaxBalls, false, false );
		
		
		ballMapper[0] = MarbleAtlas.ID.CHERRYBLOSSOM2;
		ballMapper[1] = MarbleAtlas.ID.DRAGONGREEN;
		ballMapper[2] = MarbleAtlas.ID.WAVE;
		ballMapper[3] = MarbleAtlas.ID.DRAGONRED;
		
		ballMapper[4] = MarbleAtlas.ID.KOI2;
		ballMapper[5] = MarbleAtlas.ID.PANDA;
		ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
		ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;
		
		ballMapper[8] = MarbleAtlas.ID.REDWAVE;
		ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
		ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
		ballMapper[11] = MarbleAtlas.ID.KOI;
		
		ballMapper[12] = MarbleAtlas.ID.CRANE;
		ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
		ballMapper[14] = MarbleAtlas.ID.LANTERNRED;

		SetupMarbleMapper(GameDB.Instance.MarbleSet);
	}

	// return the marble map value for the ball type
	MarbleAtlas.ID GetMarbleMap(BallRenderer.BallType t)
	{
		switch (t) {
			case BallRenderer.BallType.Ball1: return ballMapper[0];
			case BallRenderer.BallType.Ball2: return ballMapper[1];
			case BallRenderer.BallType.Ball3: return ballMapper[2];
			case BallRenderer.BallType.Ball4: return ballMapper[3];
			case BallRenderer.BallType.Ball5: return ballMapper[4];
			case BallRenderer.BallType.Ball6: return ballMapper[5];
			case BallRenderer.BallType.Ball7: return ballMapper[6];
			case BallRenderer.BallType.Ball8: return ballMapper[7];
			case BallRenderer.BallType.Ball9: return ballMapper[8];
			case BallRenderer.BallType.Ball10: return ballMapper[9];
			case BallRenderer.BallType.Ball11: return ballMapper[10];
			case BallRenderer.BallType.Ball12: return ballMapper[11];
			case BallRenderer.BallType.Ball13: return ballMapper[12];
			case BallRenderer.BallType.Ball14: return ballMapper[13];
			case BallRenderer.BallType.Ball15: return ballMapper[14];
			case BallRenderer.BallType.Puzzle: return MarbleAtlas.ID.BLUEEGG;
			case BallRenderer.BallType.Hourglass: return MarbleAtlas.ID.GREENGRANITE;
			case BallRenderer.BallType.Coins: return MarbleAtlas.ID.BLUEEGG;
			case BallRenderer.BallType.Bomb: return MarbleAtlas.ID.BLUEEGG;
			case BallRenderer.BallType.Lightning: return MarbleAtlas.ID.GREENGRANITE;
			case BallRenderer.BallType.Fire: return MarbleAtlas.ID.BLUESTEEL;
			case BallRenderer.BallType.Pebble: return MarbleAtlas.ID.PEBBLE;
			case BallRenderer.BallType.BallDrop: return MarbleAtlas.ID.BLUESTEEL;
			
			
			case BallRenderer.BallType.None: return MarbleAtlas.ID.None;
		}
		return MarbleAtlas.ID.None;
	}

	// set up the marble mapper with the proper values for the current level
	public void SetupMarbleMapper(int level)
	{
		// summer garden
		if (level == 0) {
						ballMapper[0] = MarbleAtlas.ID.KOI;
						ballMapper[1] = MarbleAtlas.ID.GREENWAVE;
						ballMapper[2] = MarbleAtlas.ID.BAMBOOSTACK;
						ballMapper[3] = MarbleAtlas.ID.DRAGONRED;

						ballMapper[4] = MarbleAtlas.ID.SCGSIGNATURE;
						ballMapper[5] = MarbleAtlas.ID.PANDA;
						ballMapper[6] = MarbleAtlas.ID.WHITEEYES;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// wisteria
		if (level == 1) {
						ballMapper[0] = MarbleAtlas.ID.PANDA;
						ballMapper[1] = MarbleAtlas.ID.KOI;
						ballMapper[2] = MarbleAtlas.ID.VILLIAGE;
						ballMapper[3] = MarbleAtlas.ID.DRAGONGREEN;

						ballMapper[4] = MarbleAtlas.ID.WAVE;
						ballMapper[5] = MarbleAtlas.ID.CHERRYBLOSSOM2;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// persimmon
		if (level == 2) {
						ballMapper[0] = MarbleAtlas.ID.ORANGETREE2;
						ballMapper[1] = MarbleAtlas.ID.KOI;
						ballMapper[2] = MarbleAtlas.ID.PANDA;
						ballMapper[3] = MarbleAtlas.ID.BAMBOOSTACK;

						ballMapper[4] = MarbleAtlas.ID.WAVE;
						ballMapper[5] = MarbleAtlas.ID.LANTERNRED;
						ballMapper[6] = MarbleAtlas.ID.CHERRYBLOSSOM2;
						ballMapper[7] =  MarbleAtlas.ID.BUTTERFLY;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// pagoda
		if (level == 3) {
						ballMapper[0] = MarbleAtlas.ID.ORANGETREE2;
						ballMapper[1] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[2] = MarbleAtlas.ID.BUTTERFLY;
						ballMapper[3] = MarbleAtlas.ID.LANTERNRED;

						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.CRANE;
						ballMapper[6] = MarbleAtlas.ID.BAMBOOBRANCH;
						ballMapper[7] = MarbleAtlas.ID.REDWAVE;

						ballMapper[8] = MarbleAtlas.ID.WAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}

		// peace garden
		if (level == 4) {
						ballMapper[0] = MarbleAtlas.ID.FIRE;
						ballMapper[1] = MarbleAtlas.ID.DRAGONGREEN;
						ballMapper[2] = MarbleAtlas.ID.ORANGETREE2;
						ballMapper[3] = MarbleAtlas.ID.LANTERNRED;

						ballMapper[4] = MarbleAtlas.ID.PAGODAMARBLE;
						ballMapper[5] = MarbleAtlas.ID.BUTTERFLY;
						ballMapper[6] = MarbleAtlas.ID.SNOWFLAKE;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.SCGSIGNATURE;
		}
		// lantern lounge
		if (level == 5) {
						ballMapper[0] = MarbleAtlas.ID.FIRE;
						ballMapper[1] = MarbleAtlas.ID.PAGODAMARBLE;
						ballMapper[2] = MarbleAtlas.ID.PANDA;
						ballMapper[3] = MarbleAtlas.ID.DRAGONGREEN;

						ballMapper[4] = MarbleAtlas.ID.BUTTERFLY;
						ballMapper[5] = MarbleAtlas.ID.SNOWFLAKE;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// koi pond
		if (level == 6) {
						ballMapper[0] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[1] = MarbleAtlas.ID.VILLIAGE;
						ballMapper[2] = MarbleAtlas.ID.PAGODAMARBLE;
						ballMapper[3] = MarbleAtlas.ID.DRAGONRED;

						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.SNOWFLAKETWO;
						ballMapper[6] = MarbleAtlas.ID.YINYANG;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.SCGSIGNATURE;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// windchime world
		if (level == 7) {
						ballMapper[0] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[1] =  MarbleAtlas.ID.VILLIAGE;
						ballMapper[2] = MarbleAtlas.ID.PANDA;
						ballMapper[3] = MarbleAtlas.ID.CHERRYBLOSSOM2;

						ballMapper[4] = MarbleAtlas.ID.SNOWFLAKETWO;
						ballMapper[5] = MarbleAtlas.ID.CRANE;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// jasmine jungle
		if (level == 8) {
						ballMapper[0] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[1] =  MarbleAtlas.ID.CRANE;
						ballMapper[2] = MarbleAtlas.ID.PANDA;
						ballMapper[3] = MarbleAtlas.ID.CHERRYBLOSSOM2;

						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.VILLIAGE;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// tea garden
		if (level == 9) {
						ballMapper[0] = MarbleAtlas.ID.SUNSET;
						ballMapper[1] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[2] = MarbleAtlas.ID.CRANE;
						ballMapper[3] = MarbleAtlas.ID.CHERRYBLOSSOM2;

						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;

						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.DRAGONGREEN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CRANE;
						ballMapper[13] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// crumbling keep
		if (level == 10) {
						ballMapper[0] = MarbleAtlas.ID.SUNSET;
						ballMapper[1] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[2] = MarbleAtlas.ID.CRANE;
						ballMapper[3] = MarbleAtlas.ID.DRAGONGREEN;

						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.YINYANG;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;
						ballMapper[8] = MarbleAtlas.ID.REDWAVE;
						ballMapper[9] = MarbleAtlas.ID.BLUEEGG;
						ballMapper[10] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.CHERRYBLOSSOM2;
						ballMapper[13] = MarbleAtlas.ID.FIRE;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		// maple garden
		if (level == 11) {
						ballMapper[0] = MarbleAtlas.ID.CRANE;
						ballMapper[1] = MarbleAtlas.ID.KOI_YINYANG;
						ballMapper[2] = MarbleAtlas.ID.SUNSET;
						ballMapper[3] = MarbleAtlas.ID.DRAGONGREEN;


						ballMapper[4] = MarbleAtlas.ID.KOI2;
						ballMapper[5] = MarbleAtlas.ID.REDWAVE;
						ballMapper[6] = MarbleAtlas.ID.REDYELLOW;
						ballMapper[7] = MarbleAtlas.ID.BAMBOOBRANCH;
						ballMapper[8] = MarbleAtlas.ID.BANNERTHIN;
						ballMapper[9] = MarbleAtlas.ID.YINYANG;
						ballMapper[10] = MarbleAtlas.ID.CHERRYBLOSSOM2;
						ballMapper[11] = MarbleAtlas.ID.KOI;

						ballMapper[12] = MarbleAtlas.ID.GREENWAVE;
						ballMapper[13] = MarbleAtlas.ID.ORANGETREE;
						ballMapper[14] = MarbleAtlas.ID.LANTERNRED;
		}
		{
			// Checks the new mapping for a repeated image, which would make two ball types look
			// alike. The check only logs and changes nothing. The 100-entry table assumes every
			// MarbleAtlas.ID value is below 100; a larger value would throw.
			bool[] found = new bool[100];
			for (int i = 0; i < 15; ++i) {
				int id = (int)ballMapper[i];
				if (found[id]) {
					Debug.LogError("Ball mapper contains duplicate " + ballMapper[i] + " on level " + level);
				}

				found[id] = true;
			}
		}
	}
	
	#endregion

	/// <summary>
	/// Passing BallType.None, or any value of 23 or more, throws because it is outside the tracker
	/// array.
	/// </summary>
	public BallTracker GetBallTracker( BallType t)
	{
		return ballTracker[(int)t];
	}

	private void OnLevelWasLoaded(int level)
	{
	}
	
	/// <summary>
	/// Uses the marble size range from GameDB, which AllocateBall reads for each radius.
	/// </summary>
	private void Start()
	{
	  	Application.targetFrameRate = 300;

		minMarbleSize = GameDB.Instance.MinMarbleSize;
		maxMarbleSize = GameDB.Instance.MaxMarbleSize;

		// In the editor only, pooled balls get a parent object, which the heap receives below.
		if (Application.isEditor)
		{
			if(editorBallParent == false)
			{
				editorBallParent = new GameObject();
				if(editorBallParent)
					editorBallParent.name = "Ball Parent Object";
			}
		}
		
		heap = new BallHeap();
		heap.ballObject = ballObject;
		heap.editorBallParent = editorBallParent;
		// The heap is created here, not in Awake, so calls that use it before Start get a null
		// reference.
		heap.InitializeHeap( c_MaxBalls); 
		
		OnLevelWasLoaded(0);
	}
	
	/// <summary>
	/// Parks a ball out of play without destroying it. The ball goes to the next-ball layer,
	/// gravity and velocity are cleared and the object is deactivated. Example: BallIndex 3 is
	/// parked at (15, 75, 100).
	/// </summary>
	private void HideBall(BallDescriptor ball)
	{
        ball.gameObject.layer = DropController.c_NextBallLayer;
		ball.gameObject.rigidbody.useGravity = false;
		ball.gameObject.rigidbody.velocity = Vector3.zero;
		ball.gameObject.transform.position = new Vector3(ball.BallIndex * 5.0f, 75.0f, 100.0f); //move balls farther apart so they don't bounce into each other when hidden
		if(ball.IsActive)
		{
			ball.gameObject.name = "Hidden (active) Ball " + ball.BallIndex;
		}
		else
		{
			ball.gameObject.name = "Hidden Ball " + ball.BallIndex;
		}
		ball.gameObject.active = false;
     }

	/// <summary>
	/// Undoes HideBall. The position is set before activation, so the rigidbody wakes at its spawn
	/// point.
	/// </summary>
	private void ShowBall(BallDescriptor ball, Vector3 vPos)
	{
		ball.gameObject.rigidbody.useGravity = true;
		ball.gameObject.transform.position = vPos;
		ball.gameObject.active = true;
        ball.gameObject.layer = c_DefaultLayer;
	}
	
	public bool IsBallTypeValid(BallType ballType)
	{
		// The valid range is set at run time by GameState.GetNumBallTypes. For example, a limit of
		// 6 accepts Ball1 to Ball6 and rejects every special type.
		return (ballType >= 0) && ((int)ballType < GameState.Instance.GetNumBallTypes());
	}	
	
	/// <summary>
	/// The index is a slot in the heap's used list, not a BallIndex.
	/// </summary>
	public BallType GetBallType( int index )
	{
		return heap.UsedBallList[index].BallType;
	}

	public BallDescriptor GetBallByIndex( int index )
	{
		return heap.UsedBallList[ index];
	}

	/// <summary>
	/// These eight types are the special balls. AllocateBall always sets them to BallState.Active,
	/// whatever state the caller asks for.
	/// </summary>
	public bool IsActiveBall( BallRenderer.BallType ballType )
	{
		return ( ( ballType == BallRenderer.BallType.Puzzle) ||
				 (ballType == BallRenderer.BallType.Bomb) ||
				 (ballType == BallRenderer.BallType.Hourglass) ||
				 (ballType == BallRenderer.BallType.Lightning) ||				
				 (ballType == BallRenderer.BallType.BallDrop) ||				
				 (ballType == BallRenderer.BallType.Fire) ||
				 (ballType == BallRenderer.BallType.Coins) ||
				 (ballType == BallRenderer.BallType.Pebble));
	}
	
	public bool IsSpecialNonPuzzle(BallRenderer.BallType ballType)
	{
		return (ballType != BallRenderer.BallType.Puzzle) && (IsActiveBall(ballType));
	}
	
	/// <summary>
	/// Returns null when no ball prefab is set or the heap has no free entry. Otherwise it returns
	/// a visible, tracked and counted ball.
	/// </summary>
	public BallDescriptor AllocateBall(BallType ballType, Vector3 vPos, BallState state)
	{
		if (!ballObject)
			return null;
		
		if (IsActiveBall(ballType))
		{
			state = BallState.Active; 
		}
		
		BallDescriptor ball = heap.Alloc();
		if (ball == null)
		{
			Debug.LogError("Failed to create a new ball");
			return null;
		}
		
		ball.State = state;
		ball.BallType = ballType;
		// The image is fixed at allocation, so a later SetupMarbleMapper call does not change
		// balls already in play.
		ball.AtlasID = GetMarbleMap(ballType);
		
		ball.Rotation = 0.0f;
		ball.Alpha = 1.0f;
		ball.Direction = Vector3.zero;

        ball.gameObject.layer = c_DefaultLayer;
		
		ball.gameObject.transform.position = vPos;
		
		if (Application.isEditor)
			ball.gameObject.name = "Ball " + ballType + " ( " + ball.BallIndex + " )";
		// Registers the ball under its type so that matches can find it. FreeBallFade and FreeBall
		// release it again.
		ballTracker[(int)ballType].TrackBall( ball);
		EffectRenderer.Instance.BeginTrackSpecialMarbles( ball);


		// A random radius within GameDB's range, which also sets the rigidbody mass below, so
		// larger marbles are heavier. Pebbles always get radius 1.
		ball.Radius = UnityEngine.Random.Range(minMarbleSize, maxMarbleSize);
		
		if ( ball.BallType == BallType.Pebble )
		{
			ball.Radius = 1.0f;
		}
		
		ball.rigidbody.mass = ball.Radius;

	
		// ShowBall switches gravity on and activates the object, so it must follow all field
		// setup.
		ShowBall(ball, vPos);

		ballCounter[(int)ballType]++;

		
		return ball;
	}
	
	/// <summary>
	/// First half of removing a matched ball. It leaves the tracker and becomes a hidden Particle
	/// moving along dir, but stays in the heap and in ballCounter. The particle render pass calls
	/// FreeBall when the fade ends, and that call completes the release.
	/// </summary>
	public void FreeBallFade( BallDescriptor ball, Vector3 dir)
	{
		if (ball == null)
			return;

		ballTracker[(int)ball.BallType].ReleaseTrack( ball);

		ball.State = BallState.Particle;
		ball.Direction = dir;
        ball.gameObject.layer = DropController.c_NextBallLayer;

		HideBall(ball);	
	}
		
	/// <summary>
	/// Second half of removal, or a direct removal. Because of the Free-state guard, a second call
	/// on the same ball does nothing, so ballCounter is never lowered twice for one ball.
	/// </summary>
	public void FreeBall( BallDescriptor ball)
	{
		if (ball.State == BallState.Free)
			return;

		EffectRenderer.Instance.StopTrackingMarble( ball);                   

        ball.gameObject.layer = DropController.c_NextBallLayer;
		
		ball.State = BallState.Free;
		ball.Rotation = 0.0f;
	
		ballTracker[(int)ball.BallType].ReleaseTrack( ball);
		
		ballCounter[(int)ball.BallType]--;
		
		HideBall(ball);

		// Returning the ball to the heap comes last, after it has been hidden and uncounted, so
		// the heap never hands out a ball that is still visible.
		heap.Free( ball);
	}
	
	

	/// <summary>
	/// Starts the sweep. AnimateMarbleHighlight then runs it frame by frame until the timer
	/// finishes.
	/// </summary>
	public void AddMarbleHighlight() {
		highlightEffect.StartTimer();
		GameAudio.PlaySoundEffect( GameAudio.SoundEffect.Wind, 0.5f, AudioManager.AudioPriority.High );
	}
	
	/// <summary>
	/// Emits a bubble only for balls whose x lies between the last and the current sweep position.
	/// Each ball is hit about once as the sweep passes. Example: with last 2.0 and current 3.5, a
	/// ball at x 3.0 gets one.
	/// </summary>
	private void RenderAnimatedMarbleHighlightCallback(BallDescriptor ball)
	{
		if ( ball.Position.x < lastHighlightValue || ball.Position.x > highlightEffect.Position) {
			return;
		}

		EffectRenderer.Instance.AddParticle( ball.Position, Vector3.zero, ball.MeshScale, EffectRenderer.ParticleType.Bubble);
	}
	
	/// <summary>
	/// Stops the effect and resets the sweep to 0 when the timer is idle, finished or the game is
	/// over. Otherwise it tests every used ball and then stores the new sweep position.
	/// </summary>
	void AnimateMarbleHighlight() {		
		if ( !highlightEffect.IsTimerRunning || highlightEffect.IsDone || DropController.Instance.IsGameOver() ) {
			highlightEffect.StopTimer();
			lastHighlightValue = 0.0f;
			return;
		}

		heap.EnumerateUsedBalls( RenderAnimatedMarbleHighlightCallback );

		lastHighlightValue = highlightEffect.Position;
	}
		
	/// <summary>
	/// Ball.Position is local to this renderer's transform, and the pulse targets are in world
	/// space.
	/// </summary>
	public Vector3 BallWorldPosition( BallDescriptor ball)
	{
		return transform.TransformPoint(ball.Position);		
	}

	/// <summary>
	/// Applies the rewards and effects of one matched group. Groups under 3 are ignored. Each ball
	/// past the third adds one power-wheel step and one charger count. Example: a group of 5 gives
	/// power 2. The first entry's type decides the powerup bookkeeping and the BallDrop refill.
	/// </summary>
	private void ProcessCollisionList( BallTracker tracker)
	{
		if ( tracker.NumCollisions < 3)
			return;
		
		bool powerCollision = false;
		if (tracker.NumCollisions >= 4) {
			int power = tracker.NumCollisions - 3;
			Charger.Instance.Count+=power;
			
			while (power > 0) {
				LevelState.Instance.IncrPowerWheel();
				power--;
				powerCollision = true;
			}
		}
		
		EffectRenderer.ChingEffect effectChingType = EffectRenderer.ChingEffect.None;
		int effectChingBonus = 0;
		Vector3 effectChingLocation = Vector3.zero;
		
		if ( tracker.CollisionList[0].BallType == BallType.Bomb) {
			GameState.PowerupBombs++;
			GameDB.Instance.NumBombPieces--;
			PeachTree.Instance.Count++;
			
			GameAudio.PlaySoundEffect(GameAudio.SoundEffect.MatchBomb, 1, AudioManager.AudioPriority.Normal);
		}
		
		if ( tracker.CollisionList[0].BallType == BallType.Fire) {
			GameState.PowerupFire++;
			GameDB.Instance.NumFirePieces--;
			PeachTree.Instance.Count++;
			
			GameAudio.PlaySoundEffect( GameAudio.SoundEffect.MatchFire, 1, AudioManager.AudioPriority.Normal );
		}
		
		if ( tracker.CollisionList[0].BallType == BallType.Hourglass) {
			GameState.PowerupHourglass++;
			GameDB.Instance.NumHourglassPieces--;		
			PeachTree.Instance.Count++;
			
			GameAudio.PlaySoundEffect( GameAudio.SoundEffect.MatchHourglass, 1, AudioManager.AudioPriority.Normal );
		}
		
		if ( tracker.CollisionList[0].BallType == BallType.Lightning) {
			GameState.PowerupLightning++;
			GameDB.Instance.NumLightningPieces--;	
			PeachTree.Instance.Count++;
			GameAudio.PlaySoundEffect( GameAudio.SoundEffect.MatchLightning, 1, AudioManager.AudioPriority.Normal );
		}
		if ( tracker.CollisionList[0].BallType == BallType.BallDrop) {
			
			// Every emitter starts a new drop of half its ball count, rounded down by integer
			// division. For example, 7 balls give 3.
			BallEmitter[] emitters = (BallEmitter[])FindObjectsOfType( typeof( BallEmitter));
			foreach( BallEmitter emitter in emitters)
			{
				emitter.BeginNewDrop( emitter.GetNumBalls/2);
			}
			
		}
		// One counter caps the pulses that fly to the tray at 3, shared by puzzle and powerup
		// balls. When the third puzzle pulse is sent, the current puzzle piece is finished.
		int numPuzzleParticlesToSpawn = 0;
		int numFreed = 0;
		
		for(int ii = 0; ii < tracker.NumCollisions; ii++ )
		{
			BallDescriptor ball = tracker.CollisionList[ii];
			
			if ( ball.BallType == BallType.Puzzle) {
				// only toss 3 puzzle pieces to the tray!
				if (numPuzzleParticlesToSpawn >= 3)
					continue;
				numPuzzleParticlesToSpawn++;
				
				Utils.Assert( true, "The puzzle was unexpectedly null");
				Utils.Assert( ball.gameObject != null, "The game object was unexpectedly null");
				Utils.Assert( PuzzleMgr.Instance != null, "The puzzle manager was unexpectedly null");
				
				EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.Puzzle, BallWorldPosition(ball), PuzzleMgr.Instance.CurrentPieceLocation);
				GameAudio.PlaySoundEffect( GameAudio.SoundEffect.MatchPuzzle, 1, AudioManager.AudioPriority.High );

				if ( numPuzzleParticlesToSpawn == 3 ) {
					PuzzleMgr.Instance.FinishPiece();
				}
			} else if ( ball.BallType == BallType.Bomb) {
				// only toss 3 powerups to the tray!
				if (numPuzzleParticlesToSpawn >= 3)
					continue;
				numPuzzleParticlesToSpawn++;
				
				// custom particle effect!
				EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.PowerUp, BallWorldPosition(ball), PowerArea.Instance.BombPosition);
				GameAudio.PlaySoundEffect( GameAudio.SoundEffect.AddInventory, 1, AudioManager.AudioPriority.High );
			}  else if ( ball.BallType == BallType.Hourglass) {
				// only toss 3 powerups to the tray!
				if (numPuzzleParticlesToSpawn >= 3)
					continue;
				numPuzzleParticlesToSpawn++;
				
				// custom particle effect!
				EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.PowerUp, BallWorldPosition(ball), PowerArea.Instance.HourglassPosition);
				GameAudio.PlaySoundEffect( GameAudio.SoundEffect.AddInventory, 1, AudioManager.AudioPriority.High );
			}  else if ( ball.BallType == BallType.Fire) {
				// only toss 3 powerups to the tray!
				if (numPuzzleParticlesToSpawn >= 3)
					continue;
				numPuzzleParticlesToSpawn++;
				
				// custom particle effect!
				EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.PowerUp, BallWorldPosition(ball), PowerArea.Instance.FirePosition);
				GameAudio.PlaySoundEffect( GameAudio.SoundEffect.AddInventory, 1, AudioManager.AudioPriority.High );
			}  else if ( ball.BallType == BallType.Lightning) {
				// only toss 3 powerups to the tray!
				if (numPuzzleParticlesToSpawn >= 3)
					continue;
				numPuzzleParticlesToSpawn++;
				
				// custom particle effect!
				EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.PowerUp, BallWorldPosition(ball), PowerArea.Instance.LightningPosition);
				GameAudio.PlaySoundEffect( GameAudio.SoundEffect.AddInventory, 1, AudioManager.AudioPriority.High );
			} else {
				if (powerCollision) {
					// standard powerup gem is flying!
					EffectRenderer.Instance.AddPulseEffect( EffectRenderer.PulseEffect.PowerWheelFill, BallWorldPosition(ball), PowerArea.Instance.PowerWheelPosition);
				}				
			}			

			// Only balls already in the Active state are exploded and faded out. The state changes
			// below come after this check, so a frozen or locked ball is freed on a later match,
			// not on this one.
			if ( ball.State == BallRenderer.BallState.Active) {
				EffectRenderer.Instance.BeginExplosion( ball.Position, 20, EffectRenderer.ParticleType.Explode3);		
				
				// Faded balls drift downward by default. They fly toward the power wheel when the
				// group was 4 or more. A powerup ball instead flies toward its own tray slot,
				// which overrides the wheel.
				Vector3 end = Vector3.down * 10;
				if (powerCollision)
					end = PowerArea.Instance.PowerWheelPosition - BallWorldPosition(ball);
				
				if (ball.IsPowerUp) {
					if (ball.BallType == BallType.Bomb)
						end = PowerArea.Instance.BombPosition - BallWorldPosition(ball);
					if (ball.BallType == BallType.Fire)
						end = PowerArea.Instance.FirePosition - BallWorldPosition(ball);					
					if (ball.BallType == BallType.Hourglass)
						end = PowerArea.Instance.HourglassPosition - BallWorldPosition(ball);
					if (ball.BallType == BallType.Lightning)
						end = PowerArea.Instance.LightningPosition - BallWorldPosition(ball);
				}
				
				
				// Positions are summed here and averaged after the loop, giving the ching a spot
				// at the centre of the freed balls.
				effectChingLocation += ball.transform.position;
				numFreed++;
				FreeBallFade( ball, end);
				
				if ( effectChingType == EffectRenderer.ChingEffect.None)
					effectChingType = EffectRenderer.ChingEffect.Normal;
			}

			// A match frees frozen and single-locked balls back to Active. A Locked2 ball loses
			// only one lock level, so it needs a second match.
			if ( ball.IsFrozen || ball.State == BallState.Locked) {
				if ( effectChingType == EffectRenderer.ChingEffect.Normal)
					effectChingType = EffectRenderer.ChingEffect.Unfreeze;
				if ( ball.IsLocked)
					effectChingType = EffectRenderer.ChingEffect.Unlock;
				ball.State = BallState.Active;
			}
			if (ball.State == BallState.Locked2) {
				ball.State = BallState.Locked;
				effectChingType = EffectRenderer.ChingEffect.Unlock;
			}
		}
		
		if ( effectChingType != EffectRenderer.ChingEffect.None) {
			// Mathf.Max keeps the divisor at least 1 when a group only unlocked balls and freed
			// none. The bonus is 10 per ball, so a group of 4 scores 40.
			effectChingLocation /= Mathf.Max(numFreed, 1);
			effectChingLocation.z = -15f;
			effectChingBonus = 10 * tracker.NumCollisions;
			EffectRenderer.Instance.CreateScoreChing( effectChingType, effectChingLocation, effectChingBonus);			
			
			LevelState.Instance.ScoreMultiplier++;
		}				
	}
	
	public void SetNextBallIndex(int index)
	{
		nextBallIndex = index;
	}
	
	//functions that add sprites to the ball renderer
	public void AddBall(BallDescriptor ball, Vector3 pos, float rotation, float alpha)
	{
        if (ball.gameObject.layer == DropController.c_NextBallLayer)
        {
            forwardMarbleLayerRenderer.DrawSpriteRotated(ball.AtlasID, pos, ball.MeshScale, rotation);
        }
        else
        {
            DrawSpriteRotated(ball.AtlasID, pos, ball.MeshScale, rotation);
        }
		pos.z -= 0.1f; // make the highlight a bit closer to the camera!

	}
	
	/// <summary>
	/// Called twice per ball each frame. The pass with particles false draws live balls and skips
	/// particles. The pass with particles true draws only particles and advances their fade. A
	/// particle loses 1 alpha per second, so a fade from 1.0 ends after about 0.9 seconds, and it
	/// shrinks in step with alpha.
	/// </summary>
	private void AddBall(BallDescriptor ball, bool particles)
	{
		float size = ball.MeshScale; // marble scale

		if (ball.State == BallState.Particle) {
			if (!particles)
				return;

			ball.Alpha -= Time.deltaTime * 1f;
			ball.Position += ball.Direction * Time.deltaTime;
			ball.Rotation += Mathf.PI *  Time.deltaTime * 0.5f;

			size = ball.MeshScale * ball.Alpha;

			// At the end of the fade the ball is sent far up and freed, but this frame still draws
			// it at the new position with alpha 0.
			if (ball.Alpha <= 0.10f) {
				ball.Position = Vector3.up * 1000f; //very top of the picture area
				ball.Alpha = 0f;
				FreeBall(ball);
			}
		} else if ( particles) {
			return;
		}
		
		    Vector3 pos = ball.Position;
        if (ball.gameObject.layer == DropController.c_NextBallLayer)
        {
            forwardMarbleLayerRenderer.DrawSpriteRotated(ball.AtlasID, pos, size, ball.Rotation);
        }
        else
        {
            DrawSpriteRotated(ball.AtlasID, pos, size, ball.Rotation);
        }
        // The overlays below are drawn slightly nearer the camera than the marble, so they sit on
        // top of it.
        pos.z -= 0.1f;
		
		// Frozen and locked overlays replace the shine highlight and are always drawn on this
		// renderer. Pebbles get no highlight.
		switch (ball.State) {
		case BallState.Frozen:
			DrawSpriteRotated(MarbleAtlas.ID.ICE, pos, size, Mathf.PI);
			break;
			
		case BallState.Locked:
			DrawSpriteRotated(MarbleAtlas.ID.LOCK, pos, size, Mathf.PI);
			break;
			
		case BallState.Locked2:
			DrawSpriteRotated(MarbleAtlas.ID.LOCK2, pos, size, Mathf.PI);
			break;
			
		default:
			if (ball.BallType != BallRenderer.BallType.Pebble) {
                if (ball.gameObject.layer == DropController.c_NextBallLayer)
				{
					forwardMarbleLayerRenderer.DrawSpriteRotated(marbleHighlightImage, pos, size, Mathf.PI);
				}
                else
				{
					DrawSpriteRotated(marbleHighlightImage, pos, size, Mathf.PI);
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Picks the next type to spawn and avoids repeating the previous pick. First it tries up to 32
	/// random types among indices 0 to 15 that still have balls on the board.
	/// </summary>
	public BallType GetBallToDrop()
	{
		for (int ii = 0; ii < 32; ii++) {
			int ballIndex = UnityEngine.Random.Range(0, c_MaxBallTypes);
			if (ballCounter[ballIndex] == 0)
				continue;
			if (ballIndex == lastDroppedBall)
				continue;
			
			lastDroppedBall = ballIndex;
			return (BallType)ballIndex;
		}
		
		// Fallback: order the 16 types by live count, most common first, using a swap sort.
		for(int ii=0; ii < c_MaxBallTypes; ii++)
			ballSorter[ii] = ii;
		
		for(int i=0; i<c_MaxBallTypes - 1; i++)
		{
			for(int j=i+1; j<c_MaxBallTypes; j++)
			{
				if(ballCounter[ballSorter[i]] < ballCounter[ballSorter[j]])
				{
					int temp = ballSorter[i];
					ballSorter[i] = ballSorter[j];
					ballSorter[j] = temp;
				}
			}	
		}
		
		// Ends as the last sorted position whose count is still above zero.
		int highestIndex = 0;
		for(int ii=0; ii < c_MaxBallTypes; ii++)
			if(ballCounter[ballSorter[ii]] > 0)
		{
			highestIndex = ii;
		}
		
		// Limits the random pick to the most common part of the sorted list. Example: highestIndex
		// 10 gives range 8, so one of the 8 most common types. highestIndex 4 gives 3, which is
		// under 4, so the range becomes 4.
		int range = (int)(highestIndex * 0.8f);
		if (range < 4)
			range = highestIndex;
		
		for ( int ii = 0; ii < 20; ii++) {
			int ballIndex = UnityEngine.Random.Range(0, range);
			int sortedBallIndex = ballSorter[ballIndex];
			if (sortedBallIndex == lastDroppedBall)
				continue;
			
			lastDroppedBall = sortedBallIndex;
			return (BallType)sortedBallIndex;
		}
		
		// Last resort: the first type with any balls. lastDroppedBall is reset to -1, so the next
		// call may pick any type again.
		for(int ii=0; ii < c_MaxBallTypes; ii++)
		{
			if(ballCounter[ii] > 0)
			{
				lastDroppedBall = c_NoBallChosen;
				return (BallType)ii;
			}
		}
		
		// Reached only when types 0 to 15 all have a count of zero. The caller still gets Ball1.
		Debug.LogError("Error: Out of balls.");
		return BallType.Ball1;
	}
	
	/// <summary>
	/// Returns the tracker's own array, so its length and contents are whatever the tracker keeps,
	/// not a fresh copy made here.
	/// </summary>
	public BallDescriptor[] GetAllBallsOfType(BallType ballType)
	{
		return ballTracker[(int)ballType].ActiveList;
	}

	public BallDescriptor[] GetAllUsedBalls()
	{
		return heap.UsedBallList;
	}

	public int GetNumBallsOfType(BallType ballType)
	{
		return ballCounter[(int)ballType];
	}
	
	/// <summary>
	/// Counts only bomb, fire, lightning and hourglass balls. Puzzle, coin, drop and pebble balls
	/// are not included.
	/// </summary>
	public int GetNumPowerups()
	{
		return ballCounter[(int)BallType.Bomb] +
			ballCounter[(int)BallType.Fire] +
			ballCounter[(int)BallType.Lightning] +
			ballCounter[(int)BallType.Hourglass];
	}
	
	/// <summary>
	/// When several powerup types are present, the fixed priority is bomb, then fire, then
	/// lightning, then hourglass. Returns None when there are none.
	/// </summary>
	public BallType GetPowerupType()
	{
		if (ballCounter[(int)BallType.Bomb] > 0)
			return BallType.Bomb;
		if (ballCounter[(int)BallType.Fire] > 0)
			return BallType.Fire;
		if (ballCounter[(int)BallType.Lightning] > 0)
			return BallType.Lightning;
		if (ballCounter[(int)BallType.Hourglass] > 0)
			return BallType.Hourglass;
		return BallType.None;
	}
	
	public int GetNumStandardBalls()
	{
		int numBalls = 0;
		// Sums indices 0 to 13, which are Ball1 to Ball14.
		for(int ii=0; ii < 14; ii++)
			numBalls += ballCounter[ii];
		return numBalls;
	}
	
	public int GetNumActiveBalls()
	{
		return heap.GetNumUsedBalls();
	}

	public void EnumActiveBalls( BallHeap.EnumBalls c)
	{
		heap.EnumerateUsedBalls( c );
	}

    public void SetLaserPointer(bool state, int ballIndex)
    {
        laserPointer = state;
        laserIndex = ballIndex;
    }

    void BuildLaser()
    {
        if (!laserPointer || !GameState.Instance.UseLaserPointer) {
            return;
		}

        // this might not work perfectly due to our world/local transformations - let's try it out
        Vector3 start = balls[laserIndex].Position;
        Vector3 localStart = start;
        Vector3 worldStart = new Vector3(localStart.x, localStart.y, localStart.z);
        
        RaycastHit hit;
        // A layer mask of 1 limits the ray to colliders on layer 0, the layer that ShowBall gives
        // to visible balls.
        if (!Physics.Raycast(worldStart, Vector3.down, out hit, Mathf.Infinity, 1)) {
            Debug.LogError("Laser cast from " + start + " didn't hit anything. How is that possible? ");
            return;
        }
        
        float lscale = laserSize;
        if (lscale < 0.25f)
            lscale = 0.25f;
    }
	
	private void RenderMarbleCallback( BallDescriptor ball)
	{
		AddBall(ball, false);
	}
	
	private void RenderMarbleParticleCallback( BallDescriptor ball)
	{
		AddBall(ball, true);
	}
	
	/// <summary>
	/// Writes one sub-database per ball, keyed by its GameObject name. Only X, Y and the type are
	/// stored. Nothing is written unless saveGameDB has been set.
	/// </summary>
	private void SaveMarbles( BallDescriptor ball)
	{
		if (saveGameDB == null)
			return;
		
		Database marble = saveGameDB.CreateSubDB( ball.gameObject.name);
		Vector3 position = ball.gameObject.transform.position;
		marble.SetFloatValue( "X", position.x);
		marble.SetFloatValue( "Y", position.y);
		marble.SetIntValue( "ballType", (int)ball.BallType);		
	}
	
	private void Update()
	{
		// Chooses the highlight image from the larger screen side: 1200 or more uses 128, under
		// 1024 uses 64, and anything between uses 96. For example, 1136 uses 96.
		int largestScreenDim = Mathf.Max(Screen.width, Screen.height);
		
		if (largestScreenDim >= 1200)
			marbleHighlightImage = MarbleAtlas.ID.MARBLEHIGHLIGHT128;
		else if (largestScreenDim < 1024)
			marbleHighlightImage = MarbleAtlas.ID.MARBLEHIGHLIGHT64;
		else
			marbleHighlightImage = MarbleAtlas.ID.MARBLEHIGHLIGHT96;
		
		// don't evaluate the marble collisions if the game is over
		if (DropController.Instance.IsGameOver() == false) {
			for (int i = 0; i < ballTracker.Length; ++i) {
				// Searches only the trackers whose collisions changed. The dirty flag is cleared
				// even when the group is too small, so a tracker is searched again only after it
				// is marked dirty again.
				if (ballTracker[i].IsCollisionsDirty) {
					int numCollisions = ballTracker[i].DoSearch();
					ballTracker[i].IsCollisionsDirty = false;
					
					if ( numCollisions < 3)	{
						// we found a collision not big enough for a match
						continue;
					}
					
					ProcessCollisionList( ballTracker[i]);
					
					LevelState.Instance.IncrMatchCounter();
					
					// Groups of 5 or more all play the Match5 sound and raise the Match5 count.
					if (numCollisions == 3) {
						GameAudio.PlaySoundEffect(GameAudio.SoundEffect.Match3, 1, AudioManager.AudioPriority.Normal);
					} else if (numCollisions == 4) {
						GameAudio.PlaySoundEffect(GameAudio.SoundEffect.Match4, 1, AudioManager.AudioPriority.High);
						Match4.Instance.Count++;
					} else {
						GameAudio.PlaySoundEffect(GameAudio.SoundEffect.Match5, 1, AudioManager.AudioPriority.High);
						Match5.Instance.Count++;
					}
				}
			}
		}

		AnimateMarbleHighlight();		

		int activeBallCount = GetNumActiveBalls();
		// Resizes the sprite capacity when there are more live balls than the last count, or when
		// the two differ by more than 20. The new count is the live total plus 5, doubled.
		// Example: 30 balls give a counter of 35 and Setup(70). A later drop to 10 balls gives a
		// counter of 15 and Setup(30).
		if (Mathf.Abs( activeBallCount - spriteCounter) > 20 || activeBallCount > spriteCounter) {
			spriteCounter = activeBallCount + 5;
			Debug.Log( "Changing sprite counter to: " + spriteCounter);			
			Setup( (int)(spriteCounter * 2.0f), false, false);
		}

		// Both renderers are cleared every frame, because all sprites are drawn again below.
		ClearSprites();
        forwardMarbleLayerRenderer.ClearSprites();
		
		bool isFreestyle = (GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Freestyle) || (GameState.Instance.GetPlayMode() == GameState.GamePlayMode.Timed);
		
		// In freestyle and timed modes, when numActiveBalls is under 20, each emitter drops half
		// its balls. This happens at most once a second of level time.
		if (numActiveBalls < 20 && numActiveBalls >= 0 &&
			(Time.timeSinceLevelLoad - lastBallDrop) > 1.0f && isFreestyle) {
			BallEmitter[] emitters = (BallEmitter[])UnityEngine.Object.FindSceneObjectsOfType(typeof(BallEmitter));
			foreach (BallEmitter emitter in emitters) {
				emitter.DropSomeBalls( emitter.GetNumBalls/2);
			}
			
			lastBallDrop = Time.timeSinceLevelLoad;
		}
		
		// We are maintaining a heap of balls to limit the scope of our effort.
		heap.EnumerateUsedBalls( RenderMarbleCallback );
		// The particle pass runs after the main pass and can free balls while the heap is being
		// enumerated.
		heap.EnumerateUsedBalls( RenderMarbleParticleCallback );


		// The marble material's texture is changed only when the theme's texture differs from the
		// cached one, not every frame.
		if ( currentMarbleTexture != GameState.Instance.GetThemeMarbleTexture(GameState.Instance.GetMarbleTheme())) {
			currentMarbleTexture = GameState.Instance.GetThemeMarbleTexture(GameState.Instance.GetMarbleTheme());
			renderer.material.mainTexture = currentMarbleTexture;
		}
	}
}
