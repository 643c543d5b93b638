/*
 * Holds two inspector-set integers, boost and diamonds, on a game object.
 */
using UnityEngine;

public class BoostAttribute : MonoBehaviour {

	public int boost;
	public int diamonds;

}
