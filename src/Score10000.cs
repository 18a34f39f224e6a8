//---------------------------------------------------------------------------------
// Score10000
//
// Score 10,000 or more points on 10 levels.
//
//---------------------------------------------------------------------------------

public class Score10000 : AchievementSingleton<Score10000>
{
	public Score10000() : base("Score10000", "score10kaward", "score10k", 10)
	{
	}
}
