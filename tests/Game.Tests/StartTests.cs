/*
 * Runs the first scene from the start. A splash image written under Branding in the data folder
 * must be on the splash's material after 70 frames of 0.05 s. The test then waits for the main
 * menu and checks the managers and the puzzle counts.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StartTests : Scene
	{
		[Fact]
		public void SplashMakesTheManagersAndLoadsTheMainMenu()
		{
			// a splash image beside the game's data folder is shown first
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(EngineHost.DataFolder, "Branding"));
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(EngineHost.DataFolder, "Branding", "Splash0.png"), new byte[0]);
			JOMLoadGame splash = FirstScene.Build();
			Frames(70, 0.05f);
			Assert.NotNull(splash.renderer.material.mainTexture);
			// Capped at 500 frames (25 s of game time), so a splash that never moves on fails the
			// next assertion instead of hanging.
			for (int i = 0; i < 500 && Application.loadedLevelName != "mainmenu"; i++) Frames(1, 0.05f);

			Assert.Equal("mainmenu", Application.loadedLevelName);
			Assert.True(GameDB.Instance);
			Assert.True(GameState.Instance);
			Assert.Equal(12, GameDB.Instance.NumPuzzles);
			Assert.Equal(6, GameDB.Instance.GetNumLevelsInPuzzle);
		}
	}
}
