// Stands in for the engine's social platform namespace (UnityEngine.SocialPlatforms), which the
// game imports but does not call.
namespace UnityEngine.SocialPlatforms
{
	public enum TimeScope { Today = 0, Week = 1, AllTime = 2 }
}
