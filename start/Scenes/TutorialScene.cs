using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// TutorialMission, the training ground PanelManager.StartTutorial loads: in the yard the player's
	/// spawn, two signs to look at (right, then left), two marks to drive through, a cardboard target to
	/// shoot and a farther one to shoot zoomed (each behind a blocker until its step); the gate in the
	/// yard's wall, the bridge behind it with the battle trigger at its end; in the field beyond, the
	/// three practice tanks behind a wall; the camera paths over the bridge and along the enemies, and
	/// TutorialScript with its references. Game (mode "Tutorial") adds UIScene, where BuildHud puts
	/// the tutorial overlays beside the match HUD.
	/// </summary>
	public static class TutorialScene
	{
		public const string Name = "TutorialMission";

		// The yard's wall with the gate, the far end of the bridge behind it, where the practice
		// tanks wait in the field beyond.
		const float GateZ = 100f, BridgeEndZ = 150f, EnemyZ = 230f;

		public static void Register()
		{
			Engine.RegisterScene(Name, Build);
		}

		static void Build()
		{
			MapScene.GameAndCamera(new Vector3(0, 30, -40));
			// The training ground, fenced all round.
			MapScene.Solid("Ground", null, new Vector3(0, -1, 100), new Vector3(300, 2, 450)).AddComponent<T4MObjSC>();
			MapScene.Solid("FenceBack", "LevelAsset", new Vector3(0, 10, -100), new Vector3(300, 20, 2));
			MapScene.Solid("FenceFront", "LevelAsset", new Vector3(0, 10, 300), new Vector3(300, 20, 2));
			MapScene.Solid("FenceLeft", "LevelAsset", new Vector3(-150, 10, 100), new Vector3(2, 20, 400));
			MapScene.Solid("FenceRight", "LevelAsset", new Vector3(150, 10, 100), new Vector3(2, 20, 400));
			MapScene.SpawnPoint("spawn", true, Vector3.zero, Quaternion.identity);

			GameObject go = Ui.Obj("TutorialScript", null);
			TutorialScript script = go.AddComponent<TutorialScript>();
			script.signs = new GameObject[0];

			// Step 1: a sign to the right, then one to the left; the crosshair's ray engages them too.
			PointingArrow[] arrows = new PointingArrow[4];
			script.lookObjects = new[]
			{
				Mark("LookRight", new Vector3(40, 3, 40), "TutorialObject", false, out arrows[0]),
				Mark("LookLeft", new Vector3(-40, 3, 40), "TutorialObject", false, out arrows[1]),
			};

			// Step 2: two marks straight ahead that vanish when driven through.
			PointingArrow unused;
			script.driveObjects = new[]
			{
				Mark("DriveMark1", new Vector3(0, 0, 25), "Untagged", true, out unused),
				Mark("DriveMark2", new Vector3(0, 0, 50), "Untagged", true, out unused),
			};

			// Steps 3 and 4: cardboard tanks in the yard, one near on the left and one farther on the
			// right (still in the cannon's range), each in a box that stops shells until its step.
			script.targetObjects1 = new[] { Target("Target1", new Vector3(-35, 0, GateZ - 15), out arrows[2], out script.targetObject1Blocker) };
			script.targetObjects2 = new[] { Target("Target2", new Vector3(50, 0, GateZ - 12), out arrows[3], out script.targetObject2Blocker) };
			script.pArrows = arrows;

			// Step 5: the yard's wall with the gate, opened by its animation, and the bridge from it over
			// to the field (its railings and the bank on both sides). The battle trigger at the end of
			// the bridge turns solid behind the player, so the fight stays in the field.
			MapScene.Solid("WallLeft", "LevelAsset", new Vector3(-85, 4, GateZ), new Vector3(150, 8, 2));
			MapScene.Solid("WallRight", "LevelAsset", new Vector3(85, 4, GateZ), new Vector3(150, 8, 2));
			script.Face_Gate = MapScene.Solid("Face_Gate", "LevelAsset", new Vector3(0, 4, GateZ), new Vector3(20, 8, 2));
			script.Face_Gate.AddComponent<Animation>().enabled = false;
			script.Face_Gate_BoxCollider = script.Face_Gate.GetComponent<BoxCollider>();
			float bridge = BridgeEndZ - GateZ;
			MapScene.Solid("RailingLeft", "LevelAsset", new Vector3(-11, 4, GateZ + bridge / 2), new Vector3(2, 8, bridge));
			MapScene.Solid("RailingRight", "LevelAsset", new Vector3(11, 4, GateZ + bridge / 2), new Vector3(2, 8, bridge));
			MapScene.Solid("BankLeft", "LevelAsset", new Vector3(-85, 4, BridgeEndZ), new Vector3(150, 8, 2));
			MapScene.Solid("BankRight", "LevelAsset", new Vector3(85, 4, BridgeEndZ), new Vector3(150, 8, 2));

			TutorialObject trigger = Mark("BattleTrigger", new Vector3(0, 0, BridgeEndZ - 10), "Untagged", true, out unused);
			trigger.tutorialScript = script;
			trigger.GetComponent<BoxCollider>().size = new Vector3(20, 6, 6);
			trigger.gameObject.SetActive(false);
			Ui.Label(trigger.transform, "Sign", 0, 6, "TutorialGate");
			script.battleTrigger = new[] { trigger };

			// Step 6: the practice tanks, behind a wall until the gate opens.
			script.practiceObjectViewBlocker = MapScene.Solid("PracticeBlocker", "LevelAsset", new Vector3(0, 4, EnemyZ - 30), new Vector3(120, 8, 2)).GetComponent<BoxCollider>();
			string[] tanks = { "MKVI", "M15_42", "KV-1" };
			script.practiceObjects = new TutorialObject[tanks.Length];
			List<GameObject> exploders = new List<GameObject>();
			for (int i = 0; i < tanks.Length; i++)
			{
				TutorialBot bot = Enemy(tanks[i], new Vector3(-40 + 40 * i, 0, EnemyZ));
				script.practiceObjects[i] = bot.GetComponent<TutorialObject>();
				// The camera stops at each tank and names it.
				Transform node = CameraNode("BattleNode" + i, bot.transform.position + new Vector3(0, 8, -20), bot.transform.position, 1.5f, 1f);
				SplineKeyNode key = node.GetComponent<SplineKeyNode>();
				key.callWhenArrived = true;
				key.eventReceiver = Exploder("Exploder" + i, bot.transform.position + new Vector3(0, 0, 15), exploders);
				key.functionName = "Play";
				key.textTarget = bot;
				key.textKey = "TutorialEnemy" + i;
				script.battleCameraNodes.Add(node);
			}
			trigger.exploders = exploders.ToArray();

			// The flight over the bridge to the battle area.
			script.bridgeCameraNodes.Add(CameraNode("BridgeNode0", new Vector3(0, 20, BridgeEndZ), new Vector3(0, 0, EnemyZ), 1.5f, 0f));
			script.bridgeCameraNodes.Add(CameraNode("BridgeNode1", new Vector3(0, 25, EnemyZ - 60), new Vector3(0, 0, EnemyZ), 1.5f, 0.5f));
		}

		/// <summary>A trigger object of the tutorial, optionally with a pointing arrow above it.</summary>
		static TutorialObject Mark(string name, Vector3 position, string tag, bool disappearing, out PointingArrow arrow)
		{
			GameObject go = MapScene.Placed(name, tag, position);
			BoxCollider box = go.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(8, 6, 8);
			go.AddComponent<MeshRenderer>();
			TutorialObject mark = go.AddComponent<TutorialObject>();
			mark.disappearing = disappearing;
			// The marks to drive through are not seen by the crosshair's ray.
			if (disappearing)
				go.layer = LayerMask.NameToLayer("Ignore Raycast");
			arrow = disappearing ? null : Arrow(go.transform);
			mark.pointingArrow = arrow;
			return mark;
		}

		static PointingArrow Arrow(Transform over)
		{
			GameObject go = Ui.Obj("PointingArrow", over, 0, 6);
			go.tag = "PointingArrow";
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<PointingArrow>();
		}

		/// <summary>A cardboard tank (one life) that pops up when its step starts, in a blocker box.</summary>
		static TutorialObject Target(string name, Vector3 position, out PointingArrow arrow, out BoxCollider blocker)
		{
			GameObject go = MapScene.Placed(name, "CardBoardTank", position);
			BoxCollider board = go.AddComponent<BoxCollider>();
			board.center = new Vector3(0, 1.5f, 0);
			board.size = new Vector3(4, 3, 1);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Animation>();
			go.AddComponent<PhotonView>();
			TutorialBot bot = Tank(go.AddComponent<TutorialBot>());
			bot.firstTarget = true;
			arrow = Arrow(go.transform);
			blocker = MapScene.Solid(name + "Blocker", "LevelAsset", position + new Vector3(0, 2, 0), new Vector3(8, 5, 6)).GetComponent<BoxCollider>();
			return go.AddComponent<TutorialObject>();
		}

		/// <summary>A practice tank: the tank model with a hull, a TutorialBot that chases and fires.</summary>
		static TutorialBot Enemy(string model, Vector3 position)
		{
			GameObject go = (GameObject)Object.Instantiate(Engine.LoadPrefab(model), position, Quaternion.Euler(0, 180, 0));
			go.name = model;
			go.AddComponent<Rigidbody>();
			MapScene.Hull(go);
			go.AddComponent<PhotonView>();
			TutorialBot bot = Tank(go.AddComponent<TutorialBot>());
			bot.practiceEnemy = true;
			go.AddComponent<TutorialObject>();
			return bot;
		}

		static TutorialBot Tank(TutorialBot bot)
		{
			MapScene.TankParts(bot);
			bot.drivePoints = new Transform[0];
			return bot;
		}

		/// <summary>A barrel that blows up (its animation) when the camera arrives.</summary>
		static GameObject Exploder(string name, Vector3 position, List<GameObject> all)
		{
			GameObject go = MapScene.Placed(name, null, position);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<Animation>();
			go.AddComponent<AnimationHandler>();
			all.Add(go);
			return go;
		}

		static Transform CameraNode(string name, Vector3 position, Vector3 lookAt, float arrive, float wait)
		{
			GameObject go = MapScene.Placed(name, null, position);
			go.transform.LookAt(lookAt);
			SplineKeyNode key = go.AddComponent<SplineKeyNode>();
			key.arriveInSeconds = arrive;
			key.waitForASeconds = wait;
			return go.transform;
		}

		/// <summary>
		/// The tutorial overlays in UIScene beside the HUD: how to hold the device, the dark halves and
		/// the sweep thumbs of the looking step, the navigation arrows, the success mark, the move pad
		/// thumb, the fingers on the fire and zoom buttons, and the victory box. Each shows its
		/// instruction. The pause menu's control options it switches off get their marks.
		/// </summary>
		public static void BuildHud(Hud hud)
		{
			// The HUD's widgets sit in a panel (the menu button's parent rect), which the victory box
			// switches off.
			hud.gameObject.AddComponent<UIPanel>();
			GameObject go = Ui.Obj("TutorialHud", hud.transform.parent);
			TutorialHud t = go.AddComponent<TutorialHud>();
			Transform panel = Ui.Obj("TutorialPanel", go.transform, 0, 0, false).transform;
			t.tutorialPanel = panel.gameObject;

			t.howToHoldDevice = Hint(panel, "HowToHoldDevice", 0, 100, "TutorialHoldDevice");
			t.howToHoldDeviceTween = t.howToHoldDevice.AddComponent<TweenPosition>();
			t.howToHoldDeviceTween.from = t.howToHoldDevice.transform.localPosition;
			t.howToHoldDeviceTween.to = new Vector3(0, -800, 0);
			t.howToHoldDeviceTween.duration = 0.5f;
			t.howToHoldDeviceTween.enabled = false;

			t.darkLayoutLeft = Ui.Sprite(panel, "DarkLayoutLeft", -320, 0, "", false).gameObject;
			t.darkLayoutRight = Ui.Sprite(panel, "DarkLayoutRight", 320, 0, "", false).gameObject;
			t.darkSprite = t.darkLayoutLeft.GetComponent<UISprite>();
			t.sweepThumbRight = Hint(panel, "SweepThumbRight", 200, 100, "TutorialLookRight");
			t.sweepThumbLeft = Hint(panel, "SweepThumbLeft", -200, 100, "TutorialLookLeft");
			t.navigationArrowRight = Hint(panel, "NavigationArrowRight", 500, 0, "TutorialTurnRight");
			t.navigationArrowLeft = Hint(panel, "NavigationArrowLeft", -500, 0, "TutorialTurnLeft");

			t.successMark = Ui.Sprite(panel, "SuccessMark", 0, 150, "", false).gameObject;
			t.successScale = t.successMark.AddComponent<TweenScale>();
			t.successScale.from = Vector3.one;
			t.successScale.to = new Vector3(1.5f, 1.5f, 1f);
			t.successAlpha = t.successMark.AddComponent<TweenAlpha>();
			t.successAlpha.from = 1f;
			t.successAlpha.to = 0f;
			t.successScale.enabled = t.successAlpha.enabled = false;

			// The thumb slides from the pad's centre upwards, over and over.
			t.movePadThumb = Hint(panel, "MovePadThumb", -300, 0, "TutorialMovePad");
			GameObject thumb = Ui.Sprite(t.movePadThumb.transform, "Thumb", 0, 0).gameObject;
			t.movePadTween = thumb.AddComponent<TweenPosition>();
			t.movePadTween.style = UITweener.Style.Loop;
			t.movePadSet = thumb.AddComponent<TweenSetFromTo>();
			t.movePadSet.from = Ui.Obj("From", t.movePadThumb.transform, -180, -230).transform;
			t.movePadSet.to = Ui.Obj("To", t.movePadThumb.transform, -180, -130).transform;

			t.fireButton_pointingFinger = Hint(panel, "FireButtonFinger", 300, -150, "TutorialFire");
			t.zoomButton_pointingFinger = Hint(panel, "ZoomButtonFinger", 300, -20, "TutorialZoom");

			t.victoryBox = Ui.Obj("VictoryBox", go.transform, 0, 0, false);
			Ui.Sprite(t.victoryBox.transform, "Background", 0, 0);
			t.victoryLabel = Ui.Label(t.victoryBox.transform, "VictoryText", 0, 150, null);
			t.kv1 = Ui.Sprite(t.victoryBox.transform, "KV1", -200, 20);
			t.m15 = Ui.Sprite(t.victoryBox.transform, "M15", 0, 20);
			t.mkvi = Ui.Sprite(t.victoryBox.transform, "MKVI", 200, 20);
			UIButton next = Ui.Button(t.victoryBox.transform, "ContinueButton", 0, -150, null, t, "OnContinuePressed");
			t.continueButton = next.gameObject;
			t.continueLabel = Ui.Label(next.transform, "Label", 0, 0, null);

			// The pause menu's options the tutorial locks: dynamic pad, double tap and edit controls.
			SettingsPanel s = hud.settingsPanel;
			Transform controls = s.controlPanel.transform;
			t.dynamicPadBox = s.dynPad.GetComponent<BoxCollider>();
			t.doubleTapToFireBox = s.d2Fire.GetComponent<BoxCollider>();
			t.editControlsBox = Ui.Button(controls, "EditControls", 150, -140, "EditControls").GetComponent<BoxCollider>();
			t.dynamicNotAvailable = Ui.Label(s.dynPad.transform, "NotAvailable", 250, 0, "NotAvailable", false).gameObject;
			t.doubletapNotAvailable = Ui.Label(s.d2Fire.transform, "NotAvailable", 250, 0, "NotAvailable", false).gameObject;
			t.editControlsNotAvailable = Ui.Label(t.editControlsBox.transform, "NotAvailable", 150, 0, "NotAvailable", false).gameObject;
		}

		/// <summary>A hidden overlay with its picture and instruction.</summary>
		static GameObject Hint(Transform panel, string name, float x, float y, string key)
		{
			GameObject go = Ui.Obj(name, panel, x, y, false);
			go.AddComponent<UISprite>();
			Ui.Label(go.transform, "Text", 0, -60, key);
			return go;
		}
	}
}
