// Stands in for the game's account server: an HTTP server on 127.0.0.1 answering the functions BackendConnection posts through Server.Post.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

/// <summary>
/// POST /FUNCTION.php with the form fields data (Base64 of the request's JSON) and crc
/// (Belvofen.Utility.CalculateHash of data). The reply is Base64 of {"response": text, "error": text};
/// on success response is a JSON object as text and error is "", else error holds the reason.
/// Accounts live in memory; the tank catalogue comes from TankCatalogue.json beside this file.
/// </summary>
public static class AccountServer
{
	class OwnedTank
	{
		public string Name;
		// armor, damage, speed, fireRate, mobility
		public int[] Levels = new int[5];
		public List<string> Skins = new List<string>();
	}

	class User
	{
		public string Name, Email, Password;
		public int Money, Diamonds, Kills, Deaths;
		public List<OwnedTank> Tanks = new List<OwnedTank>();
		// other user -> sent, received, Friends, Favorites, Blocked
		public Dictionary<string, string> Relations = new Dictionary<string, string>();
		// answers to this user's requests not yet read: user -> accepted
		public List<KeyValuePair<string, bool>> Answers = new List<KeyValuePair<string, bool>>();
		public DateTime LastSeen;
	}

	class Refusal : Exception
	{
		public Refusal(string message) : base(message) { }
	}

	static readonly string[] LevelNames = { "armor", "damage", "speed", "fireRate", "mobility" };
	static readonly object sync = new object();
	static HttpListener listener;
	static string address;
	static JsonObject catalogue;
	static Dictionary<string, User> users;
	static Dictionary<string, string> sessions;

	/// <summary>
	/// Starts the server (once) on GAME_SERVER_PORT, else on a free port, and returns its address.
	/// </summary>
	public static string Start()
	{
		lock (sync)
		{
			if (listener != null)
				return address;
			catalogue = LoadCatalogue();
			users = new Dictionary<string, User>();
			sessions = new Dictionary<string, string>();
			int port;
			if (!int.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_PORT"), out port))
				port = FreePort();
			address = "http://127.0.0.1:" + port;
			listener = new HttpListener();
			listener.Prefixes.Add(address + "/");
			listener.Start();
			HttpListener own = listener;
			Task.Run(() => Listen(own));
			return address;
		}
	}

	public static void Stop()
	{
		lock (sync)
		{
			if (listener == null)
				return;
			listener.Close();
			listener = null;
			address = null;
		}
	}

	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	static JsonObject LoadCatalogue()
	{
		string text = new StreamReader(typeof(AccountServer).Assembly.GetManifestResourceStream("TankCatalogue.json")).ReadToEnd();
		return (JsonObject)JsonNode.Parse(text, null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
	}

	static async Task Listen(HttpListener own)
	{
		while (own.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await own.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			try
			{
				Answer(context);
			}
			catch (Exception)
			{
				context.Response.Abort();
			}
		}
	}

	static void Answer(HttpListenerContext context)
	{
		string function = context.Request.Url.AbsolutePath.Trim('/');
		if (function.EndsWith(".php"))
			function = function.Substring(0, function.Length - 4);

		string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
		Dictionary<string, string> form = ReadForm(body);
		string data, crc;
		form.TryGetValue("data", out data);
		form.TryGetValue("crc", out crc);

		int status = 200;
		string response = string.Empty, error = string.Empty;
		if (context.Request.HttpMethod != "POST" || data == null || crc != Belvofen.Utility.CalculateHash(data))
		{
			status = 403;
			error = "Request refused";
		}
		else
		{
			try
			{
				JsonObject request = (JsonObject)JsonNode.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(data)));
				lock (sync)
					response = Call(function, request).ToJsonString();
			}
			catch (Refusal refusal)
			{
				error = refusal.Message;
			}
			catch (Exception)
			{
				error = "Bad request";
			}
		}

		string reply = JsonSerializer.Serialize(new Dictionary<string, string> { { "response", response }, { "error", error } });
		byte[] bytes = Encoding.ASCII.GetBytes(Convert.ToBase64String(Encoding.UTF8.GetBytes(reply)));
		context.Response.StatusCode = status;
		context.Response.ContentType = "text/plain";
		context.Response.ContentLength64 = bytes.Length;
		context.Response.OutputStream.Write(bytes, 0, bytes.Length);
		context.Response.Close();
	}

