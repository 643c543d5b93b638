using System.Globalization;
using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The tutorial mission as a new player plays it through the console: each instruction is
	/// followed with drag (look), touch (move pad), click and wait. The test reads where things are
	/// to know how far to drag, as the player sees it.
	/// </summary>
	public class TutorialTests
	{
		Host host;

		[Fact]
		public void FirstStartWalksTheTutorialToTheMainMenuOnce()
		{
			host = TestHost.Start();
			host.Run("click English");
			Assert.Contains("scene TutorialMission", Show("Hold the device with both hands."));
			host.Run("touch 900 500");
			Show("Swipe right to look at the sign on the right.");
			Face("LookRight");
			Show("Now swipe left");
			Face("LookLeft");
			Show("Drag on the move pad to drive through the marks.");
			DriveThrough("DriveMark1");
			DriveThrough("DriveMark2");
			Show("Aim at the target and tap Fire.");
			Destroy("Target1");
			Show("Tap Zoom, aim at the far target and fire.");
			host.Run("click ZoomButton");
			Destroy("Target2");
			Show("The gate is open");
			DriveThrough("BattleTrigger", "Face_Gate");
			// The camera flies over the bridge and along the enemies before the fight.
			for (int i = 0; i < 30 && !Player.enabled; i++)
				host.Run("wait 1");
			foreach (string tank in new[] { "MKVI", "M15_42", "KV-1" })
				Destroy(tank);
			for (int i = 0; i < 10 && !host.Run("show").Contains("Well done!"); i++)
				host.Run("wait 1");
			Show("Well done! You have finished the training.");

			host.Run("click ContinueButton");
			Show("StartPanel/SinglePlayerButton");
			Assert.Contains("int\tTutorialCompleted\t1", File.ReadAllText(PlayerPrefs.FilePath));
			host = TestHost.Restart();
			Assert.Contains("scene MainMenu", Show("StartPanel/SinglePlayerButton"));
		}

		string Show(string expected)
		{
			string shown = host.Run("show");
			Assert.Contains(expected, shown);
			return shown;
		}

		static Player Player { get { return Object.FindObjectOfType<Player>(); } }

		/// <summary>Looks at the object: drags sideways (0.3 degrees a pixel) until the camera faces it.</summary>
		void Face(string name)
		{
			Face(GameObject.Find(name).transform);
		}

		void Face(Transform thing)
		{
			for (int i = 0; i < 3; i++)
				Face(thing.position, 1f, 5f);
		}

		void Face(Vector3 at, float seconds, float within = 1f)
		{
			Transform cam = Player.CamHolder.GetComponentInChildren<Camera>().transform;
			float turn = Mathf.DeltaAngle(cam.eulerAngles.y, Mathf.Atan2(at.x - cam.position.x, at.z - cam.position.z) * Mathf.Rad2Deg);
			if (Mathf.Abs(turn) > within)
				host.Run("drag 800 400 " + Mathf.RoundToInt(800 + turn / 0.3f) + " 400 " + seconds.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Holds the move pad forward.</summary>
		void Drive(float seconds)
		{
			host.Run("touch 156 230 " + seconds.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>Drives into the mark, towards the gate first when one is given and still ahead.</summary>
		void DriveThrough(string name, string gate = null)
		{
			TutorialObject mark = GameObject.Find(name).GetComponent<TutorialObject>();
			Transform via = gate != null ? GameObject.Find(gate).transform : null;
			for (int i = 0; i < 40 && !mark.engaged; i++)
			{
				Face(via != null && Player.transform.position.z < via.position.z - 4f ? via : mark.transform);
				Drive(1f);
			}
			Assert.True(mark.engaged);
		}

		/// <summary>Closes in, keeps the sight ahead of the moving tank and fires when the cannon is on it.</summary>
		void Destroy(string name)
		{
			Shared tank = GameObject.Find(name).GetComponent<Shared>();
			Rigidbody body = tank.GetComponent<Rigidbody>();
			Transform cannon = Player.GetComponentsInChildren<Transform>().First(t => t.name == "cannon");
			for (int i = 0; i < 1000 && tank.alive; i++)
			{
				Vector3 at = tank.transform.position + (body != null ? body.velocity * 0.4f : Vector3.zero);
				float distance = (at - Player.transform.position).magnitude;
				if (distance > 45f)
				{
					Face(at, 0.3f);
					Drive(0.5f);
					continue;
				}
				Face(at, 0.2f);
				Vector3 to = tank.transform.position - cannon.position;
				float off = Mathf.DeltaAngle(Mathf.Atan2(cannon.forward.x, cannon.forward.z) * Mathf.Rad2Deg, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
				if (Player.CanShoot() && Mathf.Abs(off) * Mathf.Deg2Rad * distance < 2f)
					host.Run("click FireButton");
				else
					host.Run("wait 0.1");
			}
			Assert.False(tank.alive);
		}
	}
}
