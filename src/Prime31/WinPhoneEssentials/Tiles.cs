/*
 * Static entry point taking base tile data, so subclasses are accepted.
 */
namespace Prime31.WinPhoneEssentials
{
	public static class Tiles
	{
		public static void updateApplicationTile( ShellTileData tileData )
		{
		}
	}
}
