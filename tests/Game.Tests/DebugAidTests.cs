/*
 * Checks two debugging aids. An item limited to the iPhone platform is destroyed at start unless
 * the custom option SimulateiOS is set. The frame-rate counter on a camera hides its text outside
 * a pre-release build and shows a reading ending in " fps" inside one.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class DebugAidTests : Scene
	{
		[Fact]
		public void SimulatedIOSKeepsIPhoneOnlyItems()
		{
			Managers();
			GameObject iphone = Build("iPhone Only", typeof(PlatformSpecificItem));
			iphone.GetComponent<PlatformSpecificItem>().supported = new[] { RuntimePlatform.IPhonePlayer };
			iphone.active = true;
			Frames(1);
			// A destroyed object compares false through UnityEngine.Object's bool conversion, so
			// this checks that the item was destroyed.
			Assert.False(iphone);

			GameState.Instance.customOptions = new MasterBlaster.Database();
			GameState.Instance.customOptions.SetBoolValue("SimulateiOS", true);
			iphone = Build("iPhone Only", typeof(PlatformSpecificItem));
			iphone.GetComponent<PlatformSpecificItem>().supported = new[] { RuntimePlatform.IPhonePlayer };
			iphone.active = true;
			Frames(1);
			Assert.True(iphone);
		}

		[Fact]
		public void TheFpsCounterShowsInAPreReleaseBuildOnly()
		{
			Managers();
			GameObject counter = Build("FPS", typeof(TextMesh));
			GameObject camera = Build("Camera", typeof(Camera), typeof(rtFPS));
			camera.GetComponent<rtFPS>().text = counter.GetComponent<TextMesh>();
			counter.active = camera.active = true;
			Frames(1);
			Assert.False(counter.active);

			ApplicationState.Instance.IsPreRelease = true;
			try
			{
				counter.active = true;
				Frames(60, 0.02f);
				Assert.True(counter.active);
				Assert.EndsWith(" fps", counter.GetComponent<TextMesh>().text);
			}
			finally
			{
				// IsPreRelease is restored even when an assertion fails, so later tests see the
				// default.
				ApplicationState.Instance.IsPreRelease = false;
			}
		}
	}
}
