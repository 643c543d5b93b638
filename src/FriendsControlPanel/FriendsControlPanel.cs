/*
 * Keeps one list script enabled at a time. An OpenListHandlerEvent swaps the active script, and
 * enabling or disabling the panel does the same to that script.
 */
using UnityEngine;

namespace FriendsControlPanel
{
	public class FriendsControlPanel : MonoBehaviour 
	{
		[SerializeField]
		MonoBehaviour activeScript;

		void Awake()
		{
			EventManager.RegisterStruct<OpenListHandlerEvent>(OpenListHandler);
		}

		void OnDestroy()
		{
			EventManager.UnRegisterStruct<OpenListHandlerEvent>(OpenListHandler);
		}

		void OnEnable()
		{
			if(activeScript != null)
			{
				if(activeScript.enabled == false)
					activeScript.enabled = true;
			}
		}

		void OnDisable()
		{
			if(activeScript != null)
			{
				if(activeScript.enabled == true)
					activeScript.enabled = false;
			}
		}

		public void OpenListHandler(ref OpenListHandlerEvent e)
		{
			// An event carrying a script of the active script's type is ignored, even if it is a
			// different instance.
			if(activeScript != null && e.mono.GetType() == activeScript.GetType())
				return;

			if(activeScript != null)
				activeScript.enabled = false;
			activeScript = e.mono;

			activeScript.enabled = true;
		}
	}
}
