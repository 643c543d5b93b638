/*
 * On Start, sets the address of a child UrlButton to the game's store page, and does nothing when
 * no such child exists.
 */
using UnityEngine;

public class SetVersionAddress : MonoBehaviour {
	
	private string address;
		
	void Start()
	{
		UrlButton ub= gameObject.GetComponentInChildren<UrlButton>();
		if(ub==null)
		{
			return;
		}
		ub.address= "https://play.google.com/store/apps/details?id=com.example.tankgame&hl=en";
	}
}
