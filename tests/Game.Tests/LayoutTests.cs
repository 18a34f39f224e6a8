/*
 * Exercises layout and input widgets in the stub engine. The screen test changes the resolution
 * and checks the display style reported, then the position, scale and camera aspect that follow
 * from it. The GUI tests click and drag through the GUI manager. They check the messages buttons
 * get, modal ownership, inactive buttons, a virtual window that forwards a click through another
 * camera, and a scroll area. Two more check a spinning transform and the texture coordinates of a
 * slider-style progress bar.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class LayoutTests : Scene
	{
		[Fact]
		public void TheScreenIsClassifiedAndTheLayoutFollowsIt()
		{
			Managers();
			GameObject panel = Build("Panel", typeof(AutoPosition), typeof(AutoScalar));
			AutoPosition position = panel.GetComponent<AutoPosition>();
			position.landscapeHD = new Vector3(1, 0, 0);
			position.landscape169 = new Vector3(2, 0, 0);
			position.portraitHD = new Vector3(3, 0, 0);
			AutoScalar scale = panel.GetComponent<AutoScalar>();
			scale.baselineScale = Vector3.one;
			scale.landscape169 = new Vector3(2, 2, 1);
			GameObject view = Build("View", typeof(Camera), typeof(CameraAspect));
			panel.active = view.active = true;
			Frames(1);
			// At the starting resolution the style is 4:3 landscape, and the panel takes its
			// landscapeHD position.
			Assert.Equal(ScreenManager.DisplayStyle.Landscape43, ScreenManager.GetDisplayStyle);
			Assert.Equal(new Vector3(1, 0, 0), panel.transform.position);
			Assert.Equal(1.3f, view.camera.aspect, 3);

			// 1920 by 1080 is 16:9, so both the landscape169 position and the landscape169 scale
			// apply.
			Screen.SetResolution(1920, 1080, true);
			Frames(1);
			Assert.Equal(ScreenManager.DisplayStyle.Landscape169, ScreenManager.GetDisplayStyle);
			Assert.Equal(new Vector3(2, 0, 0), panel.transform.position);
			Assert.Equal(new Vector3(2, 2, 1), panel.transform.localScale);

			// 768 by 1024 is taller than wide, which gives 4:3 portrait, the portraitHD position
			// and an aspect of 1.5.
			Screen.SetResolution(768, 1024, false);
			Frames(1);
			Assert.Equal(ScreenManager.DisplayStyle.Portrait43, ScreenManager.GetDisplayStyle);
			Assert.False(Utils.IsLandscape);
			Assert.Equal(new Vector3(3, 0, 0), panel.transform.position);
			Assert.Equal(1.5f, view.camera.aspect, 3);
		}

		/// <summary>A button that records what the GUI manager tells it.</summary>
		class Probe : PushButton
		{
			/// <summary>
			/// Each event is appended with a trailing space, so every expected string ends in one.
			/// </summary>
			public string events = "";
			public override void OnInputEnter(ref RaycastHit hit) { events += "enter "; base.OnInputEnter(ref hit); }
			public override void OnInputLeave() { events += "leave "; base.OnInputLeave(); }
			public override void OnInputPress() { events += "press "; base.OnInputPress(); }
			/// <summary>
			/// The base action is not called, so a click records "action" and does nothing else.
			/// </summary>
			public override void DoButtonAction() { events += "action "; }
		}

		[Fact]
		public void TheGuiManagerSendsEnterPressReleaseAndLeaveAndHonoursTheModalOwner()
		{
			Managers();
			GameObject a = Build("A", typeof(MeshCollider), typeof(Probe));
			a.transform.position = new Vector3(-3, 0, 0);
			GameObject b = Build("B", typeof(MeshCollider), typeof(Probe));
			b.transform.position = new Vector3(3, 0, 0);
			a.active = b.active = true;
			Frames(1);
			Click(a);
			// Moving the click to b sends a its leave, while b, still under the mouse, gets no
			// leave.
			Click(b);
			Assert.Equal("enter press action leave ", a.GetComponent<Probe>().events);
			Assert.Equal("enter press action ", b.GetComponent<Probe>().events);
			Assert.False(a.GetComponent<Probe>().IsHovering);

			// while b owns the input, a hears nothing
			GuiManager.Instance.SetModalOwner(b);
			Click(a);
			Assert.Equal("enter press action leave ", a.GetComponent<Probe>().events);
			GuiManager.Instance.SetModalOwner(null);
			// an inactive button does nothing on a click
			a.GetComponent<Probe>().IsActive = false;
			Click(a);
			Assert.Equal("enter press action leave enter press ", a.GetComponent<Probe>().events);
			Assert.False(a.GetComponent<Probe>().IsButtonPressed());
			// nor on its key
			a.GetComponent<Probe>().RespondToKeyPress = KeyCode.P;
			Key(KeyCode.P);
			Assert.Equal("enter press action leave enter press ", a.GetComponent<Probe>().events);
		}

		[Fact]
		public void ASpinTurnsAboutTheAxisItNames()
		{
			GameObject spinner = Build("Spinner", typeof(SimpleRotations));
			spinner.GetComponent<SimpleRotations>().RotationAxis = SimpleRotations.rotationaxis.XAxis;
			spinner.active = true;
			Frames(10);
			// After spinning about X, the local right axis still points along plus or minus x
			// while the up axis has moved.
			Vector3 axis = spinner.transform.rotation * Vector3.right;
			Assert.Equal(1f, Mathf.Abs(axis.x), 3);
			Assert.NotEqual(Vector3.up, spinner.transform.rotation * Vector3.up);
		}

		[Fact]
		public void ASliderBarShowsAsMuchOfItsImageAsItsProgress()
		{
			GameObject bar = Build("Bar", typeof(ProgressBarMesh));
			bar.GetComponent<ProgressBarMesh>().style = ProgressBarMesh.Style.Slider;
			bar.active = true;
			bar.GetComponent<ProgressBarMesh>().Progress = 0.25f;
			Frames(1);
			Vector2[] uv = bar.GetComponent<MeshFilter>().mesh.uv;
			// At progress 0.25 the slider maps the last quarter of the image, u from 0.75 to 1.
			Assert.Equal(0.75f, uv[0].x, 4);
			Assert.Equal(1f, uv[1].x, 4);
		}

		[Fact]
		public void AVirtualWindowPassesTheClickToTheButtonItShows()
		{
			Managers();
			GameObject view = new GameObject("Window Camera");
			view.transform.position = new Vector3(100, 0, -10);
			GameObject window = Build("Window", typeof(MeshCollider), typeof(VirtualWindow));
			window.transform.localScale = new Vector3(4, 4, 1);
			window.GetComponent<VirtualWindow>().cameraRedirect = view.AddComponent<Camera>();
			// a button on the virtual windows' layer, which the main camera does not see
			GameObject inside = Build("Inside", typeof(MeshCollider), typeof(Probe));
			// It lies beside the window camera at x 100, far from the window at the origin, so
			// only the redirected click can reach it.
			inside.transform.position = new Vector3(100.5f, 0.5f, 0);
			inside.layer = 10;
			window.active = inside.active = true;
			Frames(1);
			Click(window);
			Assert.Equal("enter press action ", inside.GetComponent<Probe>().events);
		}

		[Fact]
		public void AScrollAreaScrollsByTheDragAndItsActorFollows()
		{
			Managers();
			GameObject area = Build("Scroll", typeof(MeshCollider), typeof(ScrollArea));
			area.transform.localScale = new Vector3(4, 8, 1);
			ScrollArea scroll = area.GetComponent<ScrollArea>();
			GameObject content = Build("Content", typeof(ScrollActor));
			ScrollActor actor = content.GetComponent<ScrollActor>();
			actor.scrollArea = scroll;
			actor.endPos = new Vector3(0, 10, 0);
			scroll.IsScrollEnabled = true;
			area.active = content.active = true;
			Frames(1);
			Drag(new Vector3(0, -2, 0), new Vector3(0, 3, 0));
			// T is 0.5 after the drag, and the actor sits at T times endPos: 0.5 × (0, 10, 0) =
			// (0, 5, 0).
			Assert.Equal(0.5f, scroll.T, 3);
			Assert.Equal(new Vector3(0, 5, 0), content.transform.localPosition);
		}
	}
}
