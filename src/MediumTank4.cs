/*
 * Follows the same setup as the other medium tanks: base Awake, five upgrade levels read from
 * PlayerPrefs, then fixed stats.
 */
using UnityEngine;

public class MediumTank4 : MediumTank
{
    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        ArmorUpgrade = PlayerPrefs.GetInt(gameObject.name + "Armor", 0);
        DamageUpgrade = PlayerPrefs.GetInt(gameObject.name + "Damage", 0);
        SpeedUpgrade = PlayerPrefs.GetInt(gameObject.name + "Speed", 0);
        FireRateUpgrade = PlayerPrefs.GetInt(gameObject.name + "FireRate", 0);
        MobilityUpgrade = PlayerPrefs.GetInt(gameObject.name + "Mobility", 0);

        // Against MediumTank3 every stat here is higher except weight, which matches, and fire
        // rate, which is lower.
        TurretRotationSpeed = 1.98f;
        TankRotationSpeed = 0.58f;
        m_Weight = 25;
        m_Armor = 54.9f;
        m_Power = 222.5f;
        m_MaxSpeed = 36.2f;
        m_FireDamage = 24.2f;
        m_FireRate = 3.15f;
    }
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
