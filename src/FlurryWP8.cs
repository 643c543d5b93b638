/*
 * Offers the same static LogEvent overloads as AnalyticsManager, but each method here, including
 * the constructor and Start, has an empty body.
 */
using UnityEngine;
using System.Collections.Generic;
using Prime31;
public class FlurryWP8 : MonoBehaviour
{
	public FlurryWP8()
	{
	}
	private void Start()
	{
	}
	public static void LogEvent(string eventName, string key, string value)
	{
		
	}
	
	public static void LogEvent(string eventName)
	{
	}
	
	
	public static void LogEvent( string eventName, Dictionary<string, string> parameters )
	{
		
	}
}
