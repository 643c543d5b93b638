/*
 * Defines an ad-control API: callers fill a WinPhoneAdConfig with placement, size and refresh
 * settings, pass it to createAdControl, and can subscribe to the four static events, each of which
 * passes a string first argument.
 */
using System;
using UnityEngine;


namespace Prime31.WinPhoneAdProxy
{
	public static class WinPhoneAd
	{
		public static event Action<string,bool> adIsEngagedChangedEvent;
		public static event Action<string> adRefreshedEvent;
		public static event Action<string,Exception,string> adErrorOccurredEvent;
		public static event Action<string> adLoadedEvent;


		public static void createAdControl( WinPhoneAdConfig adConfig )
		{}


		public static void removeAd()
		{}
	}


	/// <summary>
	/// Plain field bag with no validation; every field keeps its default until set.
	/// </summary>
	public class WinPhoneAdConfig
	{
		public string applicationId;
		public string adUnitId;
		public WinPhoneAdHorizontalAlignment horizontalAlignment;
		public WinPhoneAdVerticalAlignment verticalAlignment;
		public double width;
		public double height;
		/// <summary>
		/// UnityEngine RectOffset holds integer left, right, top and bottom offsets.
		/// </summary>
		public RectOffset margins;
		public bool isAutoRefreshEnabled;
	}


	public enum WinPhoneAdHorizontalAlignment
	{
		Center,
		Left,
		Right,
		Stretch
	}
	
	
	public enum WinPhoneAdVerticalAlignment
	{
		Center,
		Top,
		Bottom,
		Stretch
	}
	
}
