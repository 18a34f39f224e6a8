/*
 * Checks marble matching in a level: groups of three or more touching marbles of one type clear
 * and score ten each times the cascade multiplier, larger groups charge the power wheel, frozen
 * and locked marbles step down one state per match, and matched power-ups go to the stock. Row,
 * Marble and Touch place marbles and make them meet; the assertions read the level, marble states
 * and achievement counters.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MatchTests : LevelScene
	{
		[Fact]
		public void ThreeOrMoreTouchingMarblesGoAndScoreTenEachTimesTheCascade()
		{
			Play("Koi", 0);
			BallDescriptor[] row = Row(BallRenderer.BallType.Ball1, 3, new Vector3(-4, 0, 0));
			// Three Ball1 marbles score 3 × 10 × 1 = 30; every one turns to a particle and the
			// multiplier rises to 2.
			Assert.Equal(30, level.Score);
			Assert.All(row, b => Assert.Equal(BallRenderer.BallState.Particle, b.State));
			Assert.Equal(2, level.ScoreMultiplier);

			// a second match before the next drop counts double; two apart do not match
			Row(BallRenderer.BallType.Ball2, 3, new Vector3(-4, -3, 0));
			// The second row scores 3 × 10 × 2 = 60, shown as "30x2", for a total of 90.
			Assert.Equal(30 + 60, level.Score);
			Assert.Contains((ScoreChing[])Object.FindObjectsOfType(typeof(ScoreChing)), c => c.GetComponent<CCText>().Text == "30x2");
			BallDescriptor a = Marble(BallRenderer.BallType.Ball3, new Vector3(-4, -6, 0));
			BallDescriptor b = Marble(BallRenderer.BallType.Ball3, new Vector3(-2.1f, -6, 0));
			// Two touching marbles are too few to match, so the score stays 90 and both stay
			// active.
			Touch(a, b);
			Assert.Equal(90, level.Score);
			Assert.Equal(BallRenderer.BallState.Active, a.State);
		}

		[Fact]
		public void LargerMatchesChargeThePowerWheelAndCountMatchFive()
		{
			Play("Koi", 0);
			int match5 = Match5.Instance.Count;
			Row(BallRenderer.BallType.Ball1, 5, new Vector3(-4, 0, 0));
			// Five marbles score 50 and add one to Match5; the two wheel charges appear only after
			// 200 frames.
			Assert.Equal(50, level.Score);
			Assert.Equal(match5 + 1, Match5.Instance.Count);
			Assert.Equal(0, level.PowerWheelCharges);
			Frames(200);
			Assert.Equal(2, level.PowerWheelCharges);

			// a group of more than ten goes too
			BallDescriptor[] eleven = Row(BallRenderer.BallType.Ball2, 11, new Vector3(-10, -3, 0));
			Assert.All(eleven, b => Assert.Equal(BallRenderer.BallState.Particle, b.State));
		}

		[Fact]
		public void FrozenAndLockedMarblesLoseOneStateAMatch()
		{
			Play("Koi", 0);
			BallDescriptor[] row = Row(BallRenderer.BallType.Ball1, 3, new Vector3(-4, 0, 0));
			BallDescriptor[] frozen = new BallDescriptor[3];
			for (int i = 0; i < 3; i++)
			{
				frozen[i] = Marble(BallRenderer.BallType.Ball2, new Vector3(-4 + 1.9f * i, -3, 0));
				frozen[i].State = BallRenderer.BallState.Frozen;
			}
			frozen[2].State = BallRenderer.BallState.Locked2;
			// Touching makes one match of the three: each steps down once, so Frozen becomes
			// Active and Locked2 becomes Locked.
			Touch(frozen[2], frozen[1]);
			Assert.Equal(BallRenderer.BallState.Active, frozen[0].State);
			Assert.Equal(BallRenderer.BallState.Locked, frozen[2].State);
			// The second match clears the now active marbles, while the Locked one only steps down
			// to Active.
			Touch(frozen[2], frozen[1]);
			Assert.Equal(BallRenderer.BallState.Particle, frozen[0].State);
			Assert.Equal(BallRenderer.BallState.Active, frozen[2].State);
			Assert.Equal(BallRenderer.BallState.Particle, row[0].State);
		}

		[Fact]
		public void MatchedPowerUpsGoToTheStockAndARedropRefillsTheJar()
		{
			Play("Koi", 1);
			BallEmitter[] dragons = Dragons();
			Frames(120, 0.02f);
			int inJar = marbles.GetNumActiveBalls();
			// The level starts with one bomb piece; matching three bombs adds one bomb to the
			// stock and uses up the piece.
			Assert.Equal(1, GameDB.Instance.NumBombPieces);

			Row(BallRenderer.BallType.Bomb, 3, new Vector3(-4, -6, 0));
			Assert.Equal(1, GameState.PowerupBombs);
			Assert.Equal(0, GameDB.Instance.NumBombPieces);

			Row(BallRenderer.BallType.BallDrop, 3, new Vector3(-4, -9, 0));
			Frames(300, 0.02f);
			// Matching drop marbles makes a new wave: the jar gains 2 × (NumBalls / 2) with
			// integer division, for example 6 for NumBalls 7, and each dragon's dropWave becomes
			// 2.
			Assert.Equal(inJar + 2 * (GameDB.Instance.NumBalls / 2), marbles.GetNumActiveBalls());
			Assert.All(dragons, d => Assert.Equal(2, d.dropWave));
		}
	}
}
