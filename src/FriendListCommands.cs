/*
 * Marks a button with the view that FriendsListHandler.Open shows when it is clicked.
 */
using UnityEngine;

public class FriendListCommands : MonoBehaviour
{
	public FriendListCommand command;
}
