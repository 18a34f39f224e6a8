//---------------------------------------------------------------------------------
// Score5000
//
// Score 5,000 or more points on 10 levels.
//
//---------------------------------------------------------------------------------

public class Score5000 : AchievementSingleton<Score5000>
{
	public Score5000() : base("Score5000", "score5kaward", "score5k", 10)
	{
	}
}
