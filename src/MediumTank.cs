using UnityEngine;

/// <summary>
/// Medium tank class. Awake sets what every medium tank shares and a medium tank's base stats;
/// MediumTank3/4/5 call it first and then set their own stats.
/// </summary>
public class MediumTank : Tank
{
	public virtual void Awake()
	{
		// The object's name; a tank made with Instantiate ends in "(Clone)", which Player and Bot cut off.
		TankName = gameObject.name;
		ClassType = "Medium Tank";
		FireSpeed = 1000f;
		FireRange = 70f;

		TurretRotationSpeed = 1.82f;
		TankRotationSpeed = 0.52f;
		m_Weight = 25;
		m_Armor = 51.6f;
		m_Power = 215;
		m_MaxSpeed = 33.8f;
		m_FireDamage = 21.8f;
		m_FireRate = 3.5f;
	}
}
