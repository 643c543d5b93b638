// Stands in for the GameAnalytics Unity SDK (GA, GA.API.Design, GA.API.Business, GA_Queue,
// GA_Submit, GA_ServerFieldTypes) that the game's own GA_User.cs builds on. Events are queued in
// memory as the SDK queues them; there is no server, so the queue is never submitted.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GA
{
	public class GA_API
	{
		public GA_Design Design = new GA_Design();
		public GA_Business Business = new GA_Business();
	}

	static GA_API api = new GA_API();

	public static GA_API API
	{
		get { return api; }
	}

	public static void LogWarning(string message)
	{
		Debug.LogWarning(message);
	}
}

public class GA_Design
{
	public void NewEvent(string eventName)
	{
		CreateNewEvent(eventName, null, null);
	}

	public void NewEvent(string eventName, float eventValue, Vector3 trackPosition)
	{
		CreateNewEvent(eventName, eventValue, trackPosition);
	}

	void CreateNewEvent(string eventName, float? eventValue, Vector3? trackPosition)
	{
		Hashtable data = new Hashtable();
		data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);

		if (eventValue.HasValue)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Value], eventValue.Value);

		if (trackPosition.HasValue)
		{
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.X], trackPosition.Value.x);
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Y], trackPosition.Value.y);
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Z], trackPosition.Value.z);
		}

		GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_Event, false);
	}
}

public class GA_Business
{
	public void NewEvent(string eventName, string currency, int amount)
	{
		Hashtable data = new Hashtable();
		data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.EventID], eventName);
		data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Currency], currency);
		data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Amount], amount);

		GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_Purchase, false);
	}
}

public class GA_Submit
{
	public enum CategoryType
	{
		GA_User,
		GA_Event,
		GA_Log,
		GA_Purchase,
		GA_Error
	}

	public struct Item
	{
		public CategoryType Type;
		public Hashtable Parameters;
	}
}

public static class GA_Queue
{
	/// <summary>
	/// Events waiting to be submitted, oldest first.
	/// </summary>
	public static List<GA_Submit.Item> Items = new List<GA_Submit.Item>();

	public static void AddItem(Hashtable parameters, GA_Submit.CategoryType type, bool stack)
	{
		GA_Submit.Item item = new GA_Submit.Item();
		item.Type = type;
		item.Parameters = parameters;
		Items.Add(item);
	}
}

public static class GA_ServerFieldTypes
{
	public enum FieldType
	{
		EventID,
		Value,
		X,
		Y,
		Z,
		Currency,
		Amount,
		Gender,
		Birth_year,
		Friend_Count,
		Ios_id,
		Android_id,
		Platform,
		Device,
		Os,
		OsVersion,
		Sdk,
		InstallPublisher,
		InstallSite,
		InstallCampaign,
		InstallAdgroup,
		InstallAd,
		InstallKeyword,
		FacebookID
	}

	/// <summary>
	/// The key each field is sent under.
	/// </summary>
	public static readonly Dictionary<FieldType, string> Fields = new Dictionary<FieldType, string>()
	{
		{ FieldType.EventID, "event_id" },
		{ FieldType.Value, "value" },
		{ FieldType.X, "x" },
		{ FieldType.Y, "y" },
		{ FieldType.Z, "z" },
		{ FieldType.Currency, "currency" },
		{ FieldType.Amount, "amount" },
		{ FieldType.Gender, "gender" },
		{ FieldType.Birth_year, "birth_year" },
		{ FieldType.Friend_Count, "friend_count" },
		{ FieldType.Ios_id, "ios_id" },
		{ FieldType.Android_id, "android_id" },
		{ FieldType.Platform, "platform" },
		{ FieldType.Device, "device" },
		{ FieldType.Os, "os" },
		{ FieldType.OsVersion, "os_version" },
		{ FieldType.Sdk, "sdk" },
		{ FieldType.InstallPublisher, "install_publisher" },
		{ FieldType.InstallSite, "install_site" },
		{ FieldType.InstallCampaign, "install_campaign" },
		{ FieldType.InstallAdgroup, "install_adgroup" },
		{ FieldType.InstallAd, "install_ad" },
		{ FieldType.InstallKeyword, "install_keyword" },
		{ FieldType.FacebookID, "facebook_id" }
	};
}
