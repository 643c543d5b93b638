/*
 * Holds one tank's type name and its per-stat upgrade increments, all starting at zero. The values
 * are reached through matching setter and getter methods.
 */
using UnityEngine;

public class UpgradeIncrements : MonoBehaviour {
	string tankType;
	float armorIncrement = 0;
	float damageIncrement = 0;
	float speedIncrement = 0;
	float fireRateIncrement = 0;
	float mobilityIncrement = 0;
	float turretRotationSpeedIncrement = 0;
	float tankRotationSpeedIncrement = 0;
	float fireSpeed = 0;
	float fireRange = 0;
	
	#region my code
	public void SetType(string type) { tankType = type; }
	public void SetArmor(float value) { armorIncrement = value; }
	public void SetDamage(float value) { damageIncrement = value; }
	public void SetSpeed(float value) { speedIncrement = value; }
	public void SetFireRate(float value) { fireRateIncrement = value; }
	public void SetMobility(float value) { mobilityIncrement = value; }
	public void SetTurretRotationSpeed(float value) { turretRotationSpeedIncrement = value; }
	public void SetTankRotationSpeed(float value) { tankRotationSpeedIncrement = value; }
	
	/// <summary>
	/// This GetType returns the stored type string. It hides object.GetType, so only calls made
	/// through an UpgradeIncrements reference reach it.
	/// </summary>
	public string GetType() { return tankType; }
	public float GetArmor() { return armorIncrement; }
	public float GetDamage() { return damageIncrement; }
	public float GetSpeed() { return speedIncrement; }
	public float GetFireRate() { return fireRateIncrement; }
	public float GetMobility() { return mobilityIncrement; }
	public float GetTurretRotationSpeed() { return turretRotationSpeedIncrement; }
	public float GetTankRotationSpeed() { return tankRotationSpeedIncrement; }
	
	/// <summary>
	/// Calls UnityEngine.Object.Destroy on this component only, so the GameObject and its other
	/// components stay. Unity removes the component at the end of the current frame.
	/// </summary>
	public void Destroy() {
		Destroy(this);
	}
	#endregion	
}
