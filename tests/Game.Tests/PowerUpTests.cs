/*
 * Checks the power-ups in a level: the bomb, fire, lightning, hourglass and power wheel buttons,
 * what each does to the marbles around a tap, and when the buttons are off. Button builds a
 * power-up button and gives it a stock counter if its type has one, and Tap turns a marble's
 * position into a click on the play field. Stocks are set on GameState before the button is
 * clicked, then the marble on which the effect is centred is tapped.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PowerUpTests : LevelScene
	{
		/// <summary>A power-up button along the bottom, with its stock counter.</summary>
		GameObject Button(System.Type type, float x)
		{
			GameObject button = Build(type.Name, typeof(MeshCollider), type);
			button.transform.position = new Vector3(x, -4.5f, 0);
			// Only button types with a field named counterObj get a counter child; for the rest
			// the lookup returns null and nothing is set.
			System.Reflection.FieldInfo counter = type.GetField("counterObj");
			if (counter != null) counter.SetValue(button.GetComponent(type), Child(button, "Count", typeof(TextMesh), typeof(LocalizeText)));
			button.active = true;
			// 60 frames let the button start and read its stock before it is returned.
			Frames(60);
			return button;
		}

		/// <summary>The player taps the marble: a press and release on the play field over it.</summary>
		void Tap(BallDescriptor ball)
		{
			Vector3 p = ball.transform.position;
			// The marble's x, in [-playAreaWidth, playAreaWidth], and y, in [-18, 18], become
			// fractions 0 to 1 on the play field; for example with playAreaWidth 10, x = -4 gives
			// 0.3 and y = 0 gives 0.5.
			Vector2 uv = new Vector2((p.x + drop.playAreaWidth) / (2 * drop.playAreaWidth), (p.y + 18) / 36);
			Vector3 size = playField.transform.localScale;
			// The fractions are placed on the play field's world rectangle and turned into screen
			// coordinates for the click.
			Vector3 world = playField.transform.position + new Vector3((uv.x - 0.5f) * size.x, (uv.y - 0.5f) * size.y, 0);
			Click(OnScreen(world));
		}

		[Fact]
		public void TheBombPushesAndUnlocksTheMarblesAroundTheTappedOne()
		{
			Play("Koi", 0);
			GameState.PowerupBombs = 1;
			// Multiplier 3 is set so that the bomb's reset to 1 can be seen.
			level.ScoreMultiplier = 3;
			BallDescriptor target = Marble(BallRenderer.BallType.Ball1, new Vector3(-4, 0, 0));
			BallDescriptor locked = Marble(BallRenderer.BallType.Ball2, new Vector3(-1, 0, 0));
			locked.State = BallRenderer.BallState.Locked2;
			BallDescriptor far = Marble(BallRenderer.BallType.Ball2, new Vector3(8, 0, 0));
			BallDescriptor[] chain = new BallDescriptor[4];
			for (int i = 0; i < 4; i++)
			{
				chain[i] = Marble(BallRenderer.BallType.Ball3, new Vector3(-4, -2.5f * (i + 1), 0));
				chain[i].State = BallRenderer.BallState.Locked;
			}
			int bombadier = Bombadier.Instance.Count;
			GameObject bomb = Button(typeof(ButtonBomb), -5);

			Click(bomb);
			// The bomb button waits for a tap; tapping the target ends the wait.
			Assert.True(MultiTouchEffect.Instance.IsEffectActive);
			Tap(target);
			Assert.False(MultiTouchEffect.Instance.IsEffectActive);
			// The Locked2 marble three units away drops to Locked and is pushed right faster than
			// 10, the far one 12 units away is untouched, one bomb is used up and Bombadier counts
			// one.
			Assert.Equal(BallRenderer.BallState.Locked, locked.State);
			Assert.True(locked.rigidbody.velocity.x > 10);
			Assert.Equal(Vector3.zero, far.rigidbody.velocity);
			Assert.Equal(0, GameState.PowerupBombs);
			Assert.Equal(bombadier + 1, Bombadier.Instance.Count);
			Assert.Equal(1, level.ScoreMultiplier);

			// the melt spreads, a step every explodeRate, from marble to marble within bombRange
			Assert.Equal(BallRenderer.BallState.Locked, chain[3].State);
			Frames(120);
			// The chain's marbles are 2.5 units apart, so the farthest, 10 units below the target,
			// is reached only by spreading and has melted to Active after 120 frames.
			Assert.Equal(BallRenderer.BallState.Active, chain[3].State);

			// with none left the button is off
			Frames(1);
			Assert.False(bomb.GetComponent<ButtonBomb>().IsActive);
		}

		[Fact]
		public void FireThawsFrozenMarblesAroundTheTappedOne()
		{
			Play("Koi", 0);
			GameState.PowerupFire = 1;
			BallDescriptor target = Marble(BallRenderer.BallType.Ball1, new Vector3(-4, 0, 0));
			BallDescriptor frozen = Marble(BallRenderer.BallType.Ball2, new Vector3(-1, 0, 0));
			frozen.State = BallRenderer.BallState.Frozen;
			BallDescriptor far = Marble(BallRenderer.BallType.Ball2, new Vector3(8, 0, 0));
			far.State = BallRenderer.BallState.Frozen;
			BallDescriptor near = Marble(BallRenderer.BallType.Ball2, new Vector3(-4, -6, 0));
			BallDescriptor next = Marble(BallRenderer.BallType.Ball2, new Vector3(-4, -8.5f, 0));
			near.State = next.State = BallRenderer.BallState.Frozen;
			GameObject fire = Button(typeof(ButtonFire), -5);
			Click(fire);
			Tap(target);
			// The frozen marble three units away thaws at once, while the one 12 units away stays
			// frozen.
			Assert.Equal(BallRenderer.BallState.Active, frozen.State);
			Assert.Equal(BallRenderer.BallState.Frozen, far.State);
			Assert.Equal(0, GameState.PowerupFire);
			// the melt spreads to a frozen marble beside a thawed one
			Frames(60);
			// next is 2.5 units below near, so it thaws by spreading, while far still stays
			// frozen.
			Assert.Equal(BallRenderer.BallState.Active, next.State);
			Assert.Equal(BallRenderer.BallState.Frozen, far.State);
		}

		[Fact]
		public void LightningRemovesEveryMarbleOfTheTappedType()
		{
			Play("Koi", 0);
			GameState.PowerupLightning = 1;
			BallDescriptor[] blues = { Marble(BallRenderer.BallType.Ball3, new Vector3(-4, 0, 0)), Marble(BallRenderer.BallType.Ball3, new Vector3(3, -2, 0)), Marble(BallRenderer.BallType.Ball3, new Vector3(8, 4, 0)) };
			BallDescriptor other = Marble(BallRenderer.BallType.Ball4, new Vector3(0, 0, 0));
			GameObject lightning = Button(typeof(ButtonLightning), -5);
			Click(lightning);
			Tap(blues[0]);
			// The stock is spent on the tap, before the marbles are gone.
			Assert.Equal(0, GameState.PowerupLightning);
			// the orb is drawn from its square cell of the atlas
			Frames(10);
			Vector2[] uv = ((LightningEffect)Object.FindObjectOfType(typeof(LightningEffect))).GetComponent<MeshFilter>().mesh.uv;
			// The orb's UV width and height are equal, so its cell is square.
			Assert.Equal(0.1894531f, uv[1].x - uv[0].x, 4);
			Assert.Equal(0.1894531f, uv[2].y - uv[1].y, 4);
			Frames(140);
			// After 150 frames all three marbles of the tapped type are gone, wherever they lay,
			// and the other type stays.
			Assert.All(blues, b => Assert.NotEqual(BallRenderer.BallState.Active, b.State));
			Assert.Equal(BallRenderer.BallState.Active, other.State);
			Assert.Equal(0, marbles.GetNumBallsOfType(BallRenderer.BallType.Ball3));
		}

		[Fact]
		public void TheHourglassAddsItsBoostAndIsOffWithUnlimitedTime()
		{
			Play("Koi", 0);
			GameState.PowerupHourglass = 1;
			GameObject hourglass = Button(typeof(ButtonHourglass), -5);
			Click(hourglass);
			// The boost adds 60 to the 240 seconds, giving 300.
			Assert.Equal(240 + 60, level.GameDuration);
			Assert.Equal(0, GameState.PowerupHourglass);

			GameState.PowerupHourglass = 1;
			GameState.IsUnlimitedTime.Value = true;
			Frames(1);
			// With unlimited time the button is off even with stock, and clicking it leaves 300.
			Assert.False(hourglass.GetComponent<ButtonHourglass>().IsActive);
			Click(hourglass);
			Assert.Equal(300, level.GameDuration);
		}

		[Fact]
		public void TheChargedWheelZapsMarblesAndPebblesOrGrabsAPowerUp()
		{
			Play("Koi", 0);
			// Ten marbles of types Ball1 to Ball4, two units apart, and one pebble; with no charge
			// the wheel does nothing, so 11 stay active.
			for (int i = 0; i < 10; i++) Marble(BallRenderer.BallType.Ball1 + i % 4, new Vector3(-8 + 2 * i, 0, 0));
			Marble(BallRenderer.BallType.Pebble, new Vector3(0, -4, 0));
			GameObject wheel = Button(typeof(ButtonPowerWheel), 5);
			wheel.GetComponent<ButtonPowerWheel>().blastPrefab = Prefab("Blast");
			Click(wheel);
			Assert.Equal(11, marbles.GetNumActiveBalls());

			level.PowerWheelCharges = 5;
			int powerUser = PowerUser.Instance.Count;
			Click(wheel);
			// A zap spends every charge and counts one PowerUser.
			Assert.Equal(0, level.PowerWheelCharges);
			Assert.Equal(powerUser + 1, PowerUser.Instance.Count);
			Frames(300);
			// four picks (the pebble may be one of them), and the pebble; the drop controller's
			// marbles are new ones
			Assert.Equal(0, marbles.GetNumBallsOfType(BallRenderer.BallType.Pebble));
			// The drop controller's current and next marbles are new ones, so they are taken off
			// the count; four picks, one of which may be the pebble, leave 6 or 7 of the ten.
			int queued = (drop.dropBall ? 1 : 0) + (drop.nextBall ? 1 : 0);
			Assert.InRange(marbles.GetNumStandardBalls() - queued, 10 - 4, 10 - 3);

			// a power-up marble in the jar is grabbed into the stock
			Marble(BallRenderer.BallType.Fire, new Vector3(0, 4, 0));
			// With a fire marble in the jar the wheel grabs it into the stock instead of zapping.
			level.PowerWheelCharges = 4;
			int grabber = Grabber.Instance.Count;
			Click(wheel);
			Frames(300);
			Assert.Equal(1, GameState.PowerupFire);
			Assert.Equal(0, marbles.GetNumBallsOfType(BallRenderer.BallType.Fire));
			Assert.Equal(grabber + 1, Grabber.Instance.Count);
			Assert.Equal(powerUser + 2, PowerUser.Instance.Count);
		}

		[Fact]
		public void ThePowerUpsAreOffInFreestyleWithoutAStoreAndAfterTheGame()
		{
			Managers();
			GameDB.Instance.SetFreestylePlay(0);
			Play("Koi", 0);
			GameDB.Instance.SetFreestylePlay(0);
			GameState.PowerupFire = 1;
			ButtonFire fire = Button(typeof(ButtonFire), -5).GetComponent<ButtonFire>();
			Assert.True(fire.IsActive);
			// With the store unavailable the fire button is off; availability is restored in
			// finally so later tests have a store.
			RENVEVIATestStore.Instance.SetAvailable(false);
			try
			{
				Frames(1);
				Assert.False(fire.IsActive);
			}
			finally
			{
				RENVEVIATestStore.Instance.SetAvailable(true);
			}

			// the jar is empty: the freestyle game is over
			Frames(11, 1f);
			drop.IsGameRunning = true;
			Frames(2);
			Assert.True(drop.IsGameOver());
			Assert.False(fire.IsActive);
		}

		[Fact]
		public void TheWheelShowsThePowerUpItWouldGrab()
		{
			Play("Koi", 0);
			GameObject wheel = Build("Wheel Charge", typeof(MeshFilter), typeof(MeshRenderer), typeof(PowerWheelTextureCharge));
			PowerWheelTextureCharge charge = wheel.GetComponent<PowerWheelTextureCharge>();
			charge.bombObject = Child(wheel, "Bomb", typeof(MeshRenderer), typeof(AnimateZoomFade));
			charge.fireObject = Child(wheel, "Fire", typeof(MeshRenderer), typeof(AnimateZoomFade));
			charge.hourglassObject = Child(wheel, "Hourglass", typeof(MeshRenderer), typeof(AnimateZoomFade));
			charge.lightningObject = Child(wheel, "Lightning", typeof(MeshRenderer), typeof(AnimateZoomFade));
			charge.percentObject = Child(wheel, "Percent");
			charge.percentText = Child(wheel, "Percent Text", typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();
			wheel.active = true;
			level.PowerWheelCharges = 4;
			Frames(60);
			Assert.False(charge.bombObject.active);
			// Four charges show as 50%, so a full wheel is eight.
			Assert.Equal("50%", charge.percentText.Text);

			// a bomb marble in the jar: its icon fades in, the others stay out
			Marble(BallRenderer.BallType.Bomb, new Vector3(0, 0, 0));
			Frames(10);
			Assert.True(charge.bombObject.active);
			// Ten frames in, the bomb icon is only partly faded in; by 70 it is fully opaque, and
			// the fire icon stays off.
			Assert.InRange(charge.bombObject.renderer.material.color.a, 0.01f, 0.99f);
			Frames(60);
			Assert.Equal(1f, charge.bombObject.renderer.material.color.a, 3);
			Assert.False(charge.fireObject.active);

			// the charge shows as a percentage of eight when nothing is to grab
			level.PowerWheelCharges = 4;
			// Freeing the bomb leaves nothing to grab, so the icon goes and the percentage shows
			// again.
			marbles.FreeBall(System.Array.Find(marbles.GetAllUsedBalls(), b => b.BallType == BallRenderer.BallType.Bomb));
			Frames(60);
			Assert.False(charge.bombObject.active);
			Assert.True(charge.percentObject.active);
		}
	}
}
