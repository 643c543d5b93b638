using UnityEngine;

/// <summary>
/// Light tank class: fast and quick to reload, with thin armor and a short range.
/// </summary>
public class LightTank : Tank
{
	public virtual void Awake()
	{
		// The object's name; a tank made with Instantiate ends in "(Clone)", which Player and Bot cut off.
		TankName = gameObject.name;
		ClassType = "Light Tank";
		FireSpeed = 900f;
		FireRange = 60f;

		TurretRotationSpeed = 2.6f;
		TankRotationSpeed = 0.8f;
		m_Weight = 9.2f;
		m_Armor = 35f;
		m_Power = 140;
		m_MaxSpeed = 45f;
		m_FireDamage = 15f;
		m_FireRate = 2.2f;
	}
}
