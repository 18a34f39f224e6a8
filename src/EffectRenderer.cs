using UnityEngine;
using System.Collections.Generic;

//---------------------------------------------------------------------------------
// EffectRenderer
//
// The level's effects: particles drawn as its own sprites, score chings (which
// add a match's points to the score), pulses sent along a trail from one point
// to another (a PuzzlePieceTracer prefab for each PulseEffect), the effect where
// puzzle pieces are built, and a SpecialMarbleTracker on each special marble.
//
//---------------------------------------------------------------------------------

public class EffectRenderer : SpriteRender
{
	public enum ParticleType
	{
		Bubble,
		Explode3,
		GoldStar
	}
	
	public enum PulseEffect
	{
		PowerUp,
		PowerWheelFill,
		PowerWheelZap,
		Puzzle
	}
	
	public enum ChingEffect
	{
		None,
		Normal,
		Unfreeze,
		Unlock
	}
	
	public Transform buildEffectLocation;
	public GameObject scoreChingPrefab;
	public GameObject puzzlePieceEffectPrefab;
	public GameObject specialMarbleTrackerPrefab;
	public GameObject[] pulsePrefabs = new GameObject[0];	// by PulseEffect
	public Rect[] particleUV = new Rect[0];					// by ParticleType; fullUV where missing
	public float particleLife = 1.0f;
	public float explosionSpeed = 10.0f;
	public int maxParticles = 200;
	
	class Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float scale;
		public ParticleType type;
		public float age;
	}
	
	class Pulse
	{
		public PuzzlePieceTracer tracer;
		public Vector3 from;
		public Vector3 to;
		public bool seen;
		public bool begun;
	}
	
	static EffectRenderer s_Instance;
	List<Particle> particles = new List<Particle>();
	List<Pulse> pulses = new List<Pulse>();
	List<SpecialMarbleTracker> trackers = new List<SpecialMarbleTracker>();
	
	public static EffectRenderer Instance
	{
		get
		{
			if (!s_Instance)
				s_Instance = FindObjectOfType(typeof(EffectRenderer)) as EffectRenderer;
			return s_Instance;
		}
	}
	
	void Awake()
	{
		s_Instance = this;
		Setup(maxParticles, false, false);
	}
	
	public GameObject EffectOwner
	{
		get { return gameObject; }
	}
	
	public Vector3 BuildEffectLocation
	{
		get { return buildEffectLocation ? buildEffectLocation.position : transform.position; }
	}
	
	//----------------------------------------------------------------------------
	// Particles
	//----------------------------------------------------------------------------
	
	public void AddParticle(Vector3 pos, Vector3 vel, float scale, ParticleType type)
	{
		if (particles.Count >= maxParticles)
			return;
		Particle p = new Particle();
		p.position = pos;
		p.velocity = vel;
		p.scale = scale;
		p.type = type;
		particles.Add(p);
	}
	
	// count particles thrown out from pos in the screen plane.
	public void BeginExplosion(Vector3 pos, int count, ParticleType type)
	{
		for (int i = 0; i < count; ++i)
		{
			Vector3 vel = Random.insideUnitSphere * explosionSpeed;
			vel.z = 0.0f;
			AddParticle(pos, vel, 1.0f, type);
		}
	}
	
	//----------------------------------------------------------------------------
	// Score
	//----------------------------------------------------------------------------
	
	// Adds bonus times the score multiplier to the level's score and shows it at pos.
	public void CreateScoreChing(ChingEffect effect, Vector3 pos, int bonus)
	{
		int multiplier = LevelState.Instance.ScoreMultiplier;
		LevelState.Instance.Score += bonus * multiplier;
		if (!scoreChingPrefab)
			return;
		GameObject ching = Instantiate(scoreChingPrefab, pos, Quaternion.identity) as GameObject;
		ScoreChing score = ching.GetComponent(typeof(ScoreChing)) as ScoreChing;
		if (score)
			score.SetScore(bonus, multiplier, false);
	}
	
	//----------------------------------------------------------------------------
	// Pulses and the puzzle piece effect
	//----------------------------------------------------------------------------
	
	public void AddPulseEffect(PulseEffect effect, Vector3 from, Vector3 to)
	{
		if ((int)effect >= pulsePrefabs.Length || !pulsePrefabs[(int)effect])
			return;
		GameObject obj = Utils.InstantiateAsChild(pulsePrefabs[(int)effect], Vector3.zero, EffectOwner);
		Pulse pulse = new Pulse();
		pulse.tracer = obj.GetComponent(typeof(PuzzlePieceTracer)) as PuzzlePieceTracer;
		pulse.from = from;
		pulse.to = to;
		if (pulse.tracer)
			pulses.Add(pulse);
	}
	
	public void CreatePuzzlePieceEffect()
	{
		BeginExplosion(BuildEffectLocation, 20, ParticleType.GoldStar);
		if (puzzlePieceEffectPrefab)
			Instantiate(puzzlePieceEffectPrefab, BuildEffectLocation, Quaternion.identity);
	}
	
	//----------------------------------------------------------------------------
	// Special marbles
	//----------------------------------------------------------------------------
	
	static bool IsSpecial(BallRenderer.BallType type)
	{
		return type >= BallRenderer.BallType.Puzzle && type != BallRenderer.BallType.Pebble && type != BallRenderer.BallType.None;
	}
	
	// A free tracker, or a new one in the marbles' space, follows the marble.
	public void BeginTrackSpecialMarbles(BallDescriptor ball)
	{
		if (!IsSpecial(ball.BallType) || !specialMarbleTrackerPrefab)
			return;
		SpecialMarbleTracker tracker = trackers.Find(t => t && !t.IsTrackingMarble);
		if (!tracker)
		{
			GameObject obj = Utils.InstantiateAsChild(specialMarbleTrackerPrefab, Vector3.zero, BallRenderer.Instance.gameObject);
			tracker = obj.GetComponent(typeof(SpecialMarbleTracker)) as SpecialMarbleTracker;
			trackers.Add(tracker);
		}
		tracker.BeginTrackingMarble(ball);
	}
	
	public void StopTrackingMarble(BallDescriptor ball)
	{
		foreach (SpecialMarbleTracker tracker in trackers)
		{
			if (tracker && tracker.IsTrackingMarble && tracker.StopTrackingMarble(ball))
				return;
		}
	}
	
	//----------------------------------------------------------------------------
	
	void Update()
	{
		// A tracer can begin once its Start has run: by the second Update that sees it.
		foreach (Pulse pulse in pulses.ToArray())
		{
			if (!pulse.tracer)
				pulses.Remove(pulse);
			else if (!pulse.seen)
				pulse.seen = true;
			else if (!pulse.begun)
			{
				pulse.begun = true;
				pulse.tracer.BeginEffect(pulse.from, pulse.to);
			}
			else if (pulse.tracer.IsEffectDone)
			{
				DestroyObject(pulse.tracer.gameObject);
				pulses.Remove(pulse);
			}
		}
		
		ClearSprites();
		float dt = Time.deltaTime;
		particles.RemoveAll(p => p.age + dt >= particleLife);
		foreach (Particle p in particles)
		{
			p.age += dt;
			p.position += p.velocity * dt;
			Rect uv = ((int)p.type < particleUV.Length) ? particleUV[(int)p.type] : fullUV;
			AddSpriteRotated(p.position.x, p.position.y, p.position.z, p.scale * (1.0f - p.age / particleLife), p.age * Mathf.PI, ref uv);
		}
	}
}
