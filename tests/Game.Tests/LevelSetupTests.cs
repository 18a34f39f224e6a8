/*
 * Checks that a level's data sets its timer, jar, dragon textures, marble drops and scene
 * dressing. Each test starts a level with Play, adds the objects the level code looks for, steps
 * frames and then reads the level, GameDB and marble state. DragonPiece and InJar are shared
 * helpers. InJar is the only way the tests count dropped marbles, so "in the jar" always means a
 * used slot whose state is not Free.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LevelSetupTests : LevelScene
	{
		/// <summary>A piece of a dragon that picks its fire or ice texture.</summary>
		static GameObject DragonPiece(bool eye, bool facing)
		{
			GameObject piece = Build("Dragon Piece", typeof(MeshRenderer), typeof(DragonSidePicker));
			piece.renderer.sharedMaterial = new Material();
			piece.GetComponent<DragonSidePicker>().eye = eye;
			piece.GetComponent<DragonSidePicker>().facing = facing;
			piece.active = true;
			return piece;
		}

		/// <summary>
		/// Null slots and Free marbles are skipped, so only marbles actually placed in play are
		/// returned.
		/// </summary>
		static BallDescriptor[] InJar(BallRenderer marbles)
		{
			return System.Array.FindAll(marbles.GetAllUsedBalls(), b => b != null && b.State != BallRenderer.BallState.Free);
		}

		[Fact]
		public void TheLevelsDataBuildsTheJarAndTheDragonsDropItsMarbles()
		{
			// Koi level 1 is expected to give 240 seconds of play, a 60 second hourglass boost and
			// exactly one jar clone in the scene.
			Play("Koi", 1);
			Assert.Equal(240, level.GameTimeRemaining);
			Assert.Equal(60, level.HourglassTimeBoost);
			Assert.Single(System.Array.FindAll((GameObject[])Object.FindObjectsOfType(typeof(GameObject)), go => go.name == "Jar(Clone)"));

			Dragons();
			GameObject eye = DragonPiece(true, false), face = DragonPiece(false, true);
			// After one frame the pickers have chosen: eye with facing false gives the side fire
			// texture, and facing true gives the front face.
			Frames(1);
			Assert.Equal("DragonSideFire", eye.renderer.sharedMaterial.mainTexture.name);
			Assert.Equal("DragonFrontFace", face.renderer.sharedMaterial.mainTexture.name);
			Assert.Empty(InJar(marbles));
			// 120 frames of 0.02 s is 2.4 s, enough for the drop; the count must be twice
			// NumBalls, with exactly three bombs and every other marble of a type below
			// NumBallTypes.
			Frames(120, 0.02f);
			BallDescriptor[] dropped = InJar(marbles);
			Assert.Equal(2 * GameDB.Instance.NumBalls, dropped.Length);
			Assert.Equal(3, System.Array.FindAll(dropped, b => b.BallType == BallRenderer.BallType.Bomb).Length);
			Assert.All(dropped, b => Assert.True(b.BallType == BallRenderer.BallType.Bomb || (int)b.BallType < GameDB.Instance.NumBallTypes));
			Assert.All(dropped, b => Assert.Equal(BallRenderer.BallState.Active, b.State));

			// the puzzle marbles come eight seconds on: a group of three for each of the level's two pieces
			Assert.Equal(0, marbles.GetNumBallsOfType(BallRenderer.BallType.Puzzle));
			// 420 more frames adds 8.4 s, which passes the eight second mark; 6 is 2 pieces × 3.
			Frames(420, 0.02f);
			Assert.Equal(6, marbles.GetNumBallsOfType(BallRenderer.BallType.Puzzle));
		}

		[Fact]
		public void WithNoMarbleToTakeAPuzzlePieceTheLevelStartsAgain()
		{
			Play("Koi", 1);
			Dragons();
			Frames(120, 0.02f);
			// Freezing every dropped marble leaves none free to take a piece, so the level must
			// reload simplebowl and destroy the marble renderer.
			foreach (BallDescriptor ball in InJar(marbles)) ball.State = BallRenderer.BallState.Frozen;
			Frames(420, 0.02f);
			Assert.Equal("simplebowl", Application.loadedLevelName);
			Assert.False(marbles);
		}

		[Fact]
		public void FrozenAndLockedMarblesWeatherAndBackgroundFollowTheLevel()
		{
			Play("Peak", 4);
			GameObject scene = new GameObject("Scene");
			GameObject background = Build("Background", typeof(ChooseBackground));
			ChooseBackground chooser = background.GetComponent<ChooseBackground>();
			chooser.parent = scene;
			chooser.backgroundSelection = new GameObject[12];
			// Twelve candidate backgrounds; for Peak 4 the chooser is expected to instance number
			// 5.
			for (int i = 0; i < 12; i++) chooser.backgroundSelection[i] = Prefab("Background " + i);
			GameObject rain = Build("Rain", typeof(Rain));
			GameObject snow = Build("Snow", typeof(Snow));
			background.active = rain.active = snow.active = true;
			BallEmitter[] dragons = Dragons();
			GameObject choose = Build("Dragons", typeof(ChooseEmitter));
			ChooseEmitter emitters = choose.GetComponent<ChooseEmitter>();
			emitters.leftDragon = dragons[0];
			emitters.rightDragon = dragons[1];
			emitters.leftCenterDragon = Build("Left Centre", typeof(BallEmitter)).GetComponent<BallEmitter>();
			emitters.rightCenterDragon = Build("Right Centre", typeof(BallEmitter)).GetComponent<BallEmitter>();
			emitters.leftCenterDragon.dragonSlider = new GameObject("Slider");
			emitters.rightCenterDragon.dragonSlider = new GameObject("Slider");
			choose.active = true;
			// After 2.4 s the chooser has turned off the centre dragon's slider and kept the left
			// dragon active.
			Frames(120, 0.02f);
			Assert.False(emitters.leftCenterDragon.dragonSlider.active);
			Assert.True(dragons[0].gameObject.active);

			Assert.Equal("Background 5(Clone)", chooser.currentBackground.name);
			GameObject eye = DragonPiece(true, false);
			Frames(1);
			Assert.Equal("DragonSideFreezeEye", eye.renderer.sharedMaterial.mainTexture.name);
			// For this level rain is destroyed and snow is kept, and the drop mixes Frozen, Locked
			// and Active marbles plus GetNumPebbles pebbles.
			Assert.False(rain);
			Assert.True(snow);
			BallDescriptor[] dropped = InJar(marbles);
			Assert.Contains(dropped, b => b.State == BallRenderer.BallState.Frozen);
			Assert.Contains(dropped, b => b.State == BallRenderer.BallState.Locked);
			Assert.Contains(dropped, b => b.State == BallRenderer.BallState.Active);
			Assert.Equal(GameDB.Instance.GetNumPebbles, marbles.GetNumBallsOfType(BallRenderer.BallType.Pebble));
		}
	}
}
