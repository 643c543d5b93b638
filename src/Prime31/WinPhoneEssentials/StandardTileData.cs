/*
 * Adds back-face text, a title and a nullable count to the base tile data; only back content and
 * back title have setters.
 */
namespace Prime31.WinPhoneEssentials
{
	public class StandardTileData : ShellTileData
	{
		/// <summary>
		/// Hides the base flag, so a ShellTileData reference reads the base field instead.
		/// </summary>
		public bool isWideCapable = false;
		
		private string _backBackgroundImage;
		
		private string _title;
		private string _backTitle = null;
		
		private string _backContent;
		private string _wideBackContent;
		private int? _count;
		
		
		
		public string backContent
		{
			set { _backContent = value; }
		}
		
		
		public string backTitle
		{
			set { _backTitle = value; }
		}

	}
}
