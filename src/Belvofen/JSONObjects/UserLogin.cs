using UnityEngine;

namespace Belvofen.JSONObjects
{
	/// <summary>
	/// Holds the user login data
	/// </summary>
	public class UserLogin
	{

		/// <summary>
		/// Property names are lower case so serialised JSON fields match them.
		/// </summary>
		public string user
		{
			get;
			set;
		}
		public string password
		{
			get;
			set;
		}
	}

}
