/*
 * Loads this tank's saved upgrade levels from PlayerPrefs after the base Awake, each defaulting to
 * 0, then sets its fixed stats.
 */
using UnityEngine;

public class MediumTank5 : MediumTank {


    // Use this for initialization
    public override void Awake()
    {
        base.Awake();
        ArmorUpgrade = PlayerPrefs.GetInt(gameObject.name + "Armor", 0);
        DamageUpgrade = PlayerPrefs.GetInt(gameObject.name + "Damage", 0);
        SpeedUpgrade = PlayerPrefs.GetInt(gameObject.name + "Speed", 0);
        FireRateUpgrade = PlayerPrefs.GetInt(gameObject.name + "FireRate", 0);
        MobilityUpgrade = PlayerPrefs.GetInt(gameObject.name + "Mobility", 0);

        // Stats rise over MediumTank4 by the same steps as from MediumTank3 to MediumTank4; weight
        // stays 25 and fire rate drops again by 0.35.
        TurretRotationSpeed = 2.14f;
        TankRotationSpeed = 0.64f;
        m_Weight = 25;
        m_Armor = 58.2f;
        m_Power = 230;
        m_MaxSpeed = 38.6f;
        m_FireDamage = 26.6f;
        m_FireRate = 2.8f;
    }
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
