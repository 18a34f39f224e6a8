using UnityEngine;

//---------------------------------------------------------------------------------
// GameAudio
//
// Plays the game's sound effects and its ambient loop, each on its own source of
// a lasting "GameAudio" object. A clip is loaded by its effect's name from the
// resources; where there is none a blank clip of that name stands in.
//
//---------------------------------------------------------------------------------

public static class GameAudio
{
	public enum SoundEffect
	{
		AddInventory,
		BuildPuzzle,
		BuildPuzzleDone,
		ButtonPress,
		BuyItem,
		ChargePowerWheel,
		DragonDown,
		DragonUp,
		ExplodeMarble,
		LightningBolt,
		MarbleOnGlass,
		MarblesFillBowl,
		Match3,
		Match4,
		Match5,
		MatchBomb,
		MatchFire,
		MatchHourglass,
		MatchLightning,
		MatchPuzzle,
		NextMarbleSlide,
		PowerWheelGrabPower,
		RevealScroll,
		ShowAchievement,
		ShowColoredPuzzle,
		SlideStoreDown,
		SlideStoreUp,
		SwapMarbles,
		TimeCountDown,
		UseBomb,
		UseFire,
		UseHourglass,
		UsePowerWheel,
		Wind,
		YouWinRace
	}
	
	static GameObject s_Owner;
	static AudioSource[] s_Effects;
	static AudioSource s_Ambient;
	static AudioClip s_DefaultAmbient;
	static AudioClip s_AmbientOverride;
	
	//----------------------------------------------------------------------------
	
	// The lasting object that holds the sources, made on first use.
	static void Setup()
	{
		if (s_Owner)
			return;
		s_Owner = new GameObject("GameAudio");
		Object.DontDestroyOnLoad(s_Owner);
		s_Effects = new AudioSource[System.Enum.GetValues(typeof(SoundEffect)).Length];
		s_Ambient = s_Owner.AddComponent(typeof(AudioSource)) as AudioSource;
		s_DefaultAmbient = LoadClip("Ambient");
		s_Ambient.clip = s_DefaultAmbient;
	}
	
	static AudioSource EffectSource(SoundEffect effect)
	{
		Setup();
		if (s_Effects[(int)effect] == null)
		{
			s_Effects[(int)effect] = s_Owner.AddComponent(typeof(AudioSource)) as AudioSource;
			s_Effects[(int)effect].clip = LoadClip(effect.ToString());
		}
		return s_Effects[(int)effect];
	}
	
	static AudioClip LoadClip(string name)
	{
		AudioClip clip = Resources.Load(name, typeof(AudioClip)) as AudioClip;
		if (clip == null)
		{
			clip = new AudioClip();
			clip.name = name;
		}
		return clip;
	}
	
	//----------------------------------------------------------------------------
	
	public static void PlaySoundEffect(SoundEffect effect)
	{
		PlaySoundEffect(effect, 1.0f, AudioManager.AudioPriority.Normal);
	}
	
	// At volume times the sound effect volume; nothing while sound effects are off. The countdown
	// is asked for every frame, and goes on when it is already playing.
	public static void PlaySoundEffect(SoundEffect effect, float volume, AudioManager.AudioPriority priority)
	{
		if (!GameState.Instance.IsSoundFXEnabled())
			return;
		AudioSource source = EffectSource(effect);
		if (effect == SoundEffect.TimeCountDown && source.isPlaying)
			return;
		source.volume = volume * AudioManager.Instance.SoundFXVolume;
		source.priority = (priority == AudioManager.AudioPriority.High) ? 64 : (priority == AudioManager.AudioPriority.Normal) ? 128 : 192;
		source.Play();
	}
	
	public static void StopCountdownTimer()
	{
		if (s_Owner)
			EffectSource(SoundEffect.TimeCountDown).Stop();
	}
	
	//----------------------------------------------------------------------------
	
	public static AudioClip AmbientOverride
	{
		get { return s_AmbientOverride; }
	}
	
	// The level's ambient loop in place of the default one; null restores the default. It plays
	// at the music volume, while music is on.
	public static void SetAmbientOverride(AudioClip clip)
	{
		s_AmbientOverride = clip;
		Setup();
		AudioSource ambient = s_Ambient;
		ambient.clip = (clip != null) ? clip : s_DefaultAmbient;
		ambient.volume = AudioManager.Instance.MusicVolume;
		if (GameState.Instance.IsMusicEnabled())
			ambient.Play();
		else
			ambient.Stop();
	}
}
