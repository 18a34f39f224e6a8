//---------------------------------------------------------------------------------
// FireBalls
//
// Use 4 dragon fire in the game.
//
//---------------------------------------------------------------------------------

public class FireBalls : AchievementSingleton<FireBalls>
{
	public FireBalls() : base("FireBalls", "fireballaward", "fireball", 4)
	{
	}
}
