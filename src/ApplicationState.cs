//---------------------------------------------------------------------------------
// ApplicationState
//
// The build's flags, fixed when the game is built: this is a freemium release, so
// the full game is unlocked by purchase. Nothing in the game sets them; tests may,
// to reach a branch.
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
	
	ApplicationState()
	{
		IsFreemium = true;
	}
	
	public bool IsFreemium { get; internal set; }
	
	public bool IsFreeToPlay { get; internal set; }
	
	public bool IsDemoBuild { get; internal set; }
	
	public bool IsPreRelease { get; internal set; }
	
	public bool IsGameFree { get; internal set; }
}
