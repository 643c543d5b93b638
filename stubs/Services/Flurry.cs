// Stands in for Prime31's Flurry Android plug-in (FlurryAndroid). Accepts events and sends
// nothing.
using System.Collections.Generic;

public static class FlurryAndroid
{
	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
	}
}
