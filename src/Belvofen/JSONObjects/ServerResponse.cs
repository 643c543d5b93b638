using UnityEngine;

namespace Belvofen.JSONObjects
{
	/// <summary>
	/// This class hold the resposne from the server from a response handler request
	/// </summary>
	public class ServerResponse
	{
		/// <summary>
		/// The response from the server
		/// </summary>
		public object response
		{
			get;
			set;
		}

		/// <summary>
		/// if the sever return an error it hold it here
		/// </summary>
		public string error
		{
			get;
			set;
		}
	}
}
