/*
 * Splash screen whose main-menu step hands off to LevelLoader.LoadMainMenu.
 */
using UnityEngine;

public class JOMLoadGame : SplashScreenController
{
    public override void LoadMainMenu()
    {
        LevelLoader.LoadMainMenu();
    }
}
