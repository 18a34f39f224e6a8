//---------------------------------------------------------------------------------
// TimeShifter
//
// Use 5 hourglasses in the game.
//
//---------------------------------------------------------------------------------

public class TimeShifter : AchievementSingleton<TimeShifter>
{
	/// <summary>
	/// Fixed names and the count 5 go to the base class; ZenMarbles passes 20 in the same place,
	/// the count its own header names.
	/// </summary>
	public TimeShifter() : base("TimeShifter", "timeshiftaward", "timeshift", 5)
	{
	}
}
