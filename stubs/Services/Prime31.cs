// Stands in for Prime31's shared plug-in utilities: the toJson extension method the Flurry
// wrapper uses to hand event parameters to the Java side.
using System.Collections;

namespace Prime31
{
	public static class DictionaryExtensions
	{
		public static string toJson(this IDictionary obj)
		{
			return MiniJSON.Json.Serialize(obj);
		}
	}
}
