// Stands in for Photon Chat (ExitGames.Client.Photon.Chat): ChatClient, ChatChannel, the listener
// interface and the state, status and cause types. No server: every ChatClient in the process talks to
// one in-process hub (ChatHub below) that keeps channels with their history, subscribers, the users'
// online statuses and friend lists, separately per AppId and AppVersion as Photon's virtual apps are.
// Operations reach the hub at once; what the hub sends back to a client (state changes, subscriptions,
// messages, status updates) waits in that client's inbox and reaches its listener only from Service().
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
	public enum ChatState
	{
		Uninitialized,
		ConnectingToNameServer,
		ConnectedToNameServer,
		Authenticating,
		Authenticated,
		DisconnectingFromNameServer,
		ConnectingToFrontEnd,
		ConnectedToFrontEnd,
		DisconnectingFromFrontEnd,
		QueuedComingFromFrontEnd,
		Disconnecting,
		Disconnected
	}

	public enum ChatDisconnectCause
	{
		None,
		DisconnectByServerUserLimit,
		ExceptionOnConnect,
		DisconnectByServer,
		TimeoutDisconnect,
		Exception,
		InvalidAuthentication,
		MaxCcuReached,
		InvalidRegion,
		OperationNotAllowedInCurrentState,
		CustomAuthenticationFailed
	}

	/// <summary>Status values of chat users; other values are free for the game to use.</summary>
	public static class ChatUserStatus
	{
		public const int Offline = 0;
		public const int Invisible = 1;
		public const int Online = 2;
		public const int Away = 3;
		public const int DND = 4;
		public const int LFG = 5;
		public const int Playing = 6;
	}

	public class AuthenticationValues
	{
		public CustomAuthenticationType AuthType = CustomAuthenticationType.None;
		public string AuthGetParameters;
		public object AuthPostData;
		public string Token;
		public string UserId;

		public AuthenticationValues()
		{
		}

		public AuthenticationValues(string userId)
		{
			UserId = userId;
		}

		public override string ToString()
		{
			return string.Format("AuthenticationValues UserId: {0}, GetParameters: {1} Token available: {2}", UserId, AuthGetParameters, Token != null);
		}
	}

	public interface IChatClientListener
	{
		void OnDisconnected();

		void OnConnected();

		void OnChatStateChange(ChatState state);

		void OnGetMessages(string channelName, string[] senders, object[] messages);

		void OnPrivateMessage(string sender, object message, string channelName);

		void OnSubscribed(string[] channels, bool[] results);

		void OnUnsubscribed(string[] channels);

		void OnStatusUpdate(string user, int status, bool gotMessage, object message);
	}

	public class ChatChannel
	{
		public readonly string Name;
		public readonly List<string> Senders = new List<string>();
		public readonly List<object> Messages = new List<object>();
		public int MessageLimit;

		public ChatChannel(string name)
		{
			Name = name;
		}

		public bool IsPrivate { get; internal set; }

		public int MessageCount
		{
			get { return Messages.Count; }
		}

		public void Add(string sender, object message)
		{
			Senders.Add(sender);
			Messages.Add(message);
			TruncateMessages();
		}

		public void Add(string[] senders, object[] messages)
		{
			Senders.AddRange(senders);
			Messages.AddRange(messages);
			TruncateMessages();
		}

		public void TruncateMessages()
		{
			if (MessageLimit <= 0 || Messages.Count <= MessageLimit)
			{
				return;
			}
			int excess = Messages.Count - MessageLimit;
			Senders.RemoveRange(0, excess);
			Messages.RemoveRange(0, excess);
		}

		public void ClearMessages()
		{
			Senders.Clear();
			Messages.Clear();
		}

		public string ToStringMessages()
		{
			// Messages are joined with "\n", with no line break after the last one. Photon's
			// ChatChannel.ToStringMessages ends every line with a line break, the last one
			// included.
			return string.Join("\n", Messages.Select((m, i) => Senders[i] + ": " + m).ToArray());
		}
	}

	public class ChatClient
	{
		struct Pending
		{
			public long seq;
			public Action run;
		}

		readonly IChatClientListener listener;
		readonly List<Pending> inbox = new List<Pending>();
		long nextSeq;
		internal ChatHub.Session session;

		public readonly Dictionary<string, ChatChannel> PublicChannels = new Dictionary<string, ChatChannel>();
		public readonly Dictionary<string, ChatChannel> PrivateChannels = new Dictionary<string, ChatChannel>();

		public ChatClient(IChatClientListener listener)
		{
			this.listener = listener;
			State = ChatState.Uninitialized;
		}

		public ChatState State { get; private set; }

		public ChatDisconnectCause DisconnectedCause { get; private set; }

		public string AppId { get; private set; }

		public string AppVersion { get; private set; }

		public AuthenticationValues AuthValues { get; set; }

		public string UserId
		{
			get { return AuthValues != null ? AuthValues.UserId : null; }
		}

		public bool CanChat
		{
			get { return State == ChatState.ConnectedToFrontEnd && session != null; }
		}

		public bool Connect(string appId, string appVersion, string userId, AuthenticationValues authValues)
		{
			if (session != null)
			{
				Debug.LogWarning("ChatClient.Connect() failed: the client is connected already. State: " + State);
				return false;
			}
			AppId = appId;
			AppVersion = appVersion;
			AuthValues = authValues ?? new AuthenticationValues();
			if (userId != null)
			{
				AuthValues.UserId = userId;
			}
			DisconnectedCause = ChatDisconnectCause.None;
			State = ChatState.ConnectingToNameServer;
			Post(delegate { ChangeState(ChatState.ConnectedToNameServer); });
			Post(delegate { ChangeState(ChatState.Authenticating); });
			if (string.IsNullOrEmpty(UserId))
			{
				Post(delegate
				{
					DisconnectedCause = ChatDisconnectCause.InvalidAuthentication;
					ChangeState(ChatState.Disconnected);
					listener.OnDisconnected();
				});
				return true;
			}
			session = ChatHub.Open(this, appId + "/" + appVersion, UserId);
			Post(delegate { ChangeState(ChatState.Authenticated); });
			Post(delegate { ChangeState(ChatState.ConnectingToFrontEnd); });
			Post(delegate
			{
				ChangeState(ChatState.ConnectedToFrontEnd);
				listener.OnConnected();
			});
			return true;
		}

		/// <summary>Delivers what the hub sent this client before the call, in order.</summary>
		public void Service()
		{
			long limit = nextSeq;
			while (inbox.Count > 0 && inbox[0].seq < limit)
			{
				Pending next = inbox[0];
				inbox.RemoveAt(0);
				next.run();
			}
		}

		public void Disconnect()
		{
			if (session == null)
			{
				return;
			}
			ChatHub.Close(session);
			session = null;
			inbox.Clear();
			Post(delegate
			{
				ChangeState(ChatState.Disconnected);
				listener.OnDisconnected();
			});
		}

		public bool Subscribe(string[] channels)
		{
			return Subscribe(channels, 0);
		}

		/// <summary>messagesFromHistory: 0 none, -1 all the channel keeps, n at most the last n.</summary>
		public bool Subscribe(string[] channels, int messagesFromHistory)
		{
			if (!Ready("Subscribe") || channels == null || channels.Length == 0)
			{
				return false;
			}
			ChatHub.Subscribe(session, channels, messagesFromHistory);
			return true;
		}

		public bool Unsubscribe(string[] channels)
		{
			if (!Ready("Unsubscribe") || channels == null || channels.Length == 0)
			{
				return false;
			}
			ChatHub.Unsubscribe(session, channels);
			return true;
		}

		public bool PublishMessage(string channelName, object message)
		{
			if (!Ready("PublishMessage") || string.IsNullOrEmpty(channelName) || message == null)
			{
				return false;
			}
			ChatHub.Publish(session, channelName, message);
			return true;
		}

		public bool SendPrivateMessage(string target, object message)
		{
			if (!Ready("SendPrivateMessage") || string.IsNullOrEmpty(target) || message == null)
			{
				return false;
			}
			ChatHub.SendPrivate(session, target, message);
			return true;
		}

		public bool SetOnlineStatus(int status)
		{
			return SetOnlineStatus(status, null, true);
		}

		public bool SetOnlineStatus(int status, object message)
		{
			return SetOnlineStatus(status, message, false);
		}

		public bool SetOnlineStatus(int status, object message, bool skipMessage)
		{
			if (!Ready("SetOnlineStatus"))
			{
				return false;
			}
			ChatHub.SetStatus(session, status, message, skipMessage);
			return true;
		}

		public bool AddFriends(string[] friends)
		{
			if (!Ready("AddFriends") || friends == null || friends.Length == 0)
			{
				return false;
			}
			ChatHub.AddFriends(session, friends);
			return true;
		}

		public bool RemoveFriends(string[] friends)
		{
			if (!Ready("RemoveFriends") || friends == null || friends.Length == 0)
			{
				return false;
			}
			ChatHub.RemoveFriends(session, friends);
			return true;
		}

		public string GetPrivateChannelNameByUser(string userName)
		{
			return string.Format("{0}:{1}", UserId, userName);
		}

		public bool TryGetChannel(string channelName, bool isPrivate, out ChatChannel channel)
		{
			return (isPrivate ? PrivateChannels : PublicChannels).TryGetValue(channelName, out channel);
		}

		public bool TryGetChannel(string channelName, out ChatChannel channel)
		{
			return PublicChannels.TryGetValue(channelName, out channel) || PrivateChannels.TryGetValue(channelName, out channel);
		}

		bool Ready(string operation)
		{
			if (!CanChat)
			{
				Debug.LogWarning("ChatClient." + operation + " called while not connected to the front end server.");
				return false;
			}
			return true;
		}

		void ChangeState(ChatState state)
		{
			State = state;
			listener.OnChatStateChange(state);
		}

		internal void Post(Action run)
		{
			inbox.Add(new Pending { seq = nextSeq++, run = run });
		}

		// ---------- what arrives from the hub ----------

		internal void Subscribed(string[] channels, bool[] results)
		{
			for (int i = 0; i < channels.Length; i++)
			{
				if (results[i] && !PublicChannels.ContainsKey(channels[i]))
				{
					// The new channel keeps MessageLimit 0, so TruncateMessages never trims its
					// history here. Photon's ChatClient copies its own MessageLimit into each
					// public channel it creates.
					PublicChannels.Add(channels[i], new ChatChannel(channels[i]));
				}
			}
			listener.OnSubscribed(channels, results);
		}

		internal void Unsubscribed(string[] channels)
		{
			foreach (string name in channels)
			{
				PublicChannels.Remove(name);
			}
			listener.OnUnsubscribed(channels);
		}

		internal void Messages(string channelName, string[] senders, object[] messages)
		{
			ChatChannel channel;
			if (!PublicChannels.TryGetValue(channelName, out channel))
			{
				Debug.LogWarning("Channel " + channelName + " for incoming message event not found.");
				return;
			}
			channel.Add(senders, messages);
			listener.OnGetMessages(channelName, senders, messages);
		}

		internal void PrivateMessage(string sender, string target, object message)
		{
			string channelName = UserId == sender ? GetPrivateChannelNameByUser(target) : GetPrivateChannelNameByUser(sender);
			ChatChannel channel;
			if (!PrivateChannels.TryGetValue(channelName, out channel))
			{
				// As with public channels, no MessageLimit is copied in, so this history is never
				// trimmed. Photon's ChatClient sets its own MessageLimit on each new private
				// channel.
				channel = new ChatChannel(channelName);
				channel.IsPrivate = true;
				PrivateChannels.Add(channelName, channel);
			}
			channel.Add(sender, message);
			listener.OnPrivateMessage(sender, message, channelName);
		}

		internal void StatusUpdate(string user, int status, bool gotMessage, object message)
		{
			listener.OnStatusUpdate(user, status, gotMessage, message);
		}
	}

	/// <summary>The chat server, in this process: one per process, shared by every ChatClient.</summary>
	internal static class ChatHub
	{
		const int HistoryLength = 100;

		internal class Session
		{
			public ChatClient client;
			public App app;
			public string userId;
			public int status = ChatUserStatus.Online;
			public bool hasMessage;
			public object message;
			public readonly HashSet<string> friends = new HashSet<string>();

			public int VisibleStatus
			{
				get { return status == ChatUserStatus.Invisible ? ChatUserStatus.Offline : status; }
			}
		}

		internal class Channel
		{
			public readonly List<string> senders = new List<string>();
			public readonly List<object> messages = new List<object>();
			public readonly List<Session> subscribers = new List<Session>();
		}

		internal class App
		{
			public readonly Dictionary<string, Channel> channels = new Dictionary<string, Channel>();
			public readonly List<Session> sessions = new List<Session>();
		}

		static readonly Dictionary<string, App> apps = new Dictionary<string, App>();

		public static Session Open(ChatClient client, string appKey, string userId)
		{
			App app;
			if (!apps.TryGetValue(appKey, out app))
			{
				app = new App();
				apps.Add(appKey, app);
			}
			Session s = new Session { client = client, app = app, userId = userId };
			app.sessions.Add(s);
			return s;
		}

		public static void Close(Session s)
		{
			foreach (Channel c in s.app.channels.Values)
			{
				c.subscribers.Remove(s);
			}
			s.app.sessions.Remove(s);
			if (!s.app.sessions.Any(o => o.userId == s.userId))
			{
				NotifyWatchers(s.app, s.userId, ChatUserStatus.Offline, false, null);
			}
		}

		public static void Subscribe(Session s, string[] channelNames, int messagesFromHistory)
		{
			string[] names = (string[])channelNames.Clone();
			bool[] results = new bool[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				if (string.IsNullOrEmpty(names[i]))
				{
					continue;
				}
				Channel c;
				if (!s.app.channels.TryGetValue(names[i], out c))
				{
					c = new Channel();
					s.app.channels.Add(names[i], c);
				}
				if (!c.subscribers.Contains(s))
				{
					c.subscribers.Add(s);
				}
				results[i] = true;
			}
			ChatClient client = s.client;
			client.Post(delegate { client.Subscribed(names, results); });
			if (messagesFromHistory == 0)
			{
				return;
			}
			for (int i = 0; i < names.Length; i++)
			{
				if (!results[i])
				{
					continue;
				}
				Channel c = s.app.channels[names[i]];
				int count = messagesFromHistory < 0 ? c.messages.Count : Math.Min(messagesFromHistory, c.messages.Count);
				if (count == 0)
				{
					continue;
				}
				string name = names[i];
				string[] senders = c.senders.Skip(c.senders.Count - count).ToArray();
				object[] messages = c.messages.Skip(c.messages.Count - count).ToArray();
				client.Post(delegate { client.Messages(name, senders, messages); });
			}
		}

		public static void Unsubscribe(Session s, string[] channelNames)
		{
			string[] names = (string[])channelNames.Clone();
			foreach (string name in names)
			{
				Channel c;
				if (name != null && s.app.channels.TryGetValue(name, out c))
				{
					c.subscribers.Remove(s);
				}
			}
			ChatClient client = s.client;
			client.Post(delegate { client.Unsubscribed(names); });
		}

		public static void Publish(Session s, string channelName, object message)
		{
			Channel c;
			if (!s.app.channels.TryGetValue(channelName, out c) || !c.subscribers.Contains(s))
			{
				Debug.LogWarning("PublishMessage to " + channelName + " refused: the user is not subscribed to it.");
				return;
			}
			c.senders.Add(s.userId);
			c.messages.Add(message);
			if (c.messages.Count > HistoryLength)
			{
				c.senders.RemoveAt(0);
				c.messages.RemoveAt(0);
			}
			string sender = s.userId;
			foreach (Session to in c.subscribers.ToArray())
			{
				ChatClient client = to.client;
				client.Post(delegate { client.Messages(channelName, new string[] { sender }, new object[] { message }); });
			}
		}

		public static void SendPrivate(Session s, string target, object message)
		{
			string sender = s.userId;
			foreach (Session to in s.app.sessions.Where(o => o.userId == target || o == s).ToArray())
			{
				ChatClient client = to.client;
				client.Post(delegate { client.PrivateMessage(sender, target, message); });
			}
		}

		public static void SetStatus(Session s, int status, object message, bool skipMessage)
		{
			s.status = status;
			if (!skipMessage)
			{
				s.hasMessage = true;
				s.message = message;
			}
			NotifyWatchers(s.app, s.userId, s.VisibleStatus, !skipMessage, skipMessage ? null : message);
		}

		/// <summary>Friends that are online answer at once with their status, as the server does.</summary>
		public static void AddFriends(Session s, string[] friends)
		{
			ChatClient client = s.client;
			foreach (string friend in friends)
			{
				if (friend == null || !s.friends.Add(friend))
				{
					continue;
				}
				Session online = s.app.sessions.LastOrDefault(o => o.userId == friend && o.VisibleStatus != ChatUserStatus.Offline);
				if (online != null)
				{
					string user = friend;
					int status = online.VisibleStatus;
					bool gotMessage = online.hasMessage;
					object message = online.message;
					client.Post(delegate { client.StatusUpdate(user, status, gotMessage, message); });
				}
			}
		}

		public static void RemoveFriends(Session s, string[] friends)
		{
			foreach (string friend in friends)
			{
				s.friends.Remove(friend);
			}
		}

		/// <summary>Status updates go to the sessions that have the user as a friend.</summary>
		static void NotifyWatchers(App app, string userId, int status, bool gotMessage, object message)
		{
			foreach (Session w in app.sessions.Where(o => o.friends.Contains(userId)).ToArray())
			{
				ChatClient client = w.client;
				client.Post(delegate { client.StatusUpdate(userId, status, gotMessage, message); });
			}
		}
	}
}
