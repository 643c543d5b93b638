using System.Collections.Generic;
using FriendsControlPanel;
using FriendsEventHandling;
using PhotonChatGUI.ChannelUserOptions;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// The global chat window and the friends panel of the MainMenu garage menu (shown after login),
	/// and the prefabs they load: the channel user options, the input blocker, the friend
	/// notification, and the items of the friend lists.
	/// </summary>
	public static class SocialScene
	{
		/// <summary>The channels the chat window joins.</summary>
		public static readonly string[] Channels = { "Global", "Trade" };

		public static void RegisterPrefabs()
		{
			Engine.RegisterPrefab("InputBlocker", InputBlockerPrefab);
			Engine.RegisterPrefab("ChannelUserOptionsPopUp", ChannelUserOptionsPrefab);
			Engine.RegisterPrefab("FRNotificationPopUp", NotificationPrefab);
			Engine.RegisterPrefab("ChatUser", ChatUserPrefab);
			Engine.RegisterPrefab("FriendItem", FriendItemPrefab);
			Engine.RegisterPrefab("FriendRequestItem", FriendRequestItemPrefab);
			Engine.RegisterPrefab("BlockedUserItem", BlockedUserItemPrefab);
			Engine.RegisterPrefab("BlockedUserPopUp", BlockedUserPopUpPrefab);
			Engine.RegisterPrefab("FriendElement", FriendElementPrefab);
		}

		public static void Build(MainMenuScene scene)
		{
			Transform menu = scene.panelManager.menuPanel.transform;
			// On the UI root, so the lists under it are gone before it when the scene is unloaded.
			scene.root.gameObject.AddComponent<FriendsEventHandler>();
			BuildChat(menu, scene.root);
			BuildFriends(menu);
		}

		/// <summary>
		/// The chat: GlobalChatHandler connects it after login and, once the channels are subscribed,
		/// shows the chat button and the window (ChatWindowHandler keeps the window closed until the
		/// button opens it): channel list, the selected channel's messages, the typing field with the
		/// spam notice, the users.
		/// </summary>
		static void BuildChat(Transform menu, Transform root)
		{
			GameObject chatObject = Ui.Obj("Chat", menu);
			GlobalChatHandler chat = chatObject.AddComponent<GlobalChatHandler>();
			chat.channels = new List<string>(Channels);
			GameObject online = Ui.Obj("Online", chatObject.transform, 0, 0, false);
			chat.window = online;
			GameObject window = Ui.Obj("ChatWindow", online.transform, -380, 0);
			ChatWindowHandler handler = window.AddComponent<ChatWindowHandler>();
			handler.chatPanel = window.AddComponent<UIPanel>();
			handler.ChatButton = Ui.Button(online.transform, "ChatButton", -340, 320, "Chat", handler, "ToggleChatWindow").gameObject;
			chat.channelList = Ui.Label(window.transform, "Channels", -160, 120, "=");

			GameObject messages = Ui.Obj("Messages", window.transform, 60, 60);
			handler.clippingPanel = messages.AddComponent<UIPanel>();
			chat.messageList = messages.AddComponent<UITextList>();
			chat.messageList.style = UITextList.Style.Chat;
			chat.messageList.textLabel = Ui.Label(messages.transform, "Text", 0, 0, "=");

			UIInput input = Ui.Input(window.transform, "Typing", 60, -160);
			handler.typingAreaBox = input.GetComponent<BoxCollider>();
			GlobalChatTyping typing = input.gameObject.AddComponent<GlobalChatTyping>();
			typing.inputTyping = input;
			typing.spamNotice = Ui.Label(window.transform, "SpamNotice", 60, -210, "=");

			GameObject users = Ui.Obj("Users", window.transform, 300, 120);
			GlobalChatUserList userList = users.AddComponent<GlobalChatUserList>();
			userList.grid = Grid(users);
			userList.prefab_user = Engine.LoadPrefab("ChatUser");
			userList.popUpParent = root;
		}

		/// <summary>
		/// The friends panel (its button opens it and lays out the friend notifications, its close
		/// button closes it, as NGUI's UIButtonActivate does): tabs for the friends, requests and blocked users
		/// lists, the blocked user pop-up, and the older friends window with its views.
		/// </summary>
		static void BuildFriends(Transform menu)
		{
			FRNotificationHandler notifications = Ui.Obj("FriendNotifications", menu, 200, 250).AddComponent<FRNotificationHandler>();
			Ui.Set(notifications, "m_grid", Grid(notifications.gameObject));

			GameObject panel = Ui.Obj("FriendsPanel", menu, 0, 0, false);
			UIButton open = Ui.Button(menu, "FriendsButton", -120, 320, "Friends");
			open.onClick.Add(new EventDelegate(delegate { panel.SetActive(true); }));
			Ui.OnClick(open, notifications, "SetReadingView");
			Ui.Button(panel.transform, "CloseButton", 560, 300, "Close").onClick.Add(new EventDelegate(delegate { panel.SetActive(false); }));

			FriendList friends = ListObject<FriendList>(panel, "FriendList", 0);
			Ui.Set(friends, "prefab_friendItem", Engine.LoadPrefab("FriendItem"));
			Ui.Set(friends, "m_scrollView", friends.GetComponent<UIScrollView>());
			FriendRequestsListing requests = ListObject<FriendRequestsListing>(panel, "FriendRequests", 220);
			Ui.Set(requests, "prefab_requestItem", Engine.LoadPrefab("FriendRequestItem"));
			BlockedUsersListing blocked = ListObject<BlockedUsersListing>(panel, "BlockedUsers", 440);
			Ui.Set(blocked, "prefab_blockedUserItem", Engine.LoadPrefab("BlockedUserItem"));
			Ui.Set(blocked, "m_scrollView", blocked.GetComponent<UIScrollView>());
			blocked.transform.Find("Grid").gameObject.AddComponent<UIWidget>().width = 600;
			requests.enabled = blocked.enabled = false;

			FriendsControlPanel.FriendsControlPanel control = panel.AddComponent<FriendsControlPanel.FriendsControlPanel>();
			Ui.Set(control, "activeScript", friends);
			Tab(panel, "FriendsTab", 0, "Friends", friends);
			Tab(panel, "RequestsTab", 220, "FriendRequests", requests);
			Tab(panel, "BlockedTab", 440, "BlockedUsers", blocked);

			SelectedBlockedUser selected = Ui.Obj("SelectedBlockedUser", panel.transform).AddComponent<SelectedBlockedUser>();
			selected.enabled = false;
			Ui.Set(selected, "prefab_blockedUserPopUp", Engine.LoadPrefab("BlockedUserPopUp"));
			Ui.Set(selected, "prefab_inputBlocker", Engine.LoadPrefab("InputBlocker"));

			GameObject window = Ui.Obj("FriendsWindow", panel.transform, 0, -150);
			FriendsListHandler old = window.AddComponent<FriendsListHandler>();
			old.prefab_friendItem = old.prefab_requestItem = old.prefab_sRequestItem = Engine.LoadPrefab("FriendElement");
			old.scrollViewGrid = Grid(Ui.Obj("Grid", window.transform, 0, -60));
			FriendListCommand[] views = { FriendListCommand.ShowFriendList, FriendListCommand.ShowReceivedRequests, FriendListCommand.ShowSentRequests, FriendListCommand.ShowBlockedUsers };
			string[] keys = { "Friends", "ReceivedRequests", "SentRequests", "BlockedUsers" };
			for (int i = 0; i < views.Length; i++)
			{
				UIButton view = Ui.Button(window.transform, views[i].ToString(), 220 * i - 220, 0, keys[i], old, "Open");
				view.gameObject.AddComponent<FriendListCommands>().command = views[i];
			}
		}

		/// <summary>A list component on its own object with its grid and scroll view, under a title.</summary>
		static T ListObject<T>(GameObject panel, string name, float x) where T : MonoBehaviour
		{
			GameObject go = Ui.Obj(name, panel.transform, x, 150);
			go.AddComponent<UIScrollView>();
			UIGrid grid = Grid(Ui.Obj("Grid", go.transform));
			T list = go.AddComponent<T>();
			Ui.Set(list, "m_grid", grid);
			return list;
		}

		static void Tab(GameObject panel, string name, float x, string key, MonoBehaviour script)
		{
			UIButton tab = Ui.Button(panel.transform, name, x, 220, key);
			FriendsControlPanelEvent e = tab.gameObject.AddComponent<FriendsControlPanelEvent>();
			Ui.Set(e, "script", script);
			Ui.OnClick(tab, e, "RaiseTheEvent");
		}

		/// <summary>A grid laying its items out one under another.</summary>
		static UIGrid Grid(GameObject go)
		{
			UIGrid grid = go.GetComponent<UIGrid>() ?? go.AddComponent<UIGrid>();
			grid.arrangement = UIGrid.Arrangement.Vertical;
			grid.cellHeight = 70;
			return grid;
		}

		// ---------- prefabs ----------

		/// <summary>A pop-up's root: a widget above the scene.</summary>
		static GameObject PopUpRoot(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<UIWidget>().depth = 50;
			Ui.Depth = 50;
			return go;
		}

		/// <summary>The screen-wide click area behind a pop-up.</summary>
		static GameObject InputBlockerPrefab()
		{
			GameObject go = Ui.Control("InputBlocker", null, 0, 0, 1280, 720);
			InputBlocker blocker = go.AddComponent<InputBlocker>();
			Ui.Set(blocker, "m_clickArea", go.AddComponent<UIButton>());
			return go;
		}

		/// <summary>The options of a picked chat user; each button names its option.</summary>
		static GameObject ChannelUserOptionsPrefab()
		{
			GameObject go = PopUpRoot("ChannelUserOptionsPopUp");
			ChannelUserOptionsHandler options = go.AddComponent<ChannelUserOptionsHandler>();
			options.m_muteUser = OptionButton(go, options, "MuteButton", 40, ChannelUserOption.MUTE_USER);
			options.m_addFriend = OptionButton(go, options, "AddFriendButton", -40, ChannelUserOption.ADD_FRIEND);
			OptionButton(go, options, "FavoriteButton", -120, ChannelUserOption.FAVORITE_FRIEND, "Favorite");
			OptionButton(go, options, "BlockFriendButton", -200, ChannelUserOption.BLOCK_FRIEND, "Block");
			Ui.Depth = 1;
			return go;
		}

		static UILabel OptionButton(GameObject popUp, ChannelUserOptionsHandler options, string name, float y, ChannelUserOption option, string key = "=")
		{
			UIButton button = Ui.Button(popUp.transform, name, 0, y, key, options, "OnSelectedOption");
			button.gameObject.AddComponent<ChannelUserOptionEvent>().option = option;
			return button.GetComponentInChildren<UILabel>();
		}

		/// <summary>A friend notification: its text, the notification button (itself) and a remove button.</summary>
		static GameObject NotificationPrefab()
		{
			GameObject go = Ui.Control("FRNotificationPopUp", null, 0, 0, 400, 60);
			FRNotificationPopUp popUp = go.AddComponent<FRNotificationPopUp>();
			Ui.Set(popUp, "m_label", Ui.Label(go.transform, "Text", 0, 0, "="));
			Ui.Set(popUp, "m_widget", go.GetComponent<UIWidget>());
			Ui.Set(popUp, "m_notificationButton", go.AddComponent<UIButton>());
			Ui.Set(popUp, "m_removeButton", Ui.Button(go.transform, "RemoveButton", 220, 0, "=X"));
			return go;
		}

		/// <summary>A channel user: the name, state, mute and friend icons; the item is the button.</summary>
		static GameObject ChatUserPrefab()
		{
			GameObject go = Ui.Control("ChatUser", null, 0, 0, 200, 60);
			go.AddComponent<UIButton>();
			ChatListComponent user = go.AddComponent<ChatListComponent>();
			user.sprite = go.GetComponent<UISprite>();
			user.usernameLabel = Ui.Label(go.transform, "Name", 0, 0, "=");
			user.stateIcon = Ui.Sprite(go.transform, "State", -90, 0);
			user.muteIcon = Ui.Sprite(go.transform, "Muted", 70, 0);
			user.friendIcon = Ui.Sprite(go.transform, "Friend", 90, 0);
			return go;
		}

		/// <summary>A friend: name, online state and icon, and the button that blocks them.</summary>
		static GameObject FriendItemPrefab()
		{
			GameObject go = Item("FriendItem");
			FriendItem item = go.AddComponent<FriendItem>();
			Ui.Set(item, "m_nameLabel", Ui.Label(go.transform, "Name", -60, 0, "="));
			Ui.Set(item, "m_stateLabel", Ui.Label(go.transform, "State", 20, 0, "="));
			Ui.Set(item, "m_iconSprite", Ui.Sprite(go.transform, "Icon", -100, 0));
			Ui.Set(item, "m_friendButton", Ui.Button(go.transform, "BlockButton", 0, -30, "Block"));
			return go;
		}

		static GameObject FriendRequestItemPrefab()
		{
			GameObject go = Item("FriendRequestItem");
			FriendRequestItem item = go.AddComponent<FriendRequestItem>();
			Ui.Set(item, "m_byUser", Ui.Label(go.transform, "ByUser", -60, 20, "="));
			Ui.Set(item, "m_topic", Ui.Label(go.transform, "Topic", 40, 20, "="));
			Ui.Set(item, "m_madeDate", Ui.Label(go.transform, "Date", -60, 0, "="));
			Ui.Set(item, "m_message", Ui.Label(go.transform, "Message", 40, 0, "="));
			Ui.Set(item, "m_button", Ui.Button(go.transform, "AcceptButton", -50, -30, "Accept"));
			Ui.Set(item, "m_removeButton", Ui.Button(go.transform, "DeclineButton", 50, -30, "Decline"));
			return go;
		}

		static GameObject BlockedUserItemPrefab()
		{
			GameObject go = Item("BlockedUserItem");
			BlockedUserItem item = go.AddComponent<BlockedUserItem>();
			Ui.Set(item, "m_nameLabel", Ui.Label(go.transform, "Name", 0, 0, "="));
			Ui.Set(item, "m_unBlockButton", Ui.Button(go.transform, "UnBlockButton", 0, -30, "Unblock"));
			return go;
		}

		/// <summary>A list item: a widget that drags its scroll view.</summary>
		static GameObject Item(string name)
		{
			GameObject go = new GameObject(name);
			go.AddComponent<UIWidget>().width = 200;
			go.AddComponent<UIDragScrollView>();
			return go;
		}

		static GameObject BlockedUserPopUpPrefab()
		{
			GameObject go = PopUpRoot("BlockedUserPopUp");
			BlockedUserPopUp popUp = go.AddComponent<BlockedUserPopUp>();
			Ui.Label(go.transform, "Question", 0, 60, "UnblockQuestion");
			Ui.Set(popUp, "m_unBlockButton", Ui.Button(go.transform, "UnBlockButton", -110, -20, "Unblock"));
			Ui.Set(popUp, "m_cancelButton", Ui.Button(go.transform, "CancelButton", 110, -20, "Cancel"));
			Ui.Set(popUp, "m_closeButton", Ui.Button(go.transform, "CloseButton", 200, 100, "=X"));
			Ui.Depth = 1;
			return go;
		}

		static GameObject FriendElementPrefab()
		{
			GameObject go = Item("FriendElement");
			FriendElement element = go.AddComponent<FriendElement>();
			element.name = Ui.Label(go.transform, "Name", -50, 0, "=");
			element.onlineState = Ui.Label(go.transform, "OnlineState", 50, 0, "=");
			element.icon = Ui.Sprite(go.transform, "Icon", -100, 0);
			return go;
		}
	}
}
