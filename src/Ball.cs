using UnityEngine;

/// <summary>
/// A tank shell. It flies straight for its range and then drops, and each frame hits what it
/// crossed since oldPos: a tank takes its damage on the part that was hit (0 left track, 1 right
/// track, 2 turret or hull, 3 cannon), anything else just stops it. Offline every shot is a Ball
/// of its own and is destroyed at the end; online the Balls are pooled (Game.AddProjectile) and
/// switched off, and EnableProjectile fires one again.
/// </summary>
public class Ball : Bs
{
	// Made where the shell hits, if set.
	public GameObject explosion;

	// Where the shell was at the end of the last frame.
	public Vector3 oldPos;

	// The tank that fired it.
	public Shared shooter;

	private Vector3 direction = Vector3.forward;
	private float speed = 100f;
	private float damage;
	private float range = 100f;

	// Distance flown, and the speed of the drop once past the range.
	private float travelled;
	private float fall;

	void Awake()
	{
		// Online the shells are made up front and wait switched off in the pool.
		if (PhotonNetwork.connected)
		{
			_Game.AddProjectile(this);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fires a pooled shell again from this place, in the direction of the rotation.
	/// </summary>
	public void EnableProjectile(Vector3 position, Quaternion rotation)
	{
		transform.position = position;
		transform.rotation = rotation;
		oldPos = position;
		direction = rotation * Vector3.forward;
		travelled = 0f;
		fall = 0f;
	}

	public void SetShootingDirection(Vector3 shootingDirection)
	{
		direction = shootingDirection.normalized;
		transform.forward = direction;
	}

	public void SetSpeed(float speed)
	{
		this.speed = speed;
	}

	public void SetDamage(float damage)
	{
		this.damage = damage;
	}

	public void SetRange(float range)
	{
		this.range = range;
	}

	void Update()
	{
		// Past its range the shell drops like the bots aim for: 2.15 units at twice the range.
		if (travelled >= range)
		{
			fall += 4.3f * speed * speed / (range * range) * Time.deltaTime;
		}

		Vector3 next = position + direction * speed * Time.deltaTime + Vector3.down * fall * Time.deltaTime;
		Vector3 step = next - oldPos;

		RaycastHit hit;
		if (FindHit(oldPos, step, out hit))
		{
			Hit(hit);
			return;
		}

		travelled += (next - position).magnitude;
		position = next;
		oldPos = next;

		// Bots fire at most five ranges away; a shell that got that far without a hit is gone.
		if (travelled >= range * 5f)
		{
			Finish();
		}
	}

	// The nearest thing on the way that stops the shell: not the shooter, not the shell itself,
	// and no trigger except a tank's (a living tank's body and turret are triggers).
	private bool FindHit(Vector3 from, Vector3 step, out RaycastHit found)
	{
		found = new RaycastHit();
		bool any = false;
		RaycastHit[] hits = Physics.RaycastAll(from, step, step.magnitude);
		for (int i = 0; i < hits.Length; i++)
		{
			Transform part = hits[i].collider.transform;
			if (part.IsChildOf(transform))
				continue;

			Shared tank = FindTank(part);
			if (tank != null && tank == shooter)
				continue;
			if (tank == null && hits[i].collider.isTrigger)
				continue;

			if (!any || hits[i].distance < found.distance)
			{
				found = hits[i];
				any = true;
			}
		}
		return any;
	}

	private void Hit(RaycastHit hit)
	{
		Shared tank = FindTank(hit.collider.transform);

		// In the team modes a shell does not hurt the shooter's own team.
		bool teammate = tank != null && shooter != null && _Game != null && (_Game.teamBattle || _Game.kingOfTheHill) && tank.red == shooter.red;

		if (tank != null && tank.alive && !teammate)
		{
			int hitType = HitType(hit.collider.transform, tank.transform);
			string shooterName = string.Empty;
			string shooterTankName = string.Empty;
			if (shooter != null)
			{
				shooterName = PhotonNetwork.connected ? shooter.photonView.owner.name : shooter.name;
				shooterTankName = shooter.tankName;
			}

			if (PhotonNetwork.connected)
			{
				// Only the shooter's copy of the shell reports the hit.
				if (photonView.isMine)
				{
					tank.photonView.RPC("OnHit", PhotonTargets.All, damage, tank.photonView.viewID, hitType, shooterName, shooterTankName);
				}
			}
			else
			{
				tank.SetShooterID(shooterName, shooterTankName);
				tank.OnHit(damage, tank.photonView.viewID, hitType, shooterName, shooterTankName);
			}
		}

		if (explosion != null)
		{
			Instantiate(explosion, hit.point, Quaternion.identity);
		}

		Finish();
	}

	// The tank a collider belongs to, or null.
	private Shared FindTank(Transform part)
	{
		for (Transform t = part; t != null; t = t.parent)
		{
			Shared tank = t.GetComponent<Shared>();
			if (tank != null)
				return tank;
		}
		return null;
	}

	// The part hit, from the names between the collider and the tank: tracks, cannon, else turret or hull.
	private int HitType(Transform part, Transform tank)
	{
		for (Transform t = part; t != null && t != tank; t = t.parent)
		{
			string partName = t.name.ToLower();
			if (partName.StartsWith("lefttrack"))
				return 0;
			if (partName.StartsWith("righttrack"))
				return 1;
			if (partName.StartsWith("cannon"))
				return 3;
		}
		return 2;
	}

	// Offline the shell is destroyed; online it goes back to the pool.
	private void Finish()
	{
		if (PhotonNetwork.connected)
		{
			transform.position = new Vector3(0, -1000, 0);
			gameObject.SetActive(false);
		}
		else
		{
			Destroy(gameObject);
		}
	}
}
