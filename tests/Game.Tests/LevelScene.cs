/*
 * Builds a playable marble level for tests on top of the scene base. Play picks the puzzle and
 * level in GameDB, loads simplebowl and waits a frame for the load. It then builds and wires by
 * hand the renderer, effects, level state, drop controller, touch, power and puzzle objects that
 * the level's scripts expect, and runs one more frame. Dragons, Marble, Touch and Row add emitters
 * and marbles and stand in for physics contacts. Marble and Row need Play to have run first, since
 * they use the renderer it stores.
 */
using UnityEngine;

namespace Game.Tests
{
	/// <summary>The game level ("simplebowl") as its scene holds it, built for GameDB's current level.</summary>
	public abstract class LevelScene : Scene
	{
		/// <summary>
		/// These are set by Play and read by derived tests; they stay null until Play runs.
		/// </summary>
		protected BallRenderer marbles;
		protected LevelState level;
		protected DropController drop;
		protected GameObject playField;

		/// <summary>Loads the level from the map's choice of puzzle and level.</summary>
		protected void Play(string puzzle, int index)
		{
			// Managers runs only when no GameDB exists yet, so Play can follow an earlier Managers
			// call without repeating it.
			if (!GameDB.Instance) Managers();
			GameDB.Instance.SetPuzzle(puzzle);
			GameDB.Instance.SetLevelDB(index);
			Application.LoadLevel("simplebowl");
			// The stub Scene applies a pending load at a frame's end and then destroys root
			// objects not kept on load, so the level's objects are built only after this frame.
			Frames(1);

			GameObject marble = Prefab("Marble", typeof(BallDescriptor), typeof(Rigidbody), typeof(MeshCollider));
			GameObject renderer = Build("Ball Renderer", typeof(BallRenderer));
			marbles = renderer.GetComponent<BallRenderer>();
			marbles.ballObject = marble;
			marbles.forwardMarbleLayerRenderer = Child(renderer, "Forward Marbles", typeof(BallRendererAssistant)).GetComponent<BallRendererAssistant>();
			// Each object is wired before active is set to true, so its scripts find their fields
			// filled when it is activated.
			renderer.active = true;
			GameObject effectsObject = Build("Effects", typeof(EffectRenderer));
			EffectRenderer effects = effectsObject.GetComponent<EffectRenderer>();
			effects.scoreChingPrefab = Prefab("Ching", typeof(TextMesh), typeof(MeshRenderer), typeof(CCText), typeof(ScoreChing));
			effects.specialMarbleTrackerPrefab = Prefab("Special Marble", typeof(SpecialMarbleTracker));
			GameObject pulse = Prefab("Pulse", typeof(PuzzlePieceTracer));
			PuzzlePieceTracer tracer = pulse.GetComponent<PuzzlePieceTracer>();
			tracer.splineObj = Child(pulse, "Path", typeof(BSplineObject)).GetComponent<BSplineObject>();
			tracer.splineObj.buildMesh = false;
			tracer.splineObj.controlPoints = new Vector3[] { Vector3.zero, Vector3.right };
			tracer.pulseList = new BSplineTrailRender[2];
			for (int i = 0; i < 2; i++) tracer.pulseList[i] = Child(pulse, "Trail", typeof(BSplineTrailRender)).GetComponent<BSplineTrailRender>();
			effects.pulsePrefabs = new GameObject[] { pulse, pulse, pulse, pulse };
			effectsObject.active = true;

			GameObject levelObject = Build("Level", typeof(LevelState));
			level = levelObject.GetComponent<LevelState>();
			level.JarPrefabs = new GameObject[] { Prefab("Jar"), Prefab("Jar") };
			level.JarColliderPrefabs = new GameObject[] { Prefab("Jar Collider"), Prefab("Jar Collider") };
			level.PuzzlePrefabs = new GameObject[] { Prefab("Puzzle Image") };
			level.puzzleCenter = Child(levelObject, "Puzzle Center");
			GameObject achievement = Prefab("Achievement", typeof(ShowAchievement));
			achievement.GetComponent<ShowAchievement>().text = Child(achievement, "Title", typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>();
			achievement.GetComponent<ShowAchievement>().sprite = Child(achievement, "Icon", typeof(MeshRenderer));
			level.showAchievementPrefab = achievement;
			levelObject.active = true;

			GameObject dropObject = Build("Drop Controller", typeof(DropController));
			drop = dropObject.GetComponent<DropController>();
			playField = Build("Play Field", typeof(MeshCollider));
			playField.transform.position = new Vector3(0, 3, 0);
			playField.transform.localScale = new Vector3(10, 4, 1);
			playField.active = true;
			drop.playField = playField;
			drop.nextDropPos = new GameObject("Next Marble");
			drop.nextDropPos.transform.position = new Vector3(6, -3, 0);
			drop.gameCenterObject = dropObject;
			drop.timeUpLosePrefab = Prefab("Time Up");
			drop.tipBuyPowerPrefab = drop.tipUsePowerPrefab = drop.tipUseHourglassPrefab = drop.tipBuyHourglassPrefab = drop.tipBuyUnlimitedTimePrefab = Prefab("Tip");
			drop.scoresheetPrefab = Prefab("Scoresheet", typeof(Scoresheet));
			Scoresheet sheet = drop.scoresheetPrefab.GetComponent<Scoresheet>();
			sheet.finalButton = Child(drop.scoresheetPrefab, "Finish Puzzle", typeof(MeshCollider), typeof(ButtonFinishPuzzle));
			sheet.mapButton = Child(drop.scoresheetPrefab, "Map", typeof(MeshCollider), typeof(ButtonMap));
			foreach (string label in new[] { "scorenumber", "timebonus", "powerwheelbonus", "totalscore" })
				Child(drop.scoresheetPrefab, label, typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>().textID = label;
			drop.InGameMenu = Prefab("In-Game Menu", typeof(DialogController), typeof(PauseGame));
			// The Resume button is tied to the menu's own DialogController.
			Child(drop.InGameMenu, "Resume", typeof(MeshCollider), typeof(ButtonCloseDialog)).GetComponent<ButtonCloseDialog>().controller = drop.InGameMenu.GetComponent<DialogController>();
			dropObject.active = true;

			GameObject touch = Build("Touch Effect", typeof(MultiTouchEffect));
			MultiTouchEffect effect = touch.GetComponent<MultiTouchEffect>();
			effect.playField = playField;
			effect.bombNotifyPrefab = effect.fireNotifyPrefab = effect.lightningNotifyPrefab = Prefab("Tap a Marble");
			touch.active = true;
			GameObject power = Build("Power Area", typeof(PowerArea));
			PowerArea area = power.GetComponent<PowerArea>();
			area.powerAreaObject = Child(power, "Power Wheel");
			area.bombObject = Child(power, "Bomb");
			area.fireObject = Child(power, "Fire");
			area.hourglassObject = Child(power, "Hourglass");
			area.lightningObject = Child(power, "Lightning");
			power.active = true;
			Build("Lightning", typeof(LightningEffect)).active = true;
			GameObject puzzleObject = Build("Puzzle", typeof(PuzzleMgr));
			puzzleObject.GetComponent<PuzzleMgr>().pieces = new GameObject[0];
			puzzleObject.active = true;
			// The stub sends Start to live behaviours not yet started at the head of a frame, so
			// this frame starts every script built above before the test acts.
			Frames(1);
		}

		/// <summary>The two dragons that drop the level's marbles into the jar, left and right, in their sliders.</summary>
		protected BallEmitter[] Dragons()
		{
			BallEmitter[] dragons = new BallEmitter[2];
			for (int i = 0; i < 2; i++)
			{
				// Index 0 is the left dragon at x -8, which drops at x -4; index 1 mirrors it on
				// the right.
				GameObject go = Build(i == 0 ? "Left Dragon" : "Right Dragon", typeof(BallEmitter));
				go.transform.position = new Vector3(i == 0 ? -8 : 8, 10, 0);
				dragons[i] = go.GetComponent<BallEmitter>();
				dragons[i].leftSide = i == 0;
				dragons[i].dropPoint = new Vector3(i == 0 ? -4 : 4, 12, 0);
				dragons[i].dragonSlider = new GameObject("Slider");
				dragons[i].smokeEmitObject = Child(go, "Smoke");
				go.active = true;
			}
			// One frame lets both emitters start before they are returned.
			Frames(1);
			return dragons;
		}

		/// <summary>A marble of that type placed in the jar at pos.</summary>
		protected BallDescriptor Marble(BallRenderer.BallType type, Vector3 pos)
		{
			// The marble is allocated already Active, and the frame that follows lets its scripts
			// start.
			BallDescriptor ball = marbles.AllocateBall(type, pos, BallRenderer.BallState.Active);
			Frames(1);
			return ball;
		}

		/// <summary>The engine's part: the marble touches another, and each is told.</summary>
		protected static void Touch(BallDescriptor a, BallDescriptor b)
		{
			// Each marble gets its own OnCollisionEnter naming the other, and the frame after lets
			// the scripts act on both.
			EngineHost.SendPhysicsMessage(a.gameObject, "OnCollisionEnter", b.gameObject);
			EngineHost.SendPhysicsMessage(b.gameObject, "OnCollisionEnter", a.gameObject);
			Frames(1);
		}

		/// <summary>count marbles of a type in a touching row, matched by the last one's landing.</summary>
		protected BallDescriptor[] Row(BallRenderer.BallType type, int count, Vector3 start)
		{
			BallDescriptor[] row = new BallDescriptor[count];
			// Marbles are 1.9 apart along x, so from start (-4, 0, 0) a row of four lies at x -4,
			// -2.1, -0.2 and 1.7.
			for (int i = 0; i < count; i++) row[i] = Marble(type, start + Vector3.right * (1.9f * i));
			// Only the last two marbles are touched; count must be at least 2, or row[count - 2]
			// is out of range.
			Touch(row[count - 1], row[count - 2]);
			return row;
		}
	}
}