	/// <summary>
	/// Fields of an urlencoded form, as WWWForm sends them.
	/// </summary>
	static Dictionary<string, string> ReadForm(string body)
	{
		Dictionary<string, string> form = new Dictionary<string, string>();
		foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
		{
			int equals = pair.IndexOf('=');
			if (equals > 0)
				form[WebUtility.UrlDecode(pair.Substring(0, equals))] = WebUtility.UrlDecode(pair.Substring(equals + 1));
		}
		return form;
	}

	static JsonObject Call(string function, JsonObject request)
	{
		switch (function)
		{
			case "register": return Register(Text(request, "user"), Text(request, "email"), Text(request, "password"));
			case "login": return Login(Text(request, "user"), Text(request, "password"));
			case "gettanks": return new JsonObject { ["tanks"] = new JsonArray(CatalogueTanks().Select(t => (JsonNode)TankEntry(t, null)).ToArray()) };
			case "getclassincrements": return new JsonObject { ["increments"] = catalogue["increments"].DeepClone() };
			case "getusertanks": return UserData(SessionUser(request));
			case "getmoney": return Cash(SessionUser(request));
			case "addmoney": return AddMoney(SessionUser(request), Number(request, "amount"));
			case "adddiamonds": return AddDiamonds(SessionUser(request), Number(request, "amount"));
			case "buytank": return BuyTank(SessionUser(request), Text(request, "tank"));
			case "buyskin": return BuySkin(SessionUser(request), Text(request, "tank"), Text(request, "skin"), Number(request, "currency"));
			case "setallupgrades": return SetUpgrades(SessionUser(request), request);
			case "kill": return Kill(SessionUser(request), Text(request, "killer"));
			case "getfriends": return Friends(SessionUser(request));
			case "friendrequest": return FriendRequest(SessionUser(request), OtherUser(request));
			case "acceptfriend": return AcceptFriend(SessionUser(request), OtherUser(request));
			case "removefriend": return RemoveFriend(SessionUser(request), OtherUser(request));
			case "blockfriend": return BlockFriend(SessionUser(request), OtherUser(request));
			case "favoritefriend": return FavoriteFriend(SessionUser(request), OtherUser(request));
		}
		throw new Refusal("Unknown function " + function);
	}

	#region Request values
	static string Text(JsonObject request, string key)
	{
		JsonNode node = request[key];
		return node == null ? string.Empty : node.ToString();
	}

	static int Number(JsonObject request, string key)
	{
		int value;
		if (!int.TryParse(Text(request, key), out value))
			throw new Refusal("Invalid " + key);
		return value;
	}

	static User SessionUser(JsonObject request)
	{
		string name;
		if (!sessions.TryGetValue(Text(request, "sid"), out name))
			throw new Refusal("Invalid session");
		User user = users[name];
		user.LastSeen = DateTime.UtcNow;
		return user;
	}

	static User OtherUser(JsonObject request)
	{
		User other;
		if (!users.TryGetValue(Text(request, "name"), out other))
			throw new Refusal("Unknown user");
		return other;
	}
	#endregion

	#region Account
	static JsonObject Register(string name, string email, string password)
	{
		if (name == string.Empty || email == string.Empty || password == string.Empty)
			throw new Refusal("Missing field");
		if (users.ContainsKey(name))
			throw new Refusal("Username already exist");
		if (!email.Contains("@"))
			throw new Refusal("Email invalid");
		User user = new User { Name = name, Email = email, Password = password, LastSeen = DateTime.UtcNow };
		user.Money = (int)catalogue["startMoney"];
		user.Diamonds = (int)catalogue["startDiamonds"];
		foreach (JsonNode tank in (JsonArray)catalogue["startTanks"])
			user.Tanks.Add(NewOwnedTank(CatalogueTank(tank.ToString())));
		users[name] = user;
		return new JsonObject { ["user"] = name };
	}

	static JsonObject Login(string name, string password)
	{
		User user;
		if (!users.TryGetValue(name, out user) || user.Password != password)
			throw new Refusal("Wrong username or password");
		string sid = Guid.NewGuid().ToString("N");
		sessions[sid] = name;
		user.LastSeen = DateTime.UtcNow;
		return new JsonObject { ["sid"] = sid };
	}

	static JsonObject Cash(User user)
	{
		return new JsonObject { ["money"] = user.Money, ["diamonds"] = user.Diamonds };
	}

	static JsonObject UserData(User user)
	{
		JsonObject data = Cash(user);
		JsonArray tanks = new JsonArray();
		foreach (JsonObject tank in CatalogueTanks())
		{
			OwnedTank owned = user.Tanks.Find(o => o.Name == (string)tank["name"]);
			if (owned != null)
				tanks.Add(TankEntry(tank, owned));
		}
		data["tanks"] = tanks;
		return data;
	}

