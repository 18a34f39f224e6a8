//---------------------------------------------------------------------------------
// AudioManager
//
// The game's volumes, 0 to 1: music (the ambient loop) and sound effects. They
// are GameState's saved settings, so the option sliders and scroll bars that set
// either set the same value.
//
//---------------------------------------------------------------------------------

public class AudioManager
{
	public enum AudioPriority
	{
		Low,
		Normal,
		High
	}
	
	static AudioManager s_Instance;
	
	public static AudioManager Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new AudioManager();
			return s_Instance;
		}
	}
	
	public float MusicVolume
	{
		get { return GameState.Instance.GetMusicVolume(); }
		set
		{
			GameState.Instance.SetMusicVolume(value);
			GameAudio.SetAmbientOverride(GameAudio.AmbientOverride);
		}
	}
	
	public float SoundFXVolume
	{
		get { return GameState.Instance.GetFXVolume(); }
		set { GameState.Instance.SetFXVolume(value); }
	}
}
