using UnityEngine;
using System;
using System.Collections.Generic;
using Belvofen.JSONObjects;

/// <summary>
/// The account server's functions. Each call posts its parameters as JSON through the Server on
/// the Account's object; the callback gets the reply text, or the error text the server or the
/// transport gave (see Account.CheckError).
/// </summary>
public static class BackendConnection
{
	#region Account
	public static void GetPlayerLoginAsync(string user, string password, Action<string> callback)
	{
		UserLogin login = new UserLogin();
		login.user = user;
		login.password = password;
		Post("login", System.Text.Json.JsonSerializer.Serialize(login), callback);
	}

	public static void RegisterAsync(string user, string email, string password, Action<string> callback)
	{
		Post("register", Params("user", user, "email", email, "password", password), callback);
	}

	public static void GetMoneyAsync(string sid, Action<string> callback)
	{
		Post("getmoney", Params("sid", sid), callback);
	}

	public static void AddMoneyAsync(string sid, string amount, Action<string> callback)
	{
		Post("addmoney", Params("sid", sid, "amount", amount), callback);
	}

	public static void AddDiamondsAsync(string sid, string amount, Action<string> callback)
	{
		Post("adddiamonds", Params("sid", sid, "amount", amount), callback);
	}

	public static void KillAsync(string sid, string killer, string killerTank, string tank, string room, Action<string> callback)
	{
		Post("kill", Params("sid", sid, "killer", killer, "killerTank", killerTank, "tank", tank, "room", room), callback);
	}
	#endregion

	#region Tanks
	public static void GetTanksAsync(Action<string> callback)
	{
		Post("gettanks", Params(), callback);
	}

	public static void GetClassIncrementsAsync(Action<string> callback)
	{
		Post("getclassincrements", Params(), callback);
	}

	public static void GetUserTanksAsync(string sid, Action<string> callback)
	{
		Post("getusertanks", Params("sid", sid), callback);
	}

	public static void BuyTankAsync(string sid, string tankName, Action<string> callback)
	{
		Post("buytank", Params("sid", sid, "tank", tankName), UserDataReply(callback));
	}

	/// <summary>
	/// currency 1 pays the skin's diamond price, 0 its money price.
	/// </summary>
	public static void BuySkinAsync(string sid, string skin, string tank, Action<string> callback, int currency)
	{
		Post("buyskin", Params("sid", sid, "skin", skin, "tank", tank, "currency", currency), UserDataReply(callback));
	}

	/// <summary>
	/// Sets the tank's upgrade levels to the given ones and pays cost for them.
	/// </summary>
	public static void SetAllUpgradesAsync(string sid, string tankName, string cost, int armor, int damage, int speed, int fireRate, int mobility, Action<string> callback)
	{
		Post("setallupgrades", Params("sid", sid, "tank", tankName, "cost", cost, "armor", armor, "damage", damage, "speed", speed, "fireRate", fireRate, "mobility", mobility), UserDataReply(callback));
	}
	#endregion

	#region Friends
	public static void GetFriendsAsync(string sid, Action<string> callback)
	{
		Post("getfriends", Params("sid", sid), callback);
	}

	public static void FriendRequestAsync(string sid, string name, Action<string> callback)
	{
		Post("friendrequest", Params("sid", sid, "name", name), callback);
	}

	public static void AcceptFriendAsync(string sid, string name, Action<string> callback)
	{
		Post("acceptfriend", Params("sid", sid, "name", name), callback);
	}

	public static void RemoveFriendAsync(string sid, string name, Action<string> callback)
	{
		Post("removefriend", Params("sid", sid, "name", name), callback);
	}

	public static void BlockFriendAsync(string sid, string name, Action<string> callback)
	{
		Post("blockfriend", Params("sid", sid, "name", name), callback);
	}

	public static void FavoriteFriendAsync(string sid, string name, Action<string> callback)
	{
		Post("favoritefriend", Params("sid", sid, "name", name), callback);
	}
	#endregion

	#region Posting
	/// <summary>
	/// Purchases answer with the user's money, diamonds and tanks; the account reads them before
	/// the caller's callback runs, so the caller sees the new state.
	/// </summary>
	private static Action<string> UserDataReply(Action<string> callback)
	{
		return delegate(string s)
		{
			if (!Account.Instance.CheckError(s))
			{
				Account.Instance.ReadUserData(s);
			}
			callback(s);
		};
	}

	private static string Params(params object[] pairs)
	{
		Dictionary<string, object> values = new Dictionary<string, object>();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
		{
			values[(string)pairs[i]] = pairs[i + 1];
		}
		return System.Text.Json.JsonSerializer.Serialize(values);
	}

	private static void Post(string function, string json, Action<string> callback)
	{
		Server server = Account.Instance.GetComponent<Server>();
		server.Post(function, callback, json);
	}
	#endregion
}
