/*
 * Component that holds only a private static isKongregate flag, which is false by default.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour {
	
	static bool isKongregate = false;

}
