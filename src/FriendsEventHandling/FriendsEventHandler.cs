/*
 * Sits between Account and the friend UI. It relays Account's friends update and action result
 * events as its own events and keeps the last friends list and the notifications split into sent
 * and received. It answers QueryManager queries for those three from the stored data. The single
 * instance is reached through Instance. Accept, remove and block forward to Account one at a time:
 * each sets a busy flag that any result event clears, and calls made while the flag is set are
 * dropped.
 */
using UnityEngine;
using System.Collections.Generic;

namespace FriendsEventHandling
{
	public class FriendsEventHandler : MonoBehaviour 
	{
		/// <summary>
		/// Cached by Instance; null until it is first read.
		/// </summary>
		static FriendsEventHandler instance;

		#region Constructor
		private FriendsEventHandler()
		{

		}

		internal static FriendsEventHandler Instance
		{
			get 
			{
				// The getter reuses a handler already in the scene before creating one. With none
				// present, it creates a GameObject named FriendsControlPanel, and AddComponent
				// runs Awake at once, so listeners are registered before the instance is returned.
				if(instance == null)
				{
					FriendsEventHandler existing = (FriendsEventHandler)GameObject.FindObjectOfType(typeof(FriendsEventHandler));
	
					if(existing == null)
					{
						var go = new GameObject("FriendsControlPanel");
						instance = go.AddComponent<FriendsEventHandler>();
					}
					else 
					{
						instance = existing;
					}
				}


				return instance;
			}
		}


		#endregion Constructor

		#region Variables
		private List<FriendNotification> m_sent = new List<FriendNotification>();
		private List<FriendNotification> m_received = new List<FriendNotification>();
		private List<Friend> m_friends = new List<Friend>();

		/// <summary>
		/// True from a forwarded action until any result event arrives. While it is true,
		/// AcceptFriendRequest, RemoveFriendRequest and BlockUser do nothing.
		/// </summary>
		private bool m_controlling = false;
		#endregion Variables

		#region Events
		public event ActionRef<FriendRequestsSent> onSentFriendRequests;
		public event ActionRef<FriendRequestsReceived> onReceivedFriendRequests;
		public event ActionRef<AccountFriendRequestResult> onAddFriendRequestResult;
		public event ActionRef<AccountFriendRequestResult> onBlockUserResult;
		public event ActionRef<AccountFriendRequestResult> onRemoveFriendResult;
		public event ActionRef<AccountFriendRequestResult> onFavoriteFriendResult;
		public event ActionRef<Friends> onFriendsUpdated;
		#endregion Events

		#region RaiseEvents
		/// <summary>
		/// Each raise method wraps its data in the event struct and invokes subscribers only if
		/// there are any, since invoking a null event would throw.
		/// </summary>
		private void RaiseTheSentFriendRequests(List<FriendNotification> sortedList)
		{
			FriendRequestsSent e;
			e.sent = sortedList;

			if(onSentFriendRequests != null)
				onSentFriendRequests(ref e);
		}

		private void RaiseTheReceivedFriendRequests(List<FriendNotification> sortedList)
		{
			FriendRequestsReceived e;
			e.received = sortedList;
			
			if(onReceivedFriendRequests != null)
				onReceivedFriendRequests(ref e);
		}

		private void RaiseTheFriendsUpdated(List<Friend> sortedList)
		{
			Friends e;
			e.friends = sortedList;

			if(onFriendsUpdated != null)
				onFriendsUpdated(ref e);
		}

		private void RaiseTheFriendRequestResult(AccountFriendRequestResult e)
		{
			if(onAddFriendRequestResult != null)
				onAddFriendRequestResult(ref e);
		}

		private void RaiseTheFavoriteFriendResult(AccountFriendRequestResult e)
		{
			if(onFavoriteFriendResult != null)
				onFavoriteFriendResult(ref e);
		}


		private void RaiseTheBlockUserResult(AccountFriendRequestResult e)
		{
			if(onBlockUserResult != null)
				onBlockUserResult(ref e);
		}

		private void RaiseTheRemoveFriendResult(AccountFriendRequestResult e)
		{
			if(onRemoveFriendResult != null)
				onRemoveFriendResult(ref e);
		}
		#endregion RaiseEvents

