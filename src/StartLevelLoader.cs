/*
 * Starts the tutorial through the panel manager while the TutorialCompleted pref is 0, its
 * default. Start does this only once a SelectedLanguage is stored, and LoadTutorial does it on
 * demand.
 */
using UnityEngine;

public class StartLevelLoader : MonoBehaviour 
{
	public PanelManager panelManager;
	private bool loadingLevel = true;


	void Start()
	{
		if (PlayerPrefs.GetString ("SelectedLanguage") == string.Empty) {
			return;		}

		int tutorialCompleted=PlayerPrefs.GetInt("TutorialCompleted",0);
		if(tutorialCompleted==0)
		{
			panelManager.StartTutorial();
		}
	}
	
	public void LoadTutorial()
	{
		int tutorialCompleted=PlayerPrefs.GetInt("TutorialCompleted",0);
		if(tutorialCompleted==0)
		{
			panelManager.StartTutorial();
		}
	}
}
