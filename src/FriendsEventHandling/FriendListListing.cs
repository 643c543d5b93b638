/*
 * Keeps the friends and favorites lists in step with the handler the same way FriendList does,
 * splitting each update by state. Its UpdateGrid only repositions the grid and refreshes the
 * scrollbars, so it lays out whatever children the grid already has and creates no rows of its
 * own.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FriendsEventHandling
{
	public class FriendListListing : ICreateUIElement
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
		#endregion Variables
		
		#region Testing
		void Start()
		{
			
		}
		#endregion Testing
		#region MonoBehaviour
		void OnEnable()
		{
			FriendsEventHandler.Instance.onFriendsUpdated += ListenFriendsUpdated;
			// Reading Instance first ensures the handler exists and answers this query with the
			// friends it already holds.
			GetConfirmedFriends(QueryManager.SendStruct<Friends>().friends);
			UpdateGrid();
		}
		
		void OnDisable()
		{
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
			// Entries in any other state, such as Blocked, end up in neither list.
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
			m_grid.Reposition();
			m_scrollView.UpdateScrollbars();
		}
		#endregion FriendUpdates
		
		#region Creator
		private void CreateFriendList()
		{

		}
		#endregion Creator
	}
}
