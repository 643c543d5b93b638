using UnityEngine;

/// <summary>
/// Heavy tank class: slow, with thick armor and a heavy gun.
/// </summary>
public class HeavyTank : Tank
{
	public virtual void Awake()
	{
		// The object's name; a tank made with Instantiate ends in "(Clone)", which Player and Bot cut off.
		TankName = gameObject.name;
		ClassType = "Heavy Tank";
		FireSpeed = 1100f;
		FireRange = 80f;

		TurretRotationSpeed = 1.4f;
		TankRotationSpeed = 0.4f;
		m_Weight = 44;
		m_Armor = 80f;
		m_Power = 520;
		m_MaxSpeed = 34f;
		m_FireDamage = 32f;
		m_FireRate = 4.5f;
	}
}
