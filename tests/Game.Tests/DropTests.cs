using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DropTests : LevelScene
	{
		Vector3 Field(float u)
		{
			Vector3 world = playField.transform.position + new Vector3((u - 0.5f) * playField.transform.localScale.x, 0, 0);
			return OnScreen(world);
		}

		[Fact]
		public void TheFirstDropStartsTheGameWhereTheMouseAims()
		{
			Play("Koi", 0);
			Dragons();
			EngineHost.SetMouse(Field(0.7f), false);
			Frames(500, 0.02f);
			Assert.NotNull(drop.dropBall);
			Assert.NotNull(drop.nextBall);
			Assert.False(level.IsGameStarted);

			// Swap exchanges the marble to drop with the next one
			BallDescriptor first = drop.dropBall, second = drop.nextBall;
			GameObject swap = Build("Swap", typeof(MeshCollider), typeof(ButtonSwapMarbles));
			swap.transform.position = new Vector3(-3, 3, -20);
			swap.active = true;
			Frames(1);
			// a click on a button over the play field drops nothing
			Click(swap);
			Assert.Equal(0, level.DropCount);
			Assert.Same(second, drop.dropBall);
			Assert.Same(first, drop.nextBall);

			// a release over the play field drops it at the aimed spot and starts the game
			Frames(60, 0.02f);
			Click(Field(0.7f));
			Assert.True(level.IsGameStarted);
			Assert.Equal(1, level.DropCount);
			Assert.Equal(6f, second.transform.position.x, 3);
			Assert.Equal(Vector3.down * 10, second.rigidbody.velocity);
			Assert.NotSame(second, drop.dropBall);

			// Space drops the next one while the mouse is over the field
			Frames(120, 0.02f);
			Key(KeyCode.Space);
			Assert.Equal(2, level.DropCount);

			// off the field the arrow keys aim, within the play area
			EngineHost.SetMouse(Vector3.zero, false);
			EngineHost.SetKey(KeyCode.RightArrow, true);
			Frames(120, 0.02f);
			Assert.Equal(drop.playAreaWidth, drop.dropBall.transform.position.x, 3);
		}

		[Fact]
		public void AMarbleLostFromTheJarCostsTenPointsAndTimeInARace()
		{
			Play("Koi", 0);
			Frames(20); // GameState fills its sound pools, a sound a frame
			GameObject below = Build("Below the Jar", typeof(MeshCollider), typeof(BallDestroyer));
			GameObject text = Prefab("Lost", typeof(TextMesh), typeof(CCText), typeof(ScoreChing));
			below.GetComponent<BallDestroyer>().scoreDropText = text;
			below.active = true;
			BallDescriptor lost = Marble(BallRenderer.BallType.Ball1, new Vector3(0, -20, 0));
			BallDescriptor bomb = Marble(BallRenderer.BallType.Bomb, new Vector3(2, -20, 0));
			level.BeginNewGame();
			Frames(1);

			EngineHost.SendPhysicsMessage(below, "OnCollisionEnter", lost.gameObject);
			EngineHost.SendPhysicsMessage(below, "OnCollisionEnter", bomb.gameObject);
			Frames(1);
			Assert.Equal(-10, level.Score);
			Assert.Equal(BallRenderer.BallState.Free, lost.State);
			Assert.Equal(GameState.GamePlayMode.Race, GameState.Instance.GetPlayMode());
			Assert.InRange(level.GameTime, 10f, 10.1f);
			Assert.Contains((AudioSource[])Object.FindObjectsOfType(typeof(AudioSource)), a => a.name.StartsWith("Negative Audio") && a.isPlaying);
			Assert.Equal("-0:10", ((CCText)Object.FindObjectOfType(typeof(CCText))).Text);
			// a special marble is put back in the jar
			Assert.Equal(new Vector3(0, 20, 0), bomb.transform.position);
			Assert.Equal(BallRenderer.BallState.Active, bomb.State);
		}
	}
}
