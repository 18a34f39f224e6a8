/*
 * Plays levels to their end: a win that finishes a puzzle piece, a loss at time up, a freestyle
 * win and the final puzzle's path to the end game. A loss without standard marbles or a store is
 * covered too, along with the escape, restart and leave buttons. Most tests wait 11 one-second
 * frames and then set IsGameRunning, so the clock counts only from that point.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class WinLoseTests : LevelScene
	{
		/// <summary>The level as the map starts it, played until the game may end (eleven seconds in).</summary>
		void Start(string puzzle, int index, int absolute)
		{
			Managers();
			GameDB.Instance.CurrentLevelIndexAbsolute = absolute;
			Play(puzzle, index);
		}

		/// <summary>
		/// Array.Find returns null when no label has that ID, and then reading Text throws.
		/// </summary>
		static string Label(string id)
		{
			return System.Array.Find((LocalizeText[])Object.FindObjectsOfType(typeof(LocalizeText)), t => t.textID == id).Text;
		}

		/// <summary>The finished puzzle's scrolls, with the Map button they show when they are done.</summary>
		static GameObject Scrolls()
		{
			GameObject scrolls = Prefab("Puzzle Scrolls", typeof(PuzzleScrollBuilder));
			PuzzleScrollBuilder builder = scrolls.GetComponent<PuzzleScrollBuilder>();
			// One scroll for each of the twelve puzzles.
			builder.puzzleList = new GameObject[12];
			for (int i = 0; i < 12; i++) builder.puzzleList[i] = Child(scrolls, "Scroll " + i, typeof(MeshRenderer), typeof(BSplineFollowObject));
			builder.button = Child(scrolls, "Map", typeof(MeshCollider), typeof(ButtonMap)).GetComponent<ButtonMap>();
			builder.finalScroll = Child(scrolls, "Final Scroll", typeof(MeshRenderer));
			builder.goldenScrolls = Child(scrolls, "Golden Scrolls", typeof(MeshRenderer));
			builder.fadeOutObject = Child(scrolls, "Fade Out", typeof(MeshRenderer));
			return scrolls;
		}

		[Fact]
		public void ThePuzzleMarblesFinishAPieceAndWinTheLevel()
		{
			Start("Koi", 5, 5);
			GameObject piece = Build("Piece 11", typeof(MeshFilter), typeof(MeshRenderer), typeof(PuzzleFlyIn));
			piece.GetComponent<MeshFilter>().mesh.vertices = new[] { new Vector3(-1, -1, 0), new Vector3(1, -1, 0), new Vector3(1, 1, 0), new Vector3(-1, 1, 0) };
			piece.transform.position = new Vector3(5, 4, 0);
			// The piece index is the number from GetPuzzlePiece(0) minus one.
			piece.GetComponent<PuzzleFlyIn>().index = GameDB.Instance.GetPuzzlePiece(0) - 1;
			piece.GetComponent<PuzzleFlyIn>().controlPoints = new Vector3[0];
			piece.active = true;
			PuzzleMgr.Instance.pieces = new[] { piece };
			Frames(1);
			// After one frame the piece is hidden, to be shown again when it flies in.
			Assert.False(piece.active);

			Marble(BallRenderer.BallType.Ball1, new Vector3(6, -4, 0));
			// Three puzzle marbles 1.9 units apart on one row, so touching two of them makes a
			// match.
			BallDescriptor[] puzzle = { Marble(BallRenderer.BallType.Puzzle, new Vector3(-4, 0, 0)), Marble(BallRenderer.BallType.Puzzle, new Vector3(-2.1f, 0, 0)), Marble(BallRenderer.BallType.Puzzle, new Vector3(-0.2f, 0, 0)) };
			Frames(11, 1f);
			drop.IsGameRunning = true;
			// Two charges give the expected power wheel bonus of 2 * 250 = 500.
			level.PowerWheelCharges = 2;
			level.PowerWheelTrueCharge = 2;
			Frames(10, 1f);
			Touch(puzzle[2], puzzle[1]);
			// One tracer is made for each matched puzzle marble.
			Assert.Equal(3, Object.FindObjectsOfType(typeof(PuzzlePieceTracer)).Length);
			// each tracer sends its second pulse one emit interval after its first, along its measured path
			Frames(55);
			Assert.All(Object.FindObjectsOfType(typeof(PuzzlePieceTracer)), o => Assert.True(((PuzzlePieceTracer)o).pulseList[1].running && ((PuzzlePieceTracer)o).splineObj.length > 0));
			// the matched marbles fade out, then the game sees none left
			Frames(5);

			// won: the level is marked, its companion joins, the next level is open, and it is saved
			Assert.True(GameDB.Instance.LevelCompleted);
			Assert.True(GameDB.Instance.HasCompanion(0));
			Assert.Equal(6, GameDB.Instance.NextLevelIndex);
			Assert.True(GameState.Instance.MoveCharacterPieces);
			Frames(1);
			Assert.Contains("Monkey = true", PlayerPrefs.GetString("defaultProfile", ""));
			// The cast truncates before the multiply. With a game time of 15.4 s, 240 - 15.4 =
			// 224.6 becomes 224, so the bonus is 2240, inside the range 2200 to 2300.
			Assert.Equal((int)(240 - level.GameTime) * 10, level.TimeBonus);
			Assert.InRange(level.TimeBonus, 2200, 2300);
			Assert.Equal(2 * 250, level.PowerWheelBonus);
			// The score adds 30, the time bonus and the 500 power wheel bonus.
			Assert.Equal(30 + level.TimeBonus + 500, GameDB.Instance.LevelScore);

			// the piece flies to its place in the frame, and the scoresheet comes
			Frames(300);
			Assert.Empty(Object.FindObjectsOfType(typeof(PuzzlePieceTracer)));
			Assert.True(piece.active);
			// The piece ends at its own x and y, moved to z -5.
			Assert.Equal(new Vector3(5, 4, -5), piece.transform.position);
			Scoresheet sheet = (Scoresheet)Object.FindObjectOfType(typeof(Scoresheet));
			// Level 5 is the puzzle's last, so the sheet shows the final button and not the map
			// button.
			Assert.True(sheet.finalButton.active);
			Assert.False(sheet.mapButton.active);
			Assert.Equal(Utils.FormatValue(30 + level.TimeBonus + 500, ","), Label("totalscore"));
			Assert.Equal(Utils.FormatValue(level.TimeBonus, ","), Label("timebonus"));
			Assert.Equal("500", Label("powerwheelbonus"));

			// the finished puzzle's scrolls come forward, and their Map button leads to the map
			sheet.finalButton.GetComponent<ButtonFinishPuzzle>().finishPuzzlePrefab = Scrolls();
			Click(sheet.finalButton);
			Frames(200);
			PushButton map = ((PuzzleScrollBuilder)Object.FindObjectOfType(typeof(PuzzleScrollBuilder))).button;
			Assert.True(map.gameObject.active);
			Click(map.gameObject);
			// The Map button loads map 1 at once, without waiting a frame.
			Assert.Equal("map 1", Application.loadedLevelName);
		}

		[Fact]
		public void TheClockRunsDownCountsDownAndLosesAtTimeUp()
		{
			Start("Koi", 0, 0);
			Marble(BallRenderer.BallType.Ball1, new Vector3(6, -4, 0));
			Marble(BallRenderer.BallType.Puzzle, new Vector3(-4, 0, 0));
			Frames(11, 1f);
			drop.IsGameRunning = true;
			Frames(225, 1f);
			// The clock counts only while running: 240 - 225 = 15 s left, compared to three
			// decimal places.
			Assert.Equal(15f, level.GameTimeRemaining, 3);
			AudioSource countdown = System.Array.Find((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), a => a.clip && a.clip.name == "TimeCountDown");
			Assert.True(countdown == null || !countdown.isPlaying);
			// Seven more seconds leave 8 s, and by then the countdown sound must be playing.
			Frames(7, 1f);
			countdown = System.Array.Find((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), a => a.clip && a.clip.name == "TimeCountDown");
			Assert.True(countdown.isPlaying);
			// Ten more seconds pass time up, so the game is over, the sound has stopped and the
			// Time Up object exists.
			Frames(10, 1f);
			Assert.True(drop.IsGameOver());
			Assert.False(countdown.isPlaying);
			Assert.NotNull(System.Array.Find((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Time Up(Clone)"));
			Assert.False(GameDB.Instance.LevelCompleted);
		}

		[Fact]
		public void AnEmptyJarWinsFreestyleWithoutTouchingTheMap()
		{
			Managers();
			GameDB.Instance.SetFreestylePlay(0);
			Play("Koi", 0);
			GameDB.Instance.SetFreestylePlay(0);
			// Three standard marbles in one row; matching them leaves the jar empty.
			BallDescriptor[] row = { Marble(BallRenderer.BallType.Ball1, new Vector3(-4, 0, 0)), Marble(BallRenderer.BallType.Ball1, new Vector3(-2.1f, 0, 0)), Marble(BallRenderer.BallType.Ball1, new Vector3(-0.2f, 0, 0)) };
			Frames(11, 1f);
			drop.IsGameRunning = true;
			Touch(row[2], row[1]);
			Frames(200);
			Assert.NotNull(Object.FindObjectOfType(typeof(Scoresheet)));
			Assert.True(drop.IsGameOver());
			// A freestyle win leaves the next level index at 0 and moves no character pieces.
			Assert.Equal(0, GameDB.Instance.NextLevelIndex);
			Assert.False(GameState.Instance.MoveCharacterPieces);
		}

		[Fact]
		public void RestartEscapeAndTheMenuButtonWork()
		{
			Start("Koi", 0, 0);
			Frames(100);
			Key(KeyCode.Escape);
			Assert.NotNull(drop.CurrentInGameMenu);
			Assert.True(GameState.IsGamePaused);
			Frames(50);
			Key(KeyCode.Escape);
			// Escape again while the menu slides out opens no second one
			Key(KeyCode.Escape);
			Frames(50);
			Assert.False(drop.CurrentInGameMenu);
			Assert.False(GameState.IsGamePaused);

			GameObject menuButton = Build("Menu", typeof(MeshCollider), typeof(ButtonGameMenu));
			menuButton.transform.position = new Vector3(6, 4.5f, -20);
			menuButton.GetComponent<ButtonGameMenu>().Prefab = drop.InGameMenu;
			GameObject restart = Build("Restart", typeof(MeshCollider), typeof(RestartButton));
			restart.transform.position = new Vector3(-6, 4.5f, -20);
			menuButton.active = restart.active = true;
			Frames(1);
			Click(menuButton);
			Assert.True(GameState.IsGamePaused);
			// Destroying the dialog unpauses the game after one frame.
			Object.Destroy(((DialogController)Object.FindObjectOfType(typeof(DialogController))).gameObject);
			Frames(1);
			Assert.False(GameState.IsGamePaused);

			Click(restart);
			// Restart loads simplebowl, and the level's drop object is gone.
			Assert.Equal("simplebowl", Application.loadedLevelName);
			Assert.False(drop);

			// the map and main-menu buttons leave the level
			foreach (System.Type leave in new[] { typeof(ButtonMap), typeof(ButtonMainMenu) })
			{
				GameObject button = Build(leave.Name, typeof(MeshCollider), leave);
				button.active = true;
				Frames(1);
				Click(button);
				Assert.Equal(leave == typeof(ButtonMap) ? "map 1" : "mainmenu", Application.loadedLevelName);
			}
		}

		[Fact]
		public void TheLastPuzzlesScrollsLeadToTheEndGame()
		{
			Managers();
			// Level i is puzzle i / 6, level i % 6. Only i = 70 (puzzle 11, level 4) marks the
			// last one before the final level, absolute 71 (puzzle 11, level 5), which is left
			// open.
			for (int i = 0; i < 71; i++)
			{
				GameDB.Instance.SetPuzzle(GameDB.Instance.GetPuzzleName(i / 6));
				GameDB.Instance.SetLevelDB(i % 6);
				GameDB.Instance.CurrentLevelIndexAbsolute = i;
				GameDB.Instance.LevelCompleted = true;
			}
			Start("Temple", 5, 71);
			// The scrolls are set on the scoresheet prefab, before a scoresheet is instantiated
			// from it.
			ButtonFinishPuzzle finish = ((Scoresheet)drop.scoresheetPrefab.GetComponent(typeof(Scoresheet))).finalButton.GetComponent<ButtonFinishPuzzle>();
			finish.finishPuzzlePrefab = Scrolls();

			BallDescriptor[] puzzle = { Marble(BallRenderer.BallType.Puzzle, new Vector3(-4, 0, 0)), Marble(BallRenderer.BallType.Puzzle, new Vector3(-2.1f, 0, 0)), Marble(BallRenderer.BallType.Puzzle, new Vector3(-0.2f, 0, 0)) };
			Frames(11, 1f);
			drop.IsGameRunning = true;
			Touch(puzzle[2], puzzle[1]);
			Frames(400);
			Scoresheet sheet = (Scoresheet)Object.FindObjectOfType(typeof(Scoresheet));
			Click(sheet.finalButton);
			Frames(1);
			Assert.NotNull(Object.FindObjectOfType(typeof(PuzzleScrollBuilder)));
			// After the last level the next level index is 0.
			Assert.Equal(0, GameDB.Instance.NextLevelIndex);
			// 900 frames of 0.02 s give the scrolls 18 s before the end game loads.
			Frames(900);
			Assert.Equal("endgame", Application.loadedLevelName);
		}

		[Fact]
		public void WithoutStandardMarblesOrAStoreTheLevelIsLostAndThePowerUpsComeBack()
		{
			// The finally block makes the store available again even if an assertion fails.
			RENVEVIATestStore.Instance.SetAvailable(false);
			try
			{
				Start("Koi", 0, 0);
				GameState.PowerupBombs = 2;
				Marble(BallRenderer.BallType.Puzzle, new Vector3(-4, 0, 0));
				Frames(11, 1f);
				drop.IsGameRunning = true;
				// The bomb count at the start of play is 2; using one here is expected to be
				// undone when the level is lost.
				GameState.PowerupBombs = 1;
				Frames(5, 1f);
				Assert.False(drop.IsGameOver());
				// Without standard marbles the game is still running after 5 s and over after 10,
				// with the bombs back at 2.
				Frames(5, 1f);
				Assert.True(drop.IsGameOver());
				Assert.Equal(2, GameState.PowerupBombs);
				Assert.NotNull(System.Array.Find((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Time Up(Clone)"));
				Assert.False(GameDB.Instance.LevelCompleted);
			}
			finally
			{
				RENVEVIATestStore.Instance.SetAvailable(true);
			}
		}
	}
}
