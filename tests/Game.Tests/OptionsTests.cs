/*
 * Checks the options controls: the resolution slider and full-screen checkbox take effect when the
 * dialog closes and again at the next start, and the drop speed slider, orientation lock and laser
 * toggle are set and kept. Restart quits and rebuilds the first scene, stepping frames of 0.05 s
 * until the main menu has loaded or 300 frames (15 s) have passed.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class OptionsTests : Scene
	{
		static Vector3 At(GameObject go, float u)
		{
			// Point at fraction u across the object's width: u = 0 is the left edge, 0.5 the
			// centre and 1 the right edge; for example position x 1 and scale 4 with u = 1 gives x
			// 3. It is then turned into screen coordinates.
			Vector3 world = go.transform.position + new Vector3((u - 0.5f) * go.transform.localScale.x, 0, 0);
			return OnScreen(world);
		}

		void Restart()
		{
			Quit();
			FirstScene.Build();
			for (int i = 0; i < 300 && Application.loadedLevelName != "mainmenu"; i++) Frames(1, 0.05f);
		}

		[Fact]
		public void TheChosenResolutionAppliesWhenTheDialogClosesAndAtTheNextStart()
		{
			Managers();
			// a window of no listed size
			Screen.SetResolution(1280, 768, false);
			Frames(1);
			GameObject dialog = Build("Options");
			GameObject slider = Child(dialog, "Resolution", typeof(MeshCollider), typeof(ResolutionSlider));
			slider.transform.position = new Vector3(0, 2, 0);
			// its right end under the pixel column 768
			slider.transform.localScale = new Vector3(2 * Camera.mainCamera.ScreenToWorldPoint(new Vector3(768, 0, 0)).x, 1, 1);
			ResolutionSlider resolution = slider.GetComponent<ResolutionSlider>();
			resolution.sliderButton = Child(slider, "Knob");
			resolution.resolutionText = Child(slider, "Text", typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();
			GameObject full = Child(dialog, "Full Screen", typeof(MeshRenderer), typeof(MeshCollider), typeof(ButtonFullscreen));
			full.transform.position = new Vector3(0, -2, 0);
			resolution.windowedState = full.GetComponent<ButtonFullscreen>();
			dialog.active = true;
			Frames(1);
			Assert.Equal("1280x800", resolution.resolutionText.Text);

			// a press slid off the checkbox onto the slider changes nothing; a press at the
			// slider's right end picks the top resolution; a click ticks the checkbox
			EngineHost.SetMouse(At(full, 0.5f), true);
			Frames(2);
			EngineHost.SetMouse(At(slider, 0.5f), true);
			Frames(1);
			EngineHost.SetMouse(At(slider, 0.5f), false);
			Frames(1);
			Assert.False(resolution.windowedState.ClickState);
			// A click at pixel column 768 is the slider's right end, which picks the top
			// resolution 1920x1080.
			Click(new Vector3(768, OnScreen(slider.transform.position).y, 0));
			Assert.Equal("1920x1080", resolution.resolutionText.Text);
			Click(full);
			Assert.True(resolution.windowedState.ClickState);
			// The screen keeps 1280 while the dialog is open; the choice and full screen are
			// applied only once it is destroyed.
			Assert.Equal(1280, Screen.width);

			Object.Destroy(dialog);
			Frames(1);
			Assert.Equal(1920, Screen.width);
			Assert.Equal(1080, Screen.height);
			Assert.True(Screen.fullScreen);

			// The chosen resolution and full screen are restored at the next start.
			Restart();
			Assert.Equal(1920, Screen.width);
			Assert.True(Screen.fullScreen);
		}

		[Fact]
		public void DropSpeedOrientationLockAndLaserAreSetAndKept()
		{
			Managers();
			GameObject bar = Build("Drop Speed", typeof(ScrollBar));
			ScrollBar speed = bar.GetComponent<ScrollBar>();
			speed.action = ScrollBar.ScrollState.DropSpeed;
			speed.dir = ScrollBar.Direction.Horizontal;
			speed.MouseMin = -2;
			speed.MouseMax = 2;
			speed.ScrollButton = Child(bar, "Knob", typeof(MeshCollider));
			GameObject orientation = Build("Lock", typeof(MeshRenderer), typeof(MeshCollider), typeof(ButtonOrientationLock));
			orientation.transform.position = new Vector3(-3, -3, 0);
			GameObject laser = Build("Laser", typeof(MeshRenderer), typeof(MeshCollider), typeof(ButtonToggleLaser));
			laser.transform.position = new Vector3(3, -3, 0);
			bar.active = orientation.active = laser.active = true;
			Frames(1);
			// The default gravity is the standard -9.81.
			Assert.Equal(-9.81f, Physics.gravity.y, 3);

			// Dragging the knob from 0 to MouseMax (2), the slider's maximum, sets gravity to -36.
			Drag(Vector3.zero, new Vector3(2, 0, 0));
			Assert.Equal(-36f, Physics.gravity.y, 3);

			Click(orientation);
			Click(laser);
			Assert.True(GameState.Instance.LockOrientation);
			Assert.False(Screen.autorotateToPortrait);
			Assert.True(GameState.Instance.UseLaserPointer);

			Restart();
			// After a restart gravity, the orientation lock and the laser are kept, and a new lock
			// button starts ticked.
			Assert.Equal(-36f, Physics.gravity.y, 3);
			Assert.False(Screen.autorotateToPortrait);
			Assert.True(GameState.Instance.UseLaserPointer);
			GameObject lockAgain = Build("Lock", typeof(MeshRenderer), typeof(MeshCollider), typeof(ButtonOrientationLock));
			lockAgain.active = true;
			Frames(1);
			Assert.True(lockAgain.GetComponent<ButtonOrientationLock>().ClickState);
		}
	}
}
