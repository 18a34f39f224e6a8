//---------------------------------------------------------------------------------
// Bombadier
//
// Use 4 bombs in the game.
//
//---------------------------------------------------------------------------------

public class Bombadier : AchievementSingleton<Bombadier>
{
	/// <summary>
	/// Text ids start bombadierawardtitle and so on; the count is tracked as AchievementBombadier;
	/// the goal is 4.
	/// </summary>
	public Bombadier() : base("Bombadier", "bombadieraward", "bombadier", 4)
	{
	}
}
