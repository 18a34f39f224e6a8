//---------------------------------------------------------------------------------
// ApplicationState
//
// The build's flags, fixed when the game is built: this is a freemium release, so
// the full game is unlocked by purchase. Nothing in the game sets them; tests may
// set IsPreRelease, to reach a pre-release branch.
//
//---------------------------------------------------------------------------------

public class ApplicationState
{
	static ApplicationState s_Instance;
	
	public static ApplicationState Instance
	{
		get
		{
			if (s_Instance == null)
				s_Instance = new ApplicationState();
			return s_Instance;
		}
	}
	
	public bool IsFreemium { get { return true; } }
	
	public bool IsFreeToPlay { get { return false; } }
	
	public bool IsDemoBuild { get { return false; } }
	
	public bool IsPreRelease { get; internal set; }
	
	public bool IsGameFree { get { return false; } }
}
