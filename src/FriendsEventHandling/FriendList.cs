/*
 * Builds the confirmed friends grid. On enable it subscribes to the handler's friends update,
 * queries the current friends and draws them, and every later update repeats the same steps.
 * GetConfirmedFriends splits the list into favorites and friends and drops every other state.
 * CreateFriendList then destroys the previous rows and creates one FriendItem per entry, favorites
 * first, wiring each button to OnClickUnBlock. UpdateGrid must follow the split, because it draws
 * from those two lists.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FriendsEventHandling
{
	public class FriendList : ICreateUIElement
	{
		#region Variables
		[SerializeField]
		private UIGrid m_grid;
		[SerializeField]
		private UIScrollView m_scrollView;

		[SerializeField]
		private GameObject prefab_friendItem;

		private List<Friend> m_friends = new List<Friend>(); 
		private List<Friend> m_favorites = new List<Friend>();

		private List<FriendItem> m_friendItems = new List<FriendItem>();
		#endregion Variables
		
		#region MonoBehaviour
		void OnEnable()
		{
			FriendsEventHandler.Instance.onFriendsUpdated += ListenFriendsUpdated;
			// Reading Instance on the line above finds or creates the handler, so its query
			// responder is registered before this query runs and friends known before enabling are
			// shown at once.
			GetConfirmedFriends(QueryManager.SendStruct<Friends>().friends);
			UpdateGrid();
		}

		void OnDisable()
		{
			// Unsubscribing stops a disabled list from rebuilding rows on later updates.
			FriendsEventHandler.Instance.onFriendsUpdated -= ListenFriendsUpdated;
		}
		#endregion MonoBehaviour
		
		#region FriendUpdates
		public void ListenFriendsUpdated(ref Friends e)
		{
			GetConfirmedFriends(e.friends);
			UpdateGrid();
		}
		
		public void GetConfirmedFriends(List<Friend> friends)
		{
			// Both lists are rebuilt from scratch, so a friend whose state changed, for example to
			// Blocked, drops out on the next update.
			m_friends.Clear();
			m_favorites.Clear();
			
			for(int i = 0; i < friends.Count; ++i)
			{
				
				switch (friends[i].friendState)
				{
					case FriendState.Friends:
						m_friends.Add(friends[i]);
						break;
					case FriendState.Favorites:
						m_favorites.Add(friends[i]);
						break;
					default:
						break;
				}
			}
		}
		
		public void UpdateGrid()
		{
			CreateFriendList();
			m_grid.Reposition();
			m_scrollView.UpdateScrollbars();
		}

		/// <summary>
		/// The friend button (wired by this name) blocks that friend; the next update moves them to the blocked list.
		/// </summary>
		public void OnClickUnBlock(GameObject go)
		{
			// UIButton.current is only set while NGUI dispatches a click, so a call from anywhere
			// else does nothing.
			if(UIButton.current != null)
			{
				FriendItem item = UIButton.current.GetComponentInParent<FriendItem>();
				if(item != null)
					FriendsEventHandler.Instance.BlockUser(item.UserInfo.name);
			}
		}
		#endregion FriendUpdates
		
		#region Creator
		private void CreateFriendList()
		{
			// The items of the last update are replaced.
			for(int i = 0; i < m_friendItems.Count; ++i)
				NGUITools.DestroyImmediate(m_friendItems[i].gameObject);
			m_friendItems.Clear();
			// Sorted Friends by Favorites
			for(int i = 0; i < m_favorites.Count; ++i)
			{
				var go = CreateUIElement(prefab_friendItem, m_grid.transform);
				// The "1" and "2" prefixes put favorites ahead of friends whenever the grid orders
				// its children by name.
				go.name = "1" + m_favorites[i].name;
				FriendItem item = go.GetComponent<FriendItem>();
				item.UserInfo = m_favorites[i];
				item.FriendButton.onClick.Add(new EventDelegate(this, "OnClickUnBlock"));
				
				// Linking the drag component to the scroll view lets the list be dragged by its
				// rows.
				go.GetComponent<UIDragScrollView>().scrollView = m_scrollView;
				m_friendItems.Add(item);
			}
			
			for(int i = 0; i < m_friends.Count; ++i)
			{
				var go = CreateUIElement(prefab_friendItem, m_grid.transform);
				go.name = "2" + m_friends[i].name;

				FriendItem item = go.GetComponent<FriendItem>();
				item.UserInfo = m_friends[i];
				item.FriendButton.onClick.Add(new EventDelegate(this, "OnClickUnBlock"));

				go.GetComponent<UIDragScrollView>().scrollView = m_scrollView;
				m_friendItems.Add(item);
			}
		}
		#endregion Creator
	}
}
