//---------------------------------------------------------------------------------
// Match4
//
// Make 20 combinations of 4 similar marbles.
//
//---------------------------------------------------------------------------------

public class Match4 : AchievementSingleton<Match4>
{
	/// <summary>
	/// The count 20 given to the base matches the heading's goal of 20 combinations of 4 marbles.
	/// </summary>
	public Match4() : base("Match4", "match4award", "match4", 20)
	{
	}
}
