/*
 * Tests how game progress is saved to CloudSave.txt in the per-test data folder and read back at
 * the next start. Restart plays a quit and a fresh launch: the engine host is reset on the same
 * folder and the managers are made again, so anything checked afterwards must have come from disk.
 * The tests cover saving when the database is dirty, resetting the database, accepting or refusing
 * a cloud copy by its level list, and options read from assets/GameOptions.txt.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class SavedDataTests : Scene
	{
		string CloudFile { get { return Path.Combine(EngineHost.DataFolder, "CloudSave.txt"); } }

		/// <summary>Quits and starts again on the same data folder.</summary>
		void Restart()
		{
			// Quit must come first; Managers then instantiates the managers prefab and steps one
			// frame, and loading happens during that frame.
			Quit();
			Managers();
		}

		[Fact]
		public void ProgressIsSavedWhenDirtyAndFoundAtTheNextStart()
		{
			Managers();
			Assert.Equal(0, GameState.PowerupBombs);
			Assert.True(GameDB.Instance.ShowFirstStoryPage);

			GameState.PowerupBombs = 3;
			GameDB.Instance.ShowFirstStoryPage = false;
			// One frame is enough for the dirty database to be written: IsDirty is cleared and the
			// file already holds the line ReefShark = 3.
			Frames(1);
			Assert.False(GameDB.Instance.IsDirty);
			Assert.Contains("ReefShark = 3", File.ReadAllText(CloudFile));

			Restart();
			Assert.Equal(3, GameState.PowerupBombs);
			Assert.False(GameDB.Instance.ShowFirstStoryPage);

			// The reset is expected to be written as well, because the default value is still
			// there after the next restart.
			GameDB.Instance.ResetGameDatabase();
			Assert.True(GameDB.Instance.ShowFirstStoryPage);
			Restart();
			Assert.True(GameDB.Instance.ShowFirstStoryPage);
		}

		[Fact]
		public void ACloudCopyIsTakenOnlyWithTheSamePuzzlesAndReloadsTheMainMenu()
		{
			Managers();
			GameDB.Instance.NextLevelIndex = 4;
			GameDB.Instance.SaveDatabase();
			string saved = File.ReadAllText(CloudFile);

			// another device's copy with the level list cut to one puzzle is refused
			File.WriteAllText(CloudFile, "Levels {\n\tKoi {\n\t}\n}\nUserData {\n\tNextLevel = 9\n}\n");
			Restart();
			Assert.Equal(4, GameDB.Instance.NextLevelIndex);
			Assert.Equal("splash", Application.loadedLevelName);

			// Only NextLevel differs from a real save, so the puzzle list matches and this copy is
			// accepted; on the next frame the main menu is loaded, and the value survives another
			// restart.
			File.WriteAllText(CloudFile, saved.Replace("NextLevel = 4", "NextLevel = 9"));
			Restart();
			Assert.Equal(9, GameDB.Instance.NextLevelIndex);
			Frames(1);
			Assert.Equal("mainmenu", Application.loadedLevelName);
			Restart();
			Assert.Equal(9, GameDB.Instance.NextLevelIndex);
		}

		[Fact]
		public void GameOptionsResetTheMapButGodNeedsAPreReleaseBuild()
		{
			string current = Directory.GetCurrentDirectory();
			try
			{
				Managers();
				GameState.PowerupFire = 2;
				GameDB.Instance.SaveDatabase();
				// The options file is looked up relative to the current directory, so the test
				// moves into the data folder. The finally block restores the directory even when
				// an assertion fails.
				Directory.SetCurrentDirectory(EngineHost.DataFolder);
				Directory.CreateDirectory("assets");
				File.WriteAllText("assets/GameOptions.txt", "ResetMap = true\nGod = true\n");
				Restart();
				// With ResetMap the Stingray entry and the saved fire power-up count read back as
				// 0, while IsGod stays false even though the file sets God = true.
				Assert.False(GameDB.Instance.IsGod);
				Assert.Equal(0, GameDB.Instance.GetDBInt("Stingray", 0).Value);
				Assert.Equal(0, GameState.PowerupFire);
			}
			finally
			{
				Directory.SetCurrentDirectory(current);
			}
		}
	}
}
