using UnityEngine;

/// <summary>
/// Carries an integer index and has no behaviour of its own.
/// </summary>
public class TankPlaceholder : MonoBehaviour {

	public int index;
	
}
