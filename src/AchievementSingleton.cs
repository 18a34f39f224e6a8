//---------------------------------------------------------------------------------
// AchievementSingleton
//
// A counted achievement made once by Create and reached through Instance. Its
// text ids share a prefix in JOMLocalizeText (awardtitle, awarddesc, lockedtitle,
// lockdesc), and its count is kept across runs.
//
//---------------------------------------------------------------------------------

public class AchievementSingleton<T> : AchievementItemProgressive where T : AchievementSingleton<T>, new()
{
	static T s_Instance;
	
	public static T Instance
	{
		get { return s_Instance; }
	}
	
	public static void Create()
	{
		if (s_Instance == null)
			s_Instance = new T();
	}
	
	protected AchievementSingleton(string name, string awardText, string prefix, int max)
		: base(name, awardText, prefix + "awardtitle", prefix + "awarddesc", prefix + "lockedtitle", prefix + "lockdesc",
			max, new TrackableInt("Achievement" + name))
	{
	}
}
