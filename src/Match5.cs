//---------------------------------------------------------------------------------
// Match5
//
// Make 10 combinations of 5 similar marbles.
//
//---------------------------------------------------------------------------------

public class Match5 : AchievementSingleton<Match5>
{
	/// <summary>
	/// The count 10 given to the base matches the heading's goal of 10 combinations of 5 marbles.
	/// </summary>
	public Match5() : base("Match5", "match5award", "match5", 10)
	{
	}
}
