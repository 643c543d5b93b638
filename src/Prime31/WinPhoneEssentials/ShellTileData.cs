/*
 * Base tile data: a wide-capability flag defaulting to false and a private background image.
 */
namespace Prime31.WinPhoneEssentials
{
	public class ShellTileData
	{
		public bool isWideCapable = false;
		
		private string _backgroundImage;
	}
}
