//---------------------------------------------------------------------------------
// ZenMarbles
//
// Complete 20 levels without the power wheel.
//
//---------------------------------------------------------------------------------

public class ZenMarbles : AchievementSingleton<ZenMarbles>
{
	public ZenMarbles() : base("ZenMarbles", "zenmarblesaward", "zenmarbles", 20)
	{
	}
}
