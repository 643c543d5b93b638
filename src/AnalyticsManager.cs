/*
 * Wraps the Flurry Android SDK through the Prime31 plugin as static calls. The static constructor
 * runs before any member is first used: it looks up the FlurryAgent Java class and the plugin
 * instance, then starts a session. Event logging, session end and the Android id go through the
 * plugin object. Page views, errors, user id and age call FlurryAgent statically.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;

public class AnalyticsManager : MonoBehaviour {

	// flurry //
	static AndroidJavaClass _flurryAgent;
	/// <summary>
	/// Both handles stay null unless the static constructor gets past its platform check, and every
	/// call below goes through one of them.
	/// </summary>
	static AndroidJavaObject _plugin;


	// flurry
	static AnalyticsManager()
	{
		// this check is here only so we don't get errors on unsupported platforms
		if( Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WP8Player )
			return;

		_flurryAgent = new AndroidJavaClass( "com.flurry.android.FlurryAgent" );
		using( var pluginClass = new AndroidJavaClass( "com.prime31.FlurryPlugin" ) )
			_plugin = pluginClass.CallStatic<AndroidJavaObject>( "instance" );

		StartSession("YOUR_FLURRY_API_KEY", false, false);
	}




	public static void LogEvent( string eventName, string key, string value )
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>();
		// A single key and value is wrapped in a one-entry dictionary and handed to the dictionary
		// overload, so it reaches the plugin as JSON as well.
		parameters.Add( key, value );

		LogEvent(eventName, parameters);
	}

	public static void LogEvent( string eventName )
	{
		_plugin.Call( "logEvent", eventName );
	}

	public static void LogEvent( string eventName, Dictionary<string,string> parameters )
	{
		if( parameters == null )
		{
			Debug.LogError( "attempting to call logEvent with null parameters" );
			return;
		}

		// The parameters are serialised to a JSON string before crossing to the Java side.
		_plugin.Call( "logEventWithParams", eventName, parameters.toJson() );
	}

	/// <summary>
	/// returns the android id
	/// </summary>
	public static string getAndroidId()
	{
		return _plugin.Call<string>( "getAndroidId" );
	}

	public static void StartSession(string apiKey, bool initializeAds, bool enableTestAdsAndLogging)
	{
        if( Application.platform != RuntimePlatform.Android)
			return;

		_plugin.Call( "onStartSession", apiKey, initializeAds, enableTestAdsAndLogging );
	}


	public static void OnEndSession()
	{
		_plugin.Call( "onEndSession" );
	}
	
	
	public static void OnPageView()
	{
		_flurryAgent.CallStatic( "onPageView" );
	}
	
	
	public static void LogError(string errorId, string message, string errorClass)
	{
		_flurryAgent.CallStatic( "onError", errorId, message, errorClass );
	}
	
	
	public static void SetUserID(string userId)
	{
		_flurryAgent.CallStatic( "setUserId", userId );
	}
	
	
	public static void SetAge( int age )
	{
		_flurryAgent.CallStatic( "setAge", age );
	}
	
}
