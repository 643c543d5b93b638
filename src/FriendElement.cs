using UnityEngine;

/// <summary>
/// View holder for one friend row. FriendsListHandler fills its labels directly.
/// </summary>
public class FriendElement : MonoBehaviour
{
    
	public UILabel name;
	public UILabel onlineState;
	public UISprite icon;

	// Use this for initialization
	void Start ()
	{

	}
}
