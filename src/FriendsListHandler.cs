/*
 * Builds a friend list view directly from Account. Start shows the friends, and Open, called from
 * a button carrying FriendListCommands, switches to received requests, sent requests or blocked
 * users. Each switch destroys the current rows and creates one prefab per matching entry in the
 * grid, filling each FriendElement's labels. The friends and blocked views read Account's friend
 * list, while both request views read its request list and split it by proposer. Nothing is built
 * while the friend list is empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendsListHandler : MonoBehaviour
{

	public GameObject prefab_friendItem;
	public GameObject prefab_requestItem;
	public GameObject prefab_sRequestItem;
	
	public UIGrid scrollViewGrid;
	
	/// <summary>
	/// The view shown now; Open ignores a click on the same view.
	/// </summary>
	private FriendListCommand currentCommand;
	
	public Account account;
	
	public List<FriendElement> friendListElements = new List<FriendElement>();
	
	// Use this for initialization
	void Start ()
	{
		account = Account.Instance;
		
		// With no friends, no view is built and Open returns early as well, so pending requests
		// are never shown either.
		if(account.GetFriendList().Count == 0)
			return;
		
		currentCommand = FriendListCommand.ShowFriendList;
		CreateGridElements(currentCommand);
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public void Open()
	{
		// Open must run from an NGUI button callback: UIButton.current is the clicked button, and
		// its FriendListCommands gives the view to show.
		FriendListCommands command = UIButton.current.gameObject.GetComponent<FriendListCommands>();
		FriendListCommand newCommand = command.command;
	
		if(currentCommand == newCommand)
			return;
		
		if(account.GetFriendList().Count == 0)
			return;
		
		switch (newCommand)
		{
		// Search builds nothing and keeps the current rows, but it still becomes the current
		// command, so a later click on the previous view rebuilds that view.
		case FriendListCommand.ShowSearch:
			break;
		default:
			CreateGridElements(newCommand);
			break;
		}
		
		currentCommand = newCommand;
	}
	
	private void ClearGridElements()
	{
		// Destroy takes effect at the end of the frame, while Clear drops the references at once.
		for(int i = friendListElements.Count - 1; i >= 0; --i)
			Destroy(friendListElements[i].gameObject);
		
		friendListElements.Clear();
	}
	
	private GameObject InstantiateElement(GameObject prefab, Transform parent)
	{
		GameObject go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);
		
		// Reparenting keeps the world transform, so local scale and position are reset afterward
		// to place the item at the grid's origin at unit size.
		go.transform.parent = parent;
		
		go.transform.localScale = Vector3.one;
		go.transform.localPosition = Vector3.zero;
		
		return go;
	}
	
	private void ShowFriendList()
	{
		
	}
	
	private void CreateGridElements(FriendListCommand newCommand)
	{
		ClearGridElements();
		
		List<Friend> list = null;
		GameObject element = null;
		
		switch (newCommand)
		{
		case FriendListCommand.ShowFriendList:
			element = prefab_friendItem;
			// The friend and blocked views lay out three items per row; the request views lay out
			// one.
			scrollViewGrid.maxPerLine = 3;
			list = account.GetFriendList();
			break;
		case FriendListCommand.ShowReceivedRequests:
			element = prefab_requestItem;
			scrollViewGrid.maxPerLine = 1;
			list = account.GetFriendRequestList();
			break;
		case FriendListCommand.ShowSentRequests:
			element = prefab_sRequestItem;
			scrollViewGrid.maxPerLine = 1;
			list = account.GetFriendRequestList();
			break;
		case FriendListCommand.ShowBlockedUsers:
			element = prefab_friendItem;
			scrollViewGrid.maxPerLine = 3;
			list = account.GetFriendList();
			break;
		}
		
		for(int i = 0; i < list.Count; ++i)
		{
			// Each view gets its own entries: Friends and Favorites, Blocked users, or the requests
			// (both ways in one list) that the other user proposed (received) or the player did (sent).
			if(newCommand == FriendListCommand.ShowFriendList ? list[i].friendState == FriendState.Friends || list[i].friendState == FriendState.Favorites
				: newCommand == FriendListCommand.ShowBlockedUsers ? list[i].friendState == FriendState.Blocked
				: newCommand == FriendListCommand.ShowReceivedRequests ? list[i].proposer == list[i].name
				: list[i].proposer != list[i].name)
			{
				var go = InstantiateElement(element, scrollViewGrid.transform);
				if(newCommand == FriendListCommand.ShowFriendList)
				{
					FriendElement el = go.GetComponent<FriendElement>();
					el.name.text = list[i].name;
					// Users who are not Online or Playing show their last-seen text; the others
					// show the state's name, for example "Online".
					if(list[i].onlineState != OnlineState.Online && list[i].onlineState != OnlineState.Playing)
						el.onlineState.text = list[i].lastSeen;
					else
						el.onlineState.text = list[i].onlineState.ToString();
					
					friendListElements.Add(el);
				}
				if(newCommand == FriendListCommand.ShowReceivedRequests)
				{
					FriendElement el = go.GetComponent<FriendElement>();
					el.name.text = list[i].name;
					if(list[i].onlineState != OnlineState.Online && list[i].onlineState != OnlineState.Playing)
						el.onlineState.text = list[i].lastSeen;
					else
						el.onlineState.text = list[i].onlineState.ToString();
					
					friendListElements.Add(el);
				}
				if(newCommand == FriendListCommand.ShowSentRequests)
				{
					FriendElement el = go.GetComponent<FriendElement>();
					el.name.text = list[i].name;
					if(list[i].onlineState != OnlineState.Online && list[i].onlineState != OnlineState.Playing)
						el.onlineState.text = list[i].lastSeen;
					else
						el.onlineState.text = list[i].onlineState.ToString();
					
					el.onlineState.text = "????";
					
					friendListElements.Add(el);
				}
				// Blocked rows show only the last-seen text, whatever their online state.
				if(newCommand == FriendListCommand.ShowBlockedUsers && list[i].friendState == FriendState.Blocked)
				{
					FriendElement el = go.GetComponent<FriendElement>();
					el.name.text = list[i].name;
					el.onlineState.text = list[i].lastSeen;
					
					friendListElements.Add(el);
				}
			}
		}
		
		// Lays out the newly added items in the grid.
		scrollViewGrid.Reposition();
	}
}
