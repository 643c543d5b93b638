using UnityEngine;


/// <summary>
/// This script initilises the localisation and was an easy solution to initialise the GUI needed for the language selection after the splash screen.
/// </summary>



public class LocalisationHandler : MonoBehaviour {
	
	/// <summary>
	/// Holds the languages csv as TextAsset
	/// </summary>
	public TextAsset languages; 
	
	
	/// <summary>
	/// Name of the current selected language
	/// </summary>
	public string currentLanguage;
	
	/// <summary>
	/// reference to the PanelManager to show the new ui after selecting the language
	/// </summary>
	public PanelManager panelManager;
	
	/// <summary>
	/// The panel to the used for the language selection ui
	/// </summary>
	public GameObject languageSelection;
	
	/// <summary>
	/// A reference to the level loader
	/// </summary>
	public StartLevelLoader startLevelLoader;
	
	/// <summary>
	/// Is true if the assigned file will be a csv file otherwise a scsv file 
	/// </summary>
	public bool loadSCSV = true;

	/// <summary>
	/// The language table is loaded before Localization.language is set, so the chosen name can be
	/// resolved.
	/// </summary>
	void Start ()
	{
		// check if the file is a csv or a scsv
		if(loadSCSV)
			Localization.LoadSCSV(languages);
		else
			Localization.LoadCSV(languages);
	
		// If the language is not be defaulted, select the Language and swich off the LanguageSelection panel, and activate the PanelManager
		if(PlayerPrefs.GetString("SelectedLanguage") != string.Empty)
		{
			// A saved language is restored, and the selection panel is hidden so it is not shown
			// again.
			currentLanguage = PlayerPrefs.GetString("SelectedLanguage");
			Localization.language = currentLanguage;
			
			if(panelManager != null)
				panelManager.enabled = true;
			if(languageSelection != null)
				languageSelection.SetActive(false);
		}
		// otherwise set the language to english and the selection will occure after the splashscreen is done
		else 
		{
			// English is used only when the key was never saved. A saved empty string is returned
			// as it is. The selection panel stays visible.
			currentLanguage = PlayerPrefs.GetString("SelectedLanguage", "English");
			Localization.language = currentLanguage;
		}
	}
	
	/// <summary>
	/// Escape stands for the phone's back key. It quits only while a selection panel is assigned
	/// and TutorialCompleted is still 0.
	/// </summary>
	void Update ()
	{
		// Imitate windows phone OS back key
		if(languageSelection != null && Input.GetKeyUp(KeyCode.Escape))
		{
			// if the tutorial is not completed yet, quit the app if the back key is pressed
			if(PlayerPrefs.GetInt("TutorialCompleted", 0) == 0)
			{
				Debug.Log("LocalisationHandler QUIT");
				Application.Quit();
			}			
		}
	}
	
	/// <summary>
	/// Sets the language to the value of the UIButton label and opens the panel manager
	/// </summary>
	public void SetLanguage()
	{
		// check for the current UIButton
		if(UIButton.current != null)
		{
			// Set wether the UIButton is a toggle or not
			if(UIButton.current.GetComponent<UIToggle>() != null)
				UIButton.current.GetComponent<UIToggle>().value =true;
			
			// check if the file is a csv or a scsv
			if(loadSCSV)
				Localization.LoadSCSV(languages);
			else
				Localization.LoadCSV(languages);
			
			// The pressed button's GameObject name is used as the language name. Each button must
			// therefore be named exactly like a language in the table, and that name is what gets
			// saved.
			PlayerPrefs.SetString("SelectedLanguage",UIButton.current.name);
			Localization.language = currentLanguage = UIButton.current.name;
			
			
			if(panelManager != null)
				panelManager.enabled = true;
			if(languageSelection != null)
				languageSelection.SetActive(false);	
			
			// Start Tutorial, in all levels but Tutorial Mission
			int tutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0);
			// A first language choice starts the tutorial, except in the TutorialMission scene or with
			// no panel manager.
			if(tutorialCompleted == 0 && Application.loadedLevelName != "TutorialMission" && panelManager != null)
			{
				panelManager.StartTutorial();
			}
		}
		// if no UIButton assigned 
		else 
		{
			// check if the file is a csv or a scsv
			if(loadSCSV)
				Localization.LoadSCSV(languages);
			else
				Localization.LoadCSV(languages);
			
			
			// Called without a button, this restores the saved language, or English if none was
			// ever saved.
			currentLanguage = PlayerPrefs.GetString("SelectedLanguage", "English");
			
			
			Localization.language = currentLanguage;
		}
	}
}
