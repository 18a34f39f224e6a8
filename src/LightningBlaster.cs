//---------------------------------------------------------------------------------
// LightningBlaster
//
// Use 4 lightning blasts in the game.
//
//---------------------------------------------------------------------------------

public class LightningBlaster : AchievementSingleton<LightningBlaster>
{
	/// <summary>
	/// The count 4 given to the base matches the heading's goal of 4 lightning blasts used in the
	/// game.
	/// </summary>
	public LightningBlaster() : base("LightningBlaster", "lightningaward", "lightning", 4)
	{
	}
}
