//---------------------------------------------------------------------------------
// Charger
//
// Charge the power wheel 150 times.
//
//---------------------------------------------------------------------------------

public class Charger : AchievementSingleton<Charger>
{
	/// <summary>
	/// Text ids start chargerawardtitle and so on; the count is tracked as AchievementCharger; the
	/// goal is 150.
	/// </summary>
	public Charger() : base("Charger", "chargeraward", "charger", 150)
	{
	}
}
