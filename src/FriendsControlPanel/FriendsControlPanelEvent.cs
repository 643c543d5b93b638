/*
 * Sends its configured script through EventManager as an OpenListHandlerEvent for the panel to
 * activate.
 */
using UnityEngine;

namespace FriendsControlPanel
{
	public class FriendsControlPanelEvent : MonoBehaviour 
	{
		[SerializeField]
		MonoBehaviour script;

		public void RaiseTheEvent(GameObject go)
		{
			OpenListHandlerEvent e;
			e.mono = script;

			EventManager.HandleStruct<OpenListHandlerEvent>(e);
		}

	}
}