	static JsonObject AddMoney(User user, int amount)
	{
		if (user.Money + amount < 0)
			throw new Refusal("Not enough money");
		user.Money += amount;
		return new JsonObject { ["money"] = user.Money };
	}

	static JsonObject AddDiamonds(User user, int amount)
	{
		if (user.Diamonds + amount < 0)
			throw new Refusal("Not enough diamonds");
		user.Diamonds += amount;
		return new JsonObject { ["diamonds"] = user.Diamonds };
	}

	static JsonObject Kill(User user, string killer)
	{
		user.Deaths++;
		User other;
		if (users.TryGetValue(killer, out other))
			other.Kills++;
		return new JsonObject { ["kills"] = user.Kills, ["deaths"] = user.Deaths };
	}
	#endregion

	#region Tanks
	static IEnumerable<JsonObject> CatalogueTanks()
	{
		return ((JsonArray)catalogue["tanks"]).Cast<JsonObject>();
	}

	static JsonObject CatalogueTank(string name)
	{
		JsonObject tank = CatalogueTanks().FirstOrDefault(t => (string)t["name"] == name);
		if (tank == null)
			throw new Refusal("Unknown tank");
		return tank;
	}

	static OwnedTank NewOwnedTank(JsonObject tank)
	{
		OwnedTank owned = new OwnedTank { Name = (string)tank["name"] };
		owned.Skins.Add((string)catalogue["skins"][0]["name"]);
		return owned;
	}

	/// <summary>
	/// A catalogue tank with all skins, or the user's tank with its levels and owned skins.
	/// </summary>
	static JsonObject TankEntry(JsonObject tank, OwnedTank owned)
	{
		JsonObject entry = (JsonObject)tank.DeepClone();
		JsonArray skins = new JsonArray();
		foreach (JsonNode skin in (JsonArray)catalogue["skins"])
			if (owned == null || owned.Skins.Contains((string)skin["name"]))
				skins.Add(skin.DeepClone());
		entry["skins"] = skins;
		entry["upgrade"] = owned == null ? 0 : owned.Levels.Sum();
		for (int i = 0; i < LevelNames.Length; i++)
			entry[LevelNames[i] + "Upgrade"] = owned == null ? 0 : owned.Levels[i];
		return entry;
	}

	static OwnedTank Owned(User user, string tankName)
	{
		CatalogueTank(tankName);
		OwnedTank owned = user.Tanks.Find(o => o.Name == tankName);
		if (owned == null)
			throw new Refusal("Tank not owned");
		return owned;
	}

	/// <summary>
	/// A tank is for sale when it needs no tank or its required tank has 15 upgrade levels.
	/// </summary>
	static JsonObject BuyTank(User user, string tankName)
	{
		JsonObject tank = CatalogueTank(tankName);
		if (user.Tanks.Exists(o => o.Name == tankName))
			throw new Refusal("Tank already owned");
		int required = (int)tank["requiredTank"];
		if (required != 0)
		{
			JsonObject requiredTank = CatalogueTanks().First(t => (int)t["id"] == required);
			OwnedTank owned = user.Tanks.Find(o => o.Name == (string)requiredTank["name"]);
			if (owned == null || owned.Levels.Sum() < 15)
				throw new Refusal("Tank locked");
		}
		int cost = (int)tank["cost"];
		if (cost > user.Money)
			throw new Refusal("Not enough money");
		user.Money -= cost;
		user.Tanks.Add(NewOwnedTank(tank));
		return UserData(user);
	}

	/// <summary>
	/// currency 1 pays the diamond price, 0 the money price.
	/// </summary>
	static JsonObject BuySkin(User user, string tankName, string skinName, int currency)
	{
		OwnedTank owned = Owned(user, tankName);
		JsonNode skin = ((JsonArray)catalogue["skins"]).FirstOrDefault(s => (string)s["name"] == skinName);
		if (skin == null)
			throw new Refusal("Unknown skin");
		if (owned.Skins.Contains(skinName))
			throw new Refusal("Skin already owned");
		if (currency == 1)
		{
			int price = (int)skin["hardCurrencyCost"];
			if (price > user.Diamonds)
				throw new Refusal("Not enough diamonds");
			user.Diamonds -= price;
		}
		else
		{
			int price = (int)skin["softCurrencyCost"];
			if (price > user.Money)
				throw new Refusal("Not enough money");
			user.Money -= price;
		}
		owned.Skins.Add(skinName);
		return UserData(user);
	}

