/*
 * A component that adds no behavior of its own.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {
	public MenuButton()
	{
		
	}
}
