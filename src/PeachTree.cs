//---------------------------------------------------------------------------------
// PeachTree
//
// Collect 5 special marbles without the power wheel.
//
//---------------------------------------------------------------------------------

public class PeachTree : AchievementSingleton<PeachTree>
{
	public PeachTree() : base("PeachTree", "peachtreesaward", "peachtree", 5)
	{
	}
}
