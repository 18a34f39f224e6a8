//---------------------------------------------------------------------------------
// Grabber
//
// Grab 5 special marbles with the power wheel.
//
//---------------------------------------------------------------------------------

public class Grabber : AchievementSingleton<Grabber>
{
	public Grabber() : base("Grabber", "grabberaward", "grabber", 5)
	{
	}
}
