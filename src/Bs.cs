using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the match scripts (Game, Hud, Shared, ...): shortcuts to the match objects, to this
/// object's transform, and small helpers for delays, angles and logging.
/// </summary>
public class Bs : Photon.MonoBehaviour
{
	// Match objects, looked up once per level; a destroyed one counts as null and is found again.
	private static Game m_game;
	private static Hud m_hud;

	// The touches of this frame. Hud stores them, Game reads them, so they are kept once for all.
	private static Touch[] m_touches = new Touch[0];

	// Prints Log lines while set; Game logs its error count every frame, so it is off by default.
	public static bool logging = false;

	// Layers that block sight and shots: all but Ignore Raycast (2), Player (8) and LocalPlayer (14).
	public static int LevelMask = ~((1 << 2) | (1 << 8) | (1 << 14));

	/// <summary>
	/// The Game of the loaded level, or null outside a match.
	/// </summary>
	public Game _Game
	{
		get
		{
			if (m_game == null)
			{
				m_game = (Game)FindObjectOfType(typeof(Game));
			}
			return m_game;
		}
	}

	/// <summary>
	/// The Hud of the match (it lives in the additive UIScene), or null.
	/// </summary>
	public Hud _Hud
	{
		get
		{
			if (m_hud == null)
			{
				m_hud = (Hud)FindObjectOfType(typeof(Hud));
			}
			return m_hud;
		}
	}

	/// <summary>
	/// The local player's tank, or null while it is not spawned.
	/// </summary>
	public Player _Player
	{
		get { return _Game != null ? _Game.player : null; }
	}

	/// <summary>
	/// Mobile controls, as the match's Game sets them; false outside a match.
	/// </summary>
	public bool Mobile
	{
		get { return _Game != null && _Game.Mobile; }
	}

	public Touch[] touches
	{
		get { return m_touches; }
		set { m_touches = value; }
	}

	public Vector3 position
	{
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Quaternion rot
	{
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	/// <summary>
	/// Coroutine that waits the given seconds, then runs the method: StartCoroutine(AddMethod(2f, () => ...)).
	/// </summary>
	public IEnumerator AddMethod(float seconds, Action method)
	{
		yield return new WaitForSeconds(seconds);
		method();
	}

	/// <summary>
	/// Angle in degrees from a to b around the axis n; with n up it is positive when b lies to the right of a.
	/// </summary>
	public static float AngleSigned(Vector3 a, Vector3 b, Vector3 n)
	{
		return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(a, b)), Vector3.Dot(a, b)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// The vector flattened onto the ground plane.
	/// </summary>
	public static Vector3 ZeroY(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	/// <summary>
	/// Writes the values as one debug line, separated by spaces, while logging is on.
	/// </summary>
	public static void Log(params object[] values)
	{
		if (logging)
		{
			Debug.Log(string.Join(" ", values));
		}
	}
}
