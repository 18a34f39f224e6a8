//---------------------------------------------------------------------------------
// PowerUser
//
// Use the power wheel 10 times.
//
//---------------------------------------------------------------------------------

public class PowerUser : AchievementSingleton<PowerUser>
{
	/// <summary>
	/// The count 10 given to the base matches the heading's goal of using the power wheel 10 times.
	/// </summary>
	public PowerUser() : base("PowerUser", "poweruseraward", "poweruser", 10)
	{
	}
}
