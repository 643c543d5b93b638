using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The maps of the level selection, all built by one builder as the map scenes would hold them:
	/// ground and walls, Game with its prefabs, red and blue spawns (tag spawn), deathmatch spawns
	/// (DeathMatchSpawn), the bots' waypoints (Node) linked to their neighbours and to two capture
	/// points (CapturePoint), signs and the scene camera. Also the match prefabs the game
	/// instantiates: Player, BotDummy, Ball, fire and hit effects.
	/// </summary>
	public static class MapScene
	{
		public struct Map
		{
			public string name;
			public bool kingOfTheHill, teamBattle, deathMatch;
			public Map(string name, bool koth, bool tb, bool dm) { this.name = name; kingOfTheHill = koth; teamBattle = tb; deathMatch = dm; }
		}

		/// <summary>The maps of the level selection grid and the modes each supports.</summary>
		public static readonly Map[] Maps =
		{
			new Map("TB_HillSide", true, true, true), new Map("TB_DesertSquare", true, true, true),
			new Map("TB_EarlyFrost", true, true, true), new Map("Ravine", false, true, true),
		};

		/// <summary>Listed in the grid, switched off by LevelManager.</summary>
		public const string ComingSoonMap = "CP_CountryTown";

		// Half the side of the square map and the waypoint spacing.
		const float Half = 120f, NodeStep = 40f;

		// The teams' capture points (bases).
		static readonly Vector3 RedBase = new Vector3(-40, 0, 40), BlueBase = new Vector3(40, 0, -40);

		public static void RegisterAll()
		{
			foreach (Map map in Maps)
				Engine.RegisterScene(map.name, Build);
			// The level ServerHandler loads when it has joined a room.
			Engine.RegisterScene("1", Build);
			Engine.RegisterScene("UIScene", HudScene.Build);
			Engine.RegisterPrefab("Player", PlayerPrefab);
			Engine.RegisterPrefab("BotDummy", () => new GameObject("BotDummy", typeof(BotDummy)));
			Engine.RegisterPrefab("Ball", BallPrefab);
			Engine.RegisterPrefab("Fire", () => Effect("Fire", true));
			Engine.RegisterPrefab("Explosion", () => Effect("Explosion", false));
			Engine.RegisterPrefab("HitText", HitTextPrefab);
			HudScene.RegisterPrefabs();
		}

		static void Build()
		{
			GameAndCamera(new Vector3(0, 70, -160));

			// The ground (a T4M mesh in the game's maps), the border walls and four blocks in the middle.
			Solid("Ground", null, new Vector3(0, -1, 0), new Vector3(2 * Half, 2, 2 * Half)).AddComponent<T4MObjSC>();
			for (int side = 0; side < 4; side++)
			{
				Vector3 at = Quaternion.Euler(0, 90 * side, 0) * new Vector3(0, 4, Half);
				Solid("Wall" + side, "LevelAsset", at, side % 2 == 0 ? new Vector3(2 * Half, 8, 2) : new Vector3(2, 8, 2 * Half));
			}
			foreach (Vector3 at in new[] { new Vector3(-20, 3, -20), new Vector3(20, 3, -20), new Vector3(-20, 3, 20), new Vector3(20, 3, 20) })
				Solid("Block", "LevelAsset", at, new Vector3(10, 6, 10));
			GameObject mill = Solid("Windmill", "LevelAsset", new Vector3(100, 4, 0), new Vector3(4, 8, 4));
			Ui.Obj("Sails", mill.transform, 0, 5).AddComponent<MC_AutoRotate>().rotation = new Vector3(0, 0, 45);

			// Six spawns a team at its own end facing the other team's base, twelve deathmatch spawns
			// round the middle facing it.
			for (int i = 0; i < 6; i++)
				foreach (bool red in new[] { true, false })
				{
					Vector3 at = new Vector3(-25 + 10 * i, 0, red ? 20 - Half : Half - 20);
					SpawnPoint("spawn", red, at, Quaternion.LookRotation((red ? BlueBase : RedBase) - at));
				}
			for (int i = 0; i < 12; i++)
			{
				Quaternion facing = Quaternion.Euler(0, 30 * i, 0);
				SpawnPoint("DeathMatchSpawn", true, facing * new Vector3(0, 0, -90), facing);
			}

			// Waypoints on a grid, each linked to its neighbours and to a capture point near it.
			List<Node> nodes = new List<Node>();
			for (float x = -2 * NodeStep; x <= 2 * NodeStep; x += NodeStep)
				for (float z = -2 * NodeStep; z <= 2 * NodeStep; z += NodeStep)
					nodes.Add(Waypoint<Node>("Node", "Node", new Vector3(x, 0, z)));
			List<Node> points = new List<Node> { CapturePointAt(true, RedBase), CapturePointAt(false, BlueBase) };
			foreach (Node node in nodes)
			{
				foreach (Node other in nodes)
					if (other != node && (other.transform.position - node.transform.position).magnitude <= NodeStep + 1)
						node.connectedNodes.Add(other);
				foreach (Node point in points)
					if ((point.transform.position - node.transform.position).magnitude <= NodeStep * 1.2f)
					{
						node.connectedNodes.Add(point);
						point.connectedNodes.Add(node);
					}
			}
		}

		/// <summary>The scene camera looking at the middle and Game with its prefabs (the tutorial uses them too).</summary>
		internal static Game GameAndCamera(Vector3 cameraAt)
		{
			GameObject camera = Ui.Obj("Main Camera", null);
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			camera.AddComponent<AudioListener>();
			camera.transform.position = cameraAt;
			camera.transform.LookAt(Vector3.zero);

			GameObject go = Ui.Obj("Game", null);
			PhotonView gameView = go.AddComponent<PhotonView>();
			Game game = go.AddComponent<Game>();
			OnlineScene.Observe(gameView, game);
			game.mainCamera = camera;
			game.fire = Engine.LoadPrefab("Fire");
			game.bulletObject = Engine.LoadPrefab("Ball").GetComponent<Ball>();
			game.playerPrefab = Engine.LoadPrefab("Player").GetComponent<Player>();
			game.botDummyPrefab = Engine.LoadPrefab("BotDummy").GetComponent<BotDummy>();
			for (int i = 0; i < game.trackTextures.Length; i++)
				game.trackTextures[i] = new Texture2D(1, 1);
			return game;
		}

		/// <summary>A scene object at a place in the world, with its tag when given.</summary>
		internal static GameObject Placed(string name, string tag, Vector3 position)
		{
			GameObject go = Ui.Obj(name, null);
			if (tag != null)
				go.tag = tag;
			go.transform.position = position;
			return go;
		}

		/// <summary>A box that tanks and shells run into.</summary>
		internal static GameObject Solid(string name, string tag, Vector3 position, Vector3 size)
		{
			GameObject go = Placed(name, tag, position);
			go.AddComponent<BoxCollider>().size = size;
			go.AddComponent<MeshRenderer>();
			return go;
		}

		internal static void SpawnPoint(string tag, bool red, Vector3 position, Quaternion rotation)
		{
			Spawn spawn = Waypoint<Spawn>(tag, tag, position);
			spawn.transform.rotation = rotation;
			spawn.red = red;
		}

		/// <summary>A marker the game finds by tag; its mesh shows only in the editor and is removed at start.</summary>
		static T Waypoint<T>(string name, string tag, Vector3 position) where T : Component
		{
			GameObject go = Placed(name, tag, position);
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			return go.AddComponent<T>();
		}

		/// <summary>A team's capture point: its area is a trigger (on Ignore Raycast, so sight passes) with a sign above.</summary>
		static CapturePoint CapturePointAt(bool red, Vector3 at)
		{
			CapturePoint point = Waypoint<CapturePoint>(red ? "RedCapturePoint" : "BlueCapturePoint", "CapturePoint", at);
			point.red = red;
			// CapturePoint paints its owner's colour on this.
			point.GetComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			point.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
			BoxCollider area = point.gameObject.AddComponent<BoxCollider>();
			area.isTrigger = true;
			area.size = new Vector3(56, 10, 56);
			Ui.Obj("Sign", point.transform, 0, 10).AddComponent<Billboard>();
			return point;
		}

		/// <summary>
		/// The tank shell: Player and the bots fire it (Game.bulletObject); online it is pooled with a
		/// photon view. It leaves an explosion where it hits.
		/// </summary>
		static GameObject BallPrefab()
		{
			GameObject go = new GameObject("Ball");
			go.AddComponent<MeshRenderer>();
			go.AddComponent<PhotonView>();
			go.AddComponent<Ball>().explosion = Engine.LoadPrefab("Explosion");
			return go;
		}

		/// <summary>A particle effect: the fire of a burning tank loops; the explosion stops and removes itself.</summary>
		static GameObject Effect(string name, bool loop)
		{
			GameObject go = new GameObject(name);
			ParticleSystem particles = go.AddComponent<ParticleSystem>();
			particles.loop = loop;
			particles.duration = particles.startLifetime = loop ? 5f : 0.5f;
			if (!loop)
				go.AddComponent<AutoDestroy>();
			return go;
		}

		/// <summary>The damage number over a hit tank: HitText moves and fades its label, then removes the root.</summary>
		static GameObject HitTextPrefab()
		{
			GameObject go = new GameObject("HitText");
			UILabel label = Ui.Label(go.transform, "Label", 0, 0, "=");
			label.gameObject.AddComponent<HitText>().hitText = label;
			return go;
		}

		/// <summary>
		/// The tank every player and bot drives: a rigidbody with a hull collider on the ground, the
		/// name and radar plane over it, and the camera holder with the first-person, third-person and
		/// sniper cameras (each a pivot with its camera). SpawnPlayer adds the tank model of its name;
		/// ConvertToBot turns it into a Bot.
		/// </summary>
		static GameObject PlayerPrefab()
		{
			GameObject go = new GameObject("Player");
			go.tag = "Player";
			// Drag stands for the ground's friction, which the plain physics has not: the tank coasts to a stop.
			go.AddComponent<Rigidbody>().drag = 1f;
			Hull(go);
			go.AddComponent<AudioListener>();
			// Switched off; scripts that see the tank as Shared (Radar) take its heading from it.
			go.AddComponent<Camera>().enabled = false;
			PhotonView playerView = go.AddComponent<PhotonView>();
			Player player = go.AddComponent<Player>();
			OnlineScene.Observe(playerView, player);
			TankParts(player);
			player.originalTrackMaterial = Prefabs.MaterialNamed("Track");

			player.CamHolder = Ui.Obj("CamHolder", go.transform).transform;
			player.fpsCamera = CameraRig("fps", player.CamHolder, out player.fpsRotPoint);
			player.thirdCamera = CameraRig("third", player.CamHolder, out player.thirdRotPoint);
			player.sniperCamera = CameraRig("sniper", player.CamHolder, out Transform sniper);
			// The third-person camera moves in when it runs into the level.
			player.thirdCamera.gameObject.AddComponent<CameraTrigger>();
			BoxCollider near = player.thirdCamera.gameObject.AddComponent<BoxCollider>();
			near.isTrigger = true;
			near.size = new Vector3(0.5f, 0.5f, 0.5f);
			return go;
		}

		/// <summary>The hull collider on the ground, as a tank's.</summary>
		internal static void Hull(GameObject go)
		{
			BoxCollider hull = go.AddComponent<BoxCollider>();
			hull.center = new Vector3(0, 0.75f, 0);
			hull.size = new Vector3(3, 1.5f, 5);
		}

		/// <summary>What Shared reads on a tank: the radar plane over it, the hit text and the wreck's black material.</summary>
		internal static void TankParts(Shared tank)
		{
			tank.plane = Ui.Sprite(tank.transform, "Plane", 0, 5);
			tank.m_hitText = Engine.LoadPrefab("HitText");
			tank.blackMaterial = Prefabs.MaterialNamed("Black");
		}

		/// <summary>
		/// A camera of CamHolder: the camera object turns with the look, its pivot (the rot point that
		/// Player places and keeps level each physics step) tilts, the camera sits on the pivot.
		/// </summary>
		static Camera CameraRig(string name, Transform holder, out Transform rotPoint)
		{
			rotPoint = Ui.Obj("Pivot", Ui.Obj(name, holder).transform).transform;
			return Ui.Obj("Camera", rotPoint).AddComponent<Camera>();
		}
	}
}
