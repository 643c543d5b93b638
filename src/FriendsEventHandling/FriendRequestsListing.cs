/*
 * Keeps the request grid in step with the friends system. On enable it listens for pushed request
 * lists and also asks QueryManager for the current one. Each list, pushed or fetched, rebuilds the
 * grid from scratch. Accept and decline pass the clicked item's user name to FriendsEventHandler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FriendsEventHandling
{
	/// <summary>
	/// Lists the friend requests other users sent the player; an item's button accepts the request
	/// and its remove button declines it.
	/// </summary>
	public class FriendRequestsListing : ICreateUIElement
	{
		[SerializeField]
		private UIGrid m_grid;
		[SerializeField]
		private GameObject prefab_requestItem;

		private List<FriendRequestItem> m_items = new List<FriendRequestItem>();

		void OnEnable()
		{
			FriendsEventHandler.Instance.onReceivedFriendRequests += ListenReceivedFriendRequests;
			// The event brings only later lists, so the current one is fetched here; the default
			// query comes back as the registered handlers filled it.
			CreateRequestList(QueryManager.SendStruct<FriendRequestsReceived>().received);
		}

		void OnDisable()
		{
			FriendsEventHandler.Instance.onReceivedFriendRequests -= ListenReceivedFriendRequests;
		}

		public void ListenReceivedFriendRequests(ref FriendRequestsReceived e)
		{
			CreateRequestList(e.received);
		}

		public void OnClickAccept(GameObject go)
		{
			// UIButton.current is the button NGUI is calling back for, so its parent item tells
			// which request was clicked.
			FriendRequestItem item = UIButton.current.GetComponentInParent<FriendRequestItem>();
			FriendsEventHandler.Instance.AcceptFriendRequest(item.Info.Friend.name);
		}

		public void OnClickDecline(GameObject go)
		{
			FriendRequestItem item = UIButton.current.GetComponentInParent<FriendRequestItem>();
			FriendsEventHandler.Instance.RemoveFriendRequest(item.Info.Friend.name);
		}

		private void CreateRequestList(List<FriendNotification> received)
		{
			// DestroyImmediate takes the old items out at once, so Reposition below lays out only
			// the new ones.
			for(int i = 0; i < m_items.Count; ++i)
				NGUITools.DestroyImmediate(m_items[i].gameObject);
			m_items.Clear();

			for(int i = 0; i < received.Count; ++i)
			{
				var go = CreateUIElement(prefab_requestItem, m_grid.transform);
				go.name = received[i].Friend.name;

				FriendRequestItem item = go.GetComponent<FriendRequestItem>();
				item.Info = received[i];
				// EventDelegate finds the handler by its method name, so renaming OnClickAccept or
				// OnClickDecline breaks these buttons.
				item.ItemButton.onClick.Add(new EventDelegate(this, "OnClickAccept"));
				item.RemoveButton.onClick.Add(new EventDelegate(this, "OnClickDecline"));
				m_items.Add(item);
			}

			m_grid.Reposition();
		}
	}
}
