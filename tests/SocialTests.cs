/*
 * Checks global chat and friends with several accounts used in turn on one host. NewUser registers
 * a further account (logging out whoever is in) and LogIn switches back to an account by name, so
 * one test can act as each side of a conversation or a friend request. PostedThenSecondUser leaves
 * one user's message in the chat for a second user to see, and Friends builds on it to make the
 * two friends. Each test uses its own names, because accounts stay on the server that every test
 * in the process shares.
 */
using Start;
using Xunit;

namespace Game.Tests
{
	/// <summary>Global chat and friends, several users one after another in one program.</summary>
	public class SocialTests
	{
		/// <summary>
		/// The spam notice line without its text; each check appends the expected quoted message.
		/// </summary>
		const string Notice = "ChatWindow/SpamNotice (320,150) ";

		/// <summary>The first user posts in the opened chat and logs out; the second comes in and sees it.</summary>
		static Host PostedThenSecondUser(string first, string text, string second)
		{
			Host host = TestHost.LoggedIn(first);
			host.Run("click ChatButton");
			TestHost.Say(host, text);
			// NewUser presses Escape first, because the first user is still logged in.
			TestHost.NewUser(host, second);
			return host;
		}

		[Fact]
		public void TwoChatClientsExchangeAMessage()
		{
			Host host = PostedThenSecondUser("soc_ann", "hi from ann", "soc_ben");
			string shown = host.Run("show");
			// In the listing a line break inside a label is printed as \n, so this is two
			// channels, Global and Trade.
			Assert.Contains("ChatWindow/Channels (100,480) \"Global\\nTrade\"", shown);
			Assert.Contains("soc_ann: hi from ann", shown);
			Assert.Contains("soc_ben: hi ann", TestHost.Say(host, "hi ann"));
			// Switching back to the first user still shows the second user's reply, so chat
			// history outlives the session.
			TestHost.LogIn(host, "soc_ann");
			Assert.Contains("soc_ben: hi ann", host.Run("show"));
		}

		[Fact]
		public void SpamRulesRefuseAndBan()
		{
			Host host = TestHost.LoggedIn("soc_spam");
			host.Run("click ChatButton");
			Assert.Contains("soc_spam: first", TestHost.Say(host, "first"));
			// The long line is refused with a notice and never reaches the history.
			string shown = TestHost.Say(host, "this message is forty characters long..");
			Assert.Contains(Notice + "\"Message not sent.\"", shown);
			Assert.DoesNotContain("soc_spam: this", shown);

			TestHost.Say(host, "second");
			TestHost.Say(host, "third");
			// With three messages already accepted, the fourth in the burst is refused and told to
			// wait.
			Assert.Contains(Notice + "\"Too many messages: wait ", TestHost.Say(host, "fourth"));
			// Thirty seconds let the rate limit pass, so the next messages are judged only on
			// their text.
			host.Run("wait 30");
			TestHost.Say(host, "same");
			TestHost.Say(host, "same");
			// The same text is accepted twice and refused the third time.
			Assert.Contains(Notice + "\"Do not send the same message again.\"", TestHost.Say(host, "same"));
			Assert.Contains(Notice + "\"Forbidden word: you are banned from the chat.\"", TestHost.Say(host, "Shit"));
			// Waiting does not lift the ban: the next message is still refused.
			host.Run("wait 30");
			shown = TestHost.Say(host, "hello");
			Assert.Contains(Notice + "\"Message not sent.\"", shown);
			// The history holds only the five accepted messages, with nothing sent after the ban.
			Assert.Contains("\"soc_spam: first\\nsoc_spam: second\\nsoc_spam: third\\nsoc_spam: same\\nsoc_spam: same\"", shown);
		}

		[Fact]
		public void MutedUsersMessagesNoLongerShow()
		{
			Host host = PostedThenSecondUser("soc_loud", "noise", "soc_calm");
			Assert.Contains("soc_loud: noise", host.Run("show"));
			// Clicking a name in the users list opens the options pop-up, whose Mute hides that
			// user's messages already shown and closes the pop-up.
			host.Run("click Users/soc_loud");
			host.Run("click MuteButton");
			string shown = host.Run("show");
			Assert.DoesNotContain("soc_loud: noise", shown);
			Assert.DoesNotContain("ChannelUserOptionsPopUp", shown);
		}

		/// <summary>The second user asks the first (met in the chat) for friendship; the first accepts.</summary>
		static Host Friends(string first, string second)
		{
			// Friends runs as the second user sending the request, the first accepting it, and the
			// second logged in again with the friends window open.
			Host host = PostedThenSecondUser(first, "hello", second);
			host.Run("click Users/" + first);
			host.Run("click AddFriendButton");
			TestHost.LogIn(host, first);
			host.Run("click FriendsButton");
			host.Run("click RequestsTab");
			Assert.Contains("FriendRequests/Grid/" + second + "/ByUser", host.Run("show"));
			host.Run("click AcceptButton");
			host.Run("click FriendsTab");
			// A friend's entry is named with a leading 2 before the user name; once favoured it
			// starts with 1, as a later test shows.
			Assert.Contains("FriendList/Grid/2" + second + "/Name", host.Run("show"));
			TestHost.LogIn(host, second);
			host.Run("click FriendsButton");
			return host;
		}