		#region MonoBehaviour
		/// <summary>
		/// Registering here makes the listeners and responders exist as soon as the component does.
		/// OnDestroy removes them so Account and QueryManager stop calling a destroyed handler.
		/// </summary>
		void Awake()
		{
			Account.Instance.onFriendsUpdatedEvent += ListenFriendsUpdatedEvent;
			Account.Instance.onAddFriendRequestResult += ListenAddFriendRequestResult;
			Account.Instance.onBlockUserResult += ListenBlockUserResult;
			Account.Instance.onFavoriteFriendResult += ListenFavoriteFriendResult;
			Account.Instance.onRemoveFriendResult += ListenRemoveFriendResult;

			QueryManager.RegisterStruct<FriendRequestsSent>(QueriedSentFriendRequests);
			QueryManager.RegisterStruct<FriendRequestsReceived>(QueriedReceivedFriendRequests);

			QueryManager.RegisterStruct<Friends>(QueriedFriends);
		}

		void OnDestroy()
		{
			Account.Instance.onFriendsUpdatedEvent -= ListenFriendsUpdatedEvent;
			Account.Instance.onAddFriendRequestResult -= ListenAddFriendRequestResult;
			Account.Instance.onAddFriendRequestResult -= ListenAddFriendRequestResult;
			Account.Instance.onBlockUserResult -= ListenBlockUserResult;
			Account.Instance.onFavoriteFriendResult -= ListenFavoriteFriendResult;
			Account.Instance.onRemoveFriendResult -= ListenRemoveFriendResult;

			QueryManager.UnRegisterStruct<FriendRequestsSent>(QueriedSentFriendRequests);
			QueryManager.UnRegisterStruct<FriendRequestsReceived>(QueriedReceivedFriendRequests);
			QueryManager.UnRegisterStruct<Friends>(QueriedFriends);
		}
		#endregion MonoBehaviour

		#region FriendUpdates
		private void ListenFriendsUpdatedEvent(ref AccountFriendsUpdatedEvent e)
		{
			// The incoming list reference is stored as it is, not copied.
			m_friends = e.friends;

			// The sent and received lists are cleared in place rather than replaced, so a list
			// handed out earlier by a query or event is emptied and refilled as well.
			m_sent.Clear();
			m_received.Clear();
			for(int i = 0; i < e.notifications.Count; ++i)
			{
				// The exact type test skips every other notification type, including types derived
				// from FriendNotification.
				if(e.notifications[i].GetType() == typeof(FriendNotification))
				{
					FriendNotification friend = (FriendNotification)e.notifications[i];
					switch(friend.SenderType)
					{
						// For example, a request the player sent (SenderType.You) goes to m_sent,
						// and one from another user goes to m_received.
						case SenderType.You: m_sent.Add(friend); break;
						case SenderType.Other: m_received.Add(friend); break;
						default: break;
					}
				}
			}

			RaiseTheReceivedFriendRequests(m_received);
			RaiseTheSentFriendRequests(m_sent);
			RaiseTheFriendsUpdated(m_friends);
		}
		#endregion FriendUpdates

		#region FriendRequest

		// Add Friend Result
		private void ListenAddFriendRequestResult(ref AccountFriendRequestResult e)
		{
			RaiseTheFriendRequestResult(e);
			// The result is raised before the flag clears, so an action started by a subscriber
			// from inside its handler is still dropped.
			m_controlling = false;
		}

		private void ListenRemoveFriendResult(ref AccountFriendRequestResult e)
		{
			RaiseTheRemoveFriendResult(e);
			m_controlling = false;
		}

		private void ListenBlockUserResult(ref AccountFriendRequestResult e)
		{
			RaiseTheBlockUserResult(e);
			m_controlling = false;
		}

		private void ListenFavoriteFriendResult(ref AccountFriendRequestResult e)
		{
			RaiseTheFavoriteFriendResult(e);
			m_controlling = false;
		}

		public void AcceptFriendRequest(string name)
		{
			// For example, if two quick clicks call this before any result arrives, the second
			// call is dropped because the first one set m_controlling.
			if(!m_controlling)
			{
				Account.Instance.AcceptFriendRequest(name);
				m_controlling = true;
			}
		}

		public void RemoveFriendRequest(string name)
		{
			if(!m_controlling)
			{
				Account.Instance.RemoveFriend(name);
				m_controlling = true;
			}
		}
		public void BlockUser(string name)
		{
			if(!m_controlling)
			{
				Account.Instance.BlockFriend(name);
				m_controlling = true;
			}
		}
		#endregion FriendRequest

		#region QueriedRequestyFriendData
		/// <summary>
		/// Queries receive the stored lists themselves, not copies.
		/// </summary>
		private void QueriedSentFriendRequests(ref FriendRequestsSent queryData)
		{
			queryData.sent = m_sent;
		}

		private void QueriedReceivedFriendRequests(ref FriendRequestsReceived queryData)
		{
			queryData.received = m_received;
		}

		private void QueriedFriends(ref Friends queryData)
		{
			queryData.friends = m_friends;
		}

		#endregion QueriedRequestyFriendData
	}
}
