using UnityEngine;

/// <summary>
/// Artillery class: the longest range and the hardest hits, thin armor and a slow reload.
/// </summary>
public class ArtilleryTank : Tank
{
	public virtual void Awake()
	{
		// The object's name; a tank made with Instantiate ends in "(Clone)", which Player and Bot cut off.
		TankName = gameObject.name;
		ClassType = "Artillery";
		FireSpeed = 1300f;
		FireRange = 120f;

		TurretRotationSpeed = 1.0f;
		TankRotationSpeed = 0.45f;
		m_Weight = 22;
		m_Armor = 30f;
		m_Power = 300;
		m_MaxSpeed = 35f;
		m_FireDamage = 37.8f;
		m_FireRate = 6f;
	}
}
