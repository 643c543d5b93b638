using System.Collections;

/// @cond
public class GA_User
{
	/// @endcond
	/// <summary>
	/// Gender structure
	/// </summary>
	public enum Gender
	{
		/// <summary>
		/// Only Male and Female add a gender field; Unknown sends nothing for gender.
		/// </summary>
		Unknown,
		Male,
		Female
	}
	
	public GA_User ()
	{
	}
	
	/// <summary>
	/// New user with gender, birth year and friend count.
	/// </summary>
	/// <param name='gender'>
	/// Assign a gender to the user
	/// </param>
	/// <param name='birth_year'>
	/// Assign a birth year to the user. 
	/// </param>
	/// <param name='friend_count'>
	/// Assign a friend count to the user
	/// </param>
	public void NewUser(Gender gender, int? birth_year, int? friend_count)
	{
		// Every device, install and Facebook field is null here, so none of them is included in
		// the event.
		CreateNewUser(gender, birth_year, friend_count, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
	}
	
	/// <summary>
	/// New user with gender, birth year, friend count and device/os specific parameters.
	/// </summary>
	/// <param name='gender'>
	/// Assign a gender to the user
	/// </param>
	/// <param name='birth_year'>
	/// Assign a birth year to the user.
	/// </param>
	/// <param name='friend_count'>
	/// Assign a friend count to the user
	/// </param>
	/// <param name="ios_id">
	/// IDFA of the devices (advertising identifier)
	/// </param>
	/// <param name="android_id">
	/// ANDROID_ID of the device 
	/// </param>
	/// <param name="platform">
	/// Platform of the device - should be "iOS" or "android" 
	/// </param>
	/// <param name="device">
	/// Device model of the device
	/// </param>
	/// <param name="os">
	/// Operative System name
	/// </param>
	/// <param name="osVersion">
	/// Operative System version
	/// </param>
	/// <param name="sdk">
	/// The SDK/method used to start the game engine 
	/// </param>
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, 
	                    string platform, string device, string os, string osVersion, string sdk)
	{
		// The install and Facebook fields are null here, so they are left out of the event.
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk, 
		              null, null, null, null, null, null, null);
	}

	/// <summary>
	/// New user with gender, birth year, friend count and install parameters and device/os specific parameters.
	/// </summary>
	/// <param name='gender'>
	/// Assign a gender to the user
	/// </param>
	/// <param name='birth_year'>
	/// Assign a birth year to the user.
	/// </param>
	/// <param name='friend_count'>
	/// Assign a friend count to the user
	/// </param>
	/// <param name="ios_id">
	/// iOS IFA (Identifier for advertisement)
	/// </param>
	/// <param name="android_id">
	/// ANDROID_ID of the device 
	/// </param>
	/// <param name="platform">
	/// Platform of the device - should be "iOS" or "android" 
	/// </param>
	/// <param name="device">
	/// Device model of the device
	/// </param>
	/// <param name="os">
	/// Operative System name
	/// </param>
	/// <param name="osVersion">
	/// Operative System version
	/// </param>
	/// <param name="sdk">
	/// The SDK/method used to start the game engine 
	/// </param>
	/// <param name="installPublisher">
	/// The Install Publisher name
	/// </param>
	/// <param name="installSite">
	/// Install Site
	/// </param>
	/// <param name="installCampaign">
	/// Install Campaign
	/// </param>
	/// <param name="installAdgroup">
	/// Install Adgroup
	/// </param>
	/// <param name="installAd">
	/// Install Ad
	/// </param>
	/// <param name="installKeyword">
	/// Install Keyword
	/// </param>
	/// <param name="facebookID">
	/// Logged in Facebook ID to associate with the user.
	/// </param>
	
	public void NewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, 
	                    string platform, string device, string os, string osVersion, string sdk,
	                    string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword,
	                    string facebookID)
	{
		CreateNewUser(gender, birth_year, friend_count, ios_id, android_id, platform, device, os, osVersion, sdk,
		              installPublisher, installSite, installCampaign, installAdgroup, installAd, installKeyword, 
		              facebookID);
	}
	
	/// <summary>
	/// Builds the event from the given fields only. A null argument means the field is not sent,
	/// but an empty string is still sent. Key names come from GA_ServerFieldTypes.Fields.
	/// </summary>
	void CreateNewUser(Gender gender, int? birth_year, int? friend_count, string ios_id, string android_id, 
	                   string platform, string device, string os, string osVersion, string sdk,
	                   string installPublisher, string installSite, string installCampaign, string installAdgroup, string installAd, string installKeyword,
	                    string facebookID)
	{
		Hashtable data = new Hashtable();
		
		// Gender is stored as the char 'M' or 'F', not as a string.
		if(gender == Gender.Male)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'M');
		else if(gender == Gender.Female)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Gender], 'F');
		
		// A birth year of 0 counts as not given, the same as null. Otherwise it is sent as text,
		// e.g. 1990 becomes "1990".
		if(birth_year != null && birth_year != 0)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Birth_year], birth_year.ToString());
		
		// Unlike the birth year, a friend count of 0 is still sent, because only null is skipped.
		if(friend_count != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Friend_Count], friend_count.ToString());

		if (ios_id != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Ios_id], ios_id);

		if (android_id != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Android_id], android_id);

		if (platform != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Platform], platform);

		if (device != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Device], device);

		if (os != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Os], os);

		if (osVersion != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.OsVersion], osVersion);

		if (sdk != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.Sdk], sdk);
		
		if (installPublisher != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallPublisher], installPublisher);
		
		if (installSite != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallSite], installSite);
		
		if (installCampaign != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallCampaign], installCampaign);
		
		if (installAdgroup != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAdgroup], installAdgroup);
		
		if (installAd != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallAd], installAd);
		
		if (installKeyword != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.InstallKeyword], installKeyword);

		if (facebookID != null)
			data.Add(GA_ServerFieldTypes.Fields[GA_ServerFieldTypes.FieldType.FacebookID], facebookID);

		// If every argument is null, gender is Unknown and birth year is null or 0, nothing is
		// queued and only a warning is logged.
		if(data.Count == 0)
		{
			GA.LogWarning("GA: No data to send with NewUser event; event will not be added to queue");
			return;
		}
		
		// Queues the event under the GA_User category; an empty event never reaches this line.
		GA_Queue.AddItem(data, GA_Submit.CategoryType.GA_User, false);
	}


}