	/// <summary>
	/// Levels may only rise, up to 5 each; the client's price is paid.
	/// </summary>
	static JsonObject SetUpgrades(User user, JsonObject request)
	{
		OwnedTank owned = Owned(user, Text(request, "tank"));
		int cost = Number(request, "cost");
		int[] levels = LevelNames.Select(n => Number(request, n)).ToArray();
		for (int i = 0; i < levels.Length; i++)
			if (levels[i] < owned.Levels[i] || levels[i] > 5)
				throw new Refusal("Invalid upgrade");
		if (cost < 0 || cost > user.Money)
			throw new Refusal("Not enough money");
		user.Money -= cost;
		owned.Levels = levels;
		return UserData(user);
	}
	#endregion

	#region Friends
	static string Relation(User user, User other)
	{
		string relation;
		user.Relations.TryGetValue(other.Name, out relation);
		return relation;
	}

	/// <summary>
	/// Friends, favourites and blocked users; open requests; answers to this user's requests (read
	/// once).
	/// </summary>
	static JsonObject Friends(User user)
	{
		JsonArray friends = new JsonArray(), requests = new JsonArray(), answers = new JsonArray();
		foreach (KeyValuePair<string, string> relation in user.Relations.OrderBy(r => r.Key, StringComparer.Ordinal))
		{
			if (relation.Value == "sent" || relation.Value == "received")
				requests.Add(new JsonObject { ["name"] = relation.Key, ["sender"] = relation.Value == "sent" ? "you" : "other", ["msg"] = "Friend request" });
			else
				friends.Add(new JsonObject { ["name"] = relation.Key, ["state"] = relation.Value, ["lastSeen"] = users[relation.Key].LastSeen.ToString("yyyy-MM-dd HH:mm") });
		}
		foreach (KeyValuePair<string, bool> answer in user.Answers)
			answers.Add(new JsonObject { ["name"] = answer.Key, ["accepted"] = answer.Value });
		user.Answers.Clear();
		return new JsonObject { ["friends"] = friends, ["requests"] = requests, ["answers"] = answers };
	}

	static JsonObject Done()
	{
		return new JsonObject { ["result"] = "ok" };
	}

	/// <summary>
	/// A request to someone who asked this user first makes them friends.
	/// </summary>
	static JsonObject FriendRequest(User user, User other)
	{
		if (other == user)
			throw new Refusal("Cannot add yourself");
		string mine = Relation(user, other);
		if (mine == "received")
			return AcceptFriend(user, other);
		if (mine != null)
			throw new Refusal(mine == "sent" ? "Request already sent" : "Already on the list");
		if (Relation(other, user) == "Blocked")
			throw new Refusal("Blocked");
		user.Relations[other.Name] = "sent";
		other.Relations[user.Name] = "received";
		return Done();
	}

	/// <summary>
	/// Accepts other's request, or unblocks other.
	/// </summary>
	static JsonObject AcceptFriend(User user, User other)
	{
		string mine = Relation(user, other);
		if (mine == "received")
		{
			user.Relations[other.Name] = "Friends";
			other.Relations[user.Name] = "Friends";
			other.Answers.Add(new KeyValuePair<string, bool>(user.Name, true));
		}
		else if (mine == "Blocked")
		{
			user.Relations[other.Name] = "Friends";
		}
		else
		{
			throw new Refusal("No request");
		}
		return Done();
	}

	/// <summary>
	/// Declines other's request, withdraws one sent to other, or ends the friendship.
	/// </summary>
	static JsonObject RemoveFriend(User user, User other)
	{
		string mine = Relation(user, other);
		if (mine == null)
			throw new Refusal("Not on the list");
		user.Relations.Remove(other.Name);
		if (mine == "received")
		{
			other.Relations.Remove(user.Name);
			other.Answers.Add(new KeyValuePair<string, bool>(user.Name, false));
		}
		else if (mine != "Blocked" && Relation(other, user) != "Blocked")
		{
			other.Relations.Remove(user.Name);
		}
		return Done();
	}

	static JsonObject BlockFriend(User user, User other)
	{
		if (other == user)
			throw new Refusal("Cannot block yourself");
		string theirs = Relation(other, user);
		if (theirs == "sent" || theirs == "received")
			other.Relations.Remove(user.Name);
		user.Relations[other.Name] = "Blocked";
		return Done();
	}

	static JsonObject FavoriteFriend(User user, User other)
	{
		string mine = Relation(user, other);
		if (mine == "Friends")
			user.Relations[other.Name] = "Favorites";
		else if (mine == "Favorites")
			user.Relations[other.Name] = "Friends";
		else
			throw new Refusal("Not a friend");
		return Done();
	}
	#endregion
}
