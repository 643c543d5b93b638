/*
 * Tests account registration, login, logout and their refusals by driving a Host with text
 * commands ("click", "type", "key", "show"). Each "show" lists UI elements with their screen
 * positions and text. The assertions look for substrings of those lines.
 */
using System.IO;
using Start;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class AccountTests
	{
		[Fact]
		public void RegisterLogInAndLogOut()
		{
			Host host = TestHost.Start(TestHost.EnglishTutorialDone);
			// The text returned by the register helper must include the confirmation popup. The
			// later click on its LoginButton then logs the new account in.
			Assert.Contains("PopUp/Message (640,420) \"Your account has been created.\"", TestHost.Register(host, "acct_alice", "alice@example.org", "pw1", "pw1"));
			host.Run("click PopUp/LoginButton");
			string shown = host.Run("show");
			// A new account opens the garage with 5000 gold and the MKVI owned in the centre slot.
			Assert.Contains("MoneyPanel/Gold (1040,680) \"5000\"", shown);
			Assert.Contains("tank Garage/Track/Slider/MKVI (640,360) owned", shown);
			// The trailing space lets the IS-2 line match whatever state follows it.
			Assert.Contains("tank Garage/Track/Slider/IS-2 ", shown);
			Assert.True(Account.Instance.GetLoggedIn() && PhotonNetwork.connected);

			// Escape in the garage logs out and returns to the login panel with the user name
			// still filled in.
			host.Run("key Escape");
			Assert.Contains("input UI Root/LoginPanel/Username (640,510) \"acct_alice\"", host.Run("show"));
			Assert.False(Account.Instance.GetLoggedIn());
			Assert.False(PhotonNetwork.connected);
			// The password must never reach the saved preferences file.
			Assert.DoesNotContain("pw1", File.ReadAllText(PlayerPrefs.FilePath));

			// Remember me turned off: the next login forgets the user name too.
			host.Run("click RememberMe");
			// Only the password is typed, because the user name field still holds acct_alice.
			host.Run("type LoginPanel/Password pw1");
			host.Run("click LoginPanel/LoginButton");
			Assert.True(Account.Instance.GetLoggedIn());
			host.Run("key Escape");
			// With remember me off, logging out drops the stored user name key.
			Assert.DoesNotContain("AccountUserName", File.ReadAllText(PlayerPrefs.FilePath));
		}

		[Fact]
		public void RegistrationAndLoginRefusals()
		{
			Host host = TestHost.Start(TestHost.EnglishTutorialDone);
			TestHost.NewUser(host, "acct_bob");
			host.Run("key Escape");
			host.Run("click RegisterButton");
			// Submitting without typing anything gives "already taken", so the register panel
			// still holds acct_bob's entries.
			host.Run("click RegisterPanel/RegisterButton");
			Assert.Contains("\"This username is already taken.\"", host.Run("show"));
			host.Run("click OkButton");
			host.Run("type RegisterPanel/Username acct_bob2");
			host.Run("type RegisterPanel/ConfirmPassword pw2");
			host.Run("click RegisterPanel/RegisterButton");
			Assert.Contains("\"The passwords do not match.\"", host.Run("show"));
			host.Run("click OkButton");
			// Typing an empty text clears the email field.
			host.Run("type RegisterPanel/Email ");
			host.Run("click RegisterPanel/RegisterButton");
			Assert.Contains("\"Please fill in all fields.\"", host.Run("show"));
			host.Run("click OkButton");
			host.Run("key Escape");
			host.Run("type LoginPanel/Password wrong");
			host.Run("click LoginPanel/LoginButton");
			Assert.Contains("\"Wrong username or password.\"", host.Run("show"));
			Assert.False(Account.Instance.GetLoggedIn());
		}
	}
}