		[Fact]
		public void RequestAcceptedSeenInBothListsWithTheToast()
		{
			Host host = Friends("soc_bob", "soc_eve");
			string shown = host.Run("show");
			// The accepted request shows as a toast for the user who sent it, and no requests stay
			// pending.
			Assert.Contains("FriendNotifications/Notification0 (840,610) \"soc_bob is your friend now.\"", shown);
			Assert.Contains("FriendList/Grid/2soc_bob/Name (580,510) \"soc_bob\"", shown);
			Assert.DoesNotContain("FriendRequests/Grid/", shown);
		}

		[Fact]
		public void ChatOptionsOfAFriendRemoveFavourAndBlock()
		{
			Host host = Friends("soc_ray", "soc_liv");
			host.Run("click Users/soc_ray");
			// For a friend the add button reads Remove Friend.
			Assert.Contains("ChannelUserOptionsPopUp(Clone)/AddFriendButton (640,320) \"Remove Friend\"", host.Run("show"));
			host.Run("click FavoriteButton");
			Assert.Contains("FriendList/Grid/1soc_ray/Name", host.Run("show"));
			host.Run("click Users/soc_ray");
			host.Run("click BlockFriendButton");
			host.Run("click BlockedTab");
			Assert.Contains("BlockedUsers/Grid/BlockedUserItem(Clone)(Clone)/Name (1080,510) \"soc_ray\"", host.Run("show"));
		}

		[Fact]
		public void BlockAndUnblockThroughThePopUp()
		{
			Host host = Friends("soc_max", "soc_ida");
			// Blocking from the friend entry takes the friend off the list and puts them in the
			// blocked tab.
			host.Run("click 2soc_max/BlockButton");
			host.Run("click BlockedTab");
			string shown = host.Run("show");
			Assert.DoesNotContain("FriendList/Grid/2soc_max", shown);
			Assert.Contains("BlockedUsers/Grid/BlockedUserItem(Clone)(Clone)/Name (1080,510) \"soc_max\"", shown);

			host.Run("click BlockedUsers/Grid/BlockedUserItem(Clone)(Clone)/UnBlockButton");
			Assert.Contains("BlockedUserPopUp(Clone)/Question (640,420) \"Unblock this user?\"", host.Run("show"));
			// Unblocking needs the pop-up's confirmation, after which a success message shows and
			// the friend is back in the list.
			host.Run("click BlockedUserPopUp(Clone)/UnBlockButton");
			host.Run("click FriendsTab");
			shown = host.Run("show");
			Assert.Contains("ErrorPopUp(Clone)/Message (640,390) \"User is successfully unblocked.\"", shown);
			Assert.DoesNotContain("BlockedUserPopUp", shown);
			Assert.DoesNotContain("BlockedUsers/Grid/BlockedUserItem", shown);
			Assert.Contains("FriendList/Grid/2soc_max/Name", shown);
		}

		[Fact]
		public void NotificationClickedThenRemoved()
		{
			Host host = Friends("soc_una", "soc_val");
			host.Run("click Notification0");
			// A later friends update (the friend blocked) keeps the notification.
			host.Run("click 2soc_una/BlockButton");
			Assert.Contains("FriendNotifications/Notification0 (840,610) \"soc_una is your friend now.\"", host.Run("show"));
			// The listing prints [exception] when a command throws, so removing the toast must not
			// throw.
			Assert.DoesNotContain("[exception]", host.Run("click Notification0/RemoveButton"));
			Assert.DoesNotContain("FriendNotifications/Notification0", host.Run("show"));
		}

		[Fact]
		public void FriendsWindowShowsSentRequestsAndBlockedUsers()
		{
			Host host = Friends("soc_ola", "soc_pia");
			// A third user posts so the second can find them in the users list and send a request
			// that stays unanswered.
			TestHost.NewUser(host, "soc_quin");
			TestHost.Say(host, "hi");
			TestHost.LogIn(host, "soc_pia");
			host.Run("click Users/soc_quin");
			host.Run("click AddFriendButton");
			host.Run("click ShowSentRequests");
			Assert.Contains("FriendsWindow/Grid/FriendElement(Clone)/Name (590,150) \"soc_quin\"", host.Run("show"));
			host.Run("click ShowReceivedRequests");
			// The second user has received no requests, so the grid is empty.
			Assert.DoesNotContain("FriendsWindow/Grid/", host.Run("show"));
			host.Run("click 2soc_ola/BlockButton");
			host.Run("click ShowBlockedUsers");
			Assert.Contains("FriendsWindow/Grid/FriendElement(Clone)/Name (590,150) \"soc_ola\"", host.Run("show"));
		}
	}
}
