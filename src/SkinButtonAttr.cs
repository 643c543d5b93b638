/*
 * Holds a numeric ID attached to a skin button component.
 */
using UnityEngine;

public class SkinButtonAttr : MonoBehaviour
{
	#region Variables
	public int ID;
	#endregion
}
