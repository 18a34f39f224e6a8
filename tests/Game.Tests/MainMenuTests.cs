/*
 * Checks the main menu flow: Play sends a new player through the story page to the map, Options
 * opens a dialog that Escape closes, Reset asks for confirmation before clearing progress, and
 * Exit or Escape requests a quit. MainMenu loads the scene and rebuilds every button, so it must
 * be called again after any scene change. Managers followed by Quit and Managers again acts as a
 * restart, which lets the tests check which values survive.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MainMenuTests : Scene
	{
		/// <summary>
		/// Set by MainMenu and replaced on each call.
		/// </summary>
		GameObject play, options, reset, exit;

		static GameObject Button(string name, System.Type type, float x)
		{
			// Every button sits on the same row at y = -3, spaced three units apart so each click
			// lands on one button.
			GameObject go = Build(name, typeof(MeshCollider), type);
			go.transform.position = new Vector3(x, -3, 0);
			return go;
		}

		/// <summary>The main menu scene: Play, Options, Reset (with its confirmation) and Exit.</summary>
		void MainMenu()
		{
			Application.LoadLevel("mainmenu");
			Frames(1);
			GameObject menu = Build("Main Menu", typeof(MainMenu));
			play = Button("Play", typeof(PlayButton), -4.5f);
			options = Button("Options", typeof(PlayOptions), -1.5f);
			GameObject optionsDialog = Prefab("Options Dialog", typeof(DialogController));
			// The dialog's Close button is wired to the dialog's own controller so it can shut it.
			Child(optionsDialog, "Close", typeof(MeshCollider), typeof(ButtonCloseDialog)).GetComponent<ButtonCloseDialog>().controller = optionsDialog.GetComponent<DialogController>();
			options.GetComponent<PlayOptions>().optionsPrefab = optionsDialog;
			reset = Button("Reset", typeof(ButtonResetGameConfirm), 1.5f);
			reset.transform.parent = menu.transform;
			GameObject confirm = Prefab("Confirm Reset", typeof(DialogController));
			GameObject yes = Child(confirm, "Yes", typeof(MeshCollider), typeof(ButtonResetGame));
			yes.transform.localPosition = new Vector3(0, 2, 0);
			yes.GetComponent<ButtonResetGame>().controller = confirm.GetComponent<DialogController>();
			reset.GetComponent<ButtonResetGameConfirm>().confirmPrefab = confirm;
			exit = Button("Exit", typeof(ExitButton), 4.5f);
			// Every object is activated only after its links are set, and one frame lets them
			// start.
			foreach (GameObject go in new[] { menu, play, options, reset, exit }) go.active = true;
			Frames(1);
		}

		[Fact]
		public void PlayTellsTheStoryToANewPlayerAndGoesToTheMapAfterEscapeQuits()
		{
			Managers();
			MainMenu();
			// On a fresh start ShowFirstStoryPage is set, so Play goes to the story scene instead
			// of the map.
			Click(play);
			Assert.Equal("newgame", Application.loadedLevelName);

			// the story page's Play
			GameObject storyPlay = Build("Play", typeof(MeshCollider), typeof(PlayButtonStoryPage));
			storyPlay.active = true;
			Frames(1);
			Click(storyPlay);
			Assert.Equal("map 1", Application.loadedLevelName);
			// The story page's Play must clear the flag as well as load the map.
			Assert.False(GameDB.Instance.ShowFirstStoryPage);

			// also after a new start
			Frames(1);
			// After a restart the cleared flag is still clear, so Play skips the story.
			Quit();
			Managers();
			MainMenu();
			Click(play);
			Assert.Equal("map 1", Application.loadedLevelName);

			MainMenu();
			// Escape on the menu itself, with no dialog open, requests a quit.
			Key(KeyCode.Escape);
			Assert.True(EngineHost.QuitRequested);
		}

		[Fact]
		public void OptionsOpenResetAsksFirstAndExitQuits()
		{
			Managers();
			GameDB.Instance.ShowFirstStoryPage = false;
			// The flag is false and the fire stock is 2 so that the reset's effect on both can be
			// seen.
			GameState.PowerupFire = 2;
			MainMenu();
			Click(options);
			Assert.NotNull(Object.FindObjectOfType(typeof(DialogController)));
			// Escape closes the dialog, and does not quit
			Key(KeyCode.Escape);
			Frames(60);
			Assert.Null(Object.FindObjectOfType(typeof(DialogController)));
			Assert.False(EngineHost.QuitRequested);

			// The first Reset only opens the confirmation; nothing changes until its Yes is
			// clicked 50 frames later.
			Click(reset);
			Assert.False(GameDB.Instance.ShowFirstStoryPage);
			Frames(50);
			Click(((ButtonResetGame)Object.FindObjectOfType(typeof(ButtonResetGame))).gameObject);
			Assert.True(GameDB.Instance.ShowFirstStoryPage);
			Assert.Equal("mainmenu", Application.loadedLevelName);
			Frames(1);
			// The reset stock is 0 one frame later; setting it to 1 and restarting shows later
			// values are saved again.
			Assert.Equal(0, GameState.PowerupFire);
			GameState.PowerupFire = 1;
			Frames(1);
			Quit();
			Managers();
			Assert.Equal(1, GameState.PowerupFire);

			MainMenu();
			Click(exit);
			Assert.True(EngineHost.QuitRequested);
		}
	}
}
