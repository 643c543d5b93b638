/*
 * Component that pairs an UpgradeSkills value with an up flag on its GameObject.
 */
using UnityEngine;

public class UpgradeAttribute : MonoBehaviour {

	public UpgradeSkills skill;
	public bool up;
	
}
