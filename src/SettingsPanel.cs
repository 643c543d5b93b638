/*
 * Copies saved control, graphics, sound and language settings from PlayerPrefs into the NGUI
 * toggles, sliders and labels, and hands the sound values to SoundManager. Close writes the
 * widgets back and runs from OnDisable, so it saves whatever the widgets hold, even if Setup never
 * ran. Start calls Setup only in the main menu. Tab methods first call SetPanelsInactive and then
 * show one panel, so only one tab is visible at a time.
 */
using UnityEngine;
using System;
using System.Globalization;

public class SettingsPanel : MonoBehaviour {

	#region Variables
	#region Private
	/// <summary>
	/// Set true in OnEnable and Start, outside the main menu, while the TutorialCompleted key is
	/// still 0.
	/// </summary>
	bool disableLeaving;
	#endregion

	#region Public
	/// <summary>
	/// Setup sets this to true before reading RotationState, which makes true the default when
	/// nothing is saved.
	/// </summary>
	public bool mobile;

	public GameObject controlPanel;
	public GameObject graphicsPanel;
	public GameObject soundPanel;
	public GameObject scorePanel;
	public GameObject settingsPanel;
	public GameObject languagePanel;

	public GameObject controlButton;
	public GameObject graphicsButton;
	public GameObject soundButton;
	public GameObject scoreButton;
	public GameObject leaveGameButton;
	public GameObject languageButton;

	public UIToggle xInvert;
	public UIToggle yInvert;	
	public UIToggle d2Fire;
	public UIToggle dynPad;
	public UIToggle camMov;

	public UISlider aimXSens;
	public UISlider aimYSens;

	public UILabel aimXLabel;
	public UILabel aimYLabel;

	public UISlider qualitySlider;
	public UILabel qualityLabel;

	public UIToggle effectsToggle;

	public UISlider soundSlider;
	public UISlider musicSlider;

	public UILabel soundLabel;
	public UILabel musicLabel;
	
	public UIToggle mutetoggle;
	public Game game;

	public UIToggle russianButton;
	public UIToggle englishButton;

	public ScorePanel scorePanelScript;
	#endregion
	#endregion


	#region Methods
	#region Public
	public void Setup() 
	{
		mobile = true;
	
		xInvert.value = PlayerPrefsX.GetBool("InvertX", false);
		yInvert.value = PlayerPrefsX.GetBool("InvertY", false);

		// The tutorial always starts with double-tap fire and the dynamic pad off and, in Close,
		// never saves them.
		if(Application.loadedLevelName == "TutorialMission")
		{
			d2Fire.value = false;
			dynPad.value = false;
		}
		else
		{
			d2Fire.value = PlayerPrefsX.GetBool("DoubleTapToFire", false);
			dynPad.value = PlayerPrefsX.GetBool("DynamicPad", false);
		}

		camMov.value = PlayerPrefsX.GetBool("RotationState", mobile?true:false);
		

		aimXSens.value = PlayerPrefs.GetFloat("SensitivityX", 0.5f);
		// Two decimals with a dot separator, e.g. a saved 0.5 shows "0.50".
		aimXLabel.text = aimXSens.value.ToString("F2", CultureInfo.InvariantCulture).Replace(",",".");
		aimYSens.value = PlayerPrefs.GetFloat("SensitivityY", 0.5f);
		aimYLabel.text = aimYSens.value.ToString("F2", CultureInfo.InvariantCulture).Replace(",",".");

		qualitySlider.value = PlayerPrefs.GetFloat("GFXQualityValue", 0.5f);
		// Maps the 0 to 1 slider to a quality level 1 to 5, e.g. 0.5 shows 3.
		qualityLabel.text = "" + ((int)(qualitySlider.value * 4.0f + 1));
		
		effectsToggle.value     = PlayerPrefsX.GetBool("EffectsOn", true);

		soundSlider.value = PlayerPrefs.GetFloat("SoundVolume", 0.5f);
		// F0 rounds here, but the change handlers cast to int first, so 0.456 shows 46 on load and
		// 45 after the slider moves.
		soundLabel.text = (soundSlider.value * 100).ToString("F0");
		musicSlider.value = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
		musicLabel.text = (musicSlider.value * 100).ToString("F0");
		
		mutetoggle.value   = PlayerPrefsX.GetBool("MuteSounds", false);
		
		// Loaded volumes and mute take effect at once, without the level check that OnMuteToggle
		// applies.
		SoundManager.Instance.SetSoundVolume(soundSlider.value);
		SoundManager.Instance.SetMusicVolume(musicSlider.value);
		SoundManager.Instance.SetMute(mutetoggle.value);

		// An inspector reference is kept. If none is set and no Game exists, the controls-tab
		// branch below runs.
		if(game == null) {
			game = FindObjectOfType(typeof(Game)) as Game;
		}

		// The score tab only appears in a non-tutorial game; otherwise it opens on the controls
		// tab.
		if(game != null && !game.tutorial) {
			SetScorePanel();
		} else {
			if(scorePanel != null) {
				scorePanel.SetActive(false);
				scoreButton.SetActive(false);
			}
			SetControlPanel();
		}

		// Only "English" or "Russian" check a toggle. Any other saved value leaves both toggles as
		// they are.
		string language = PlayerPrefs.GetString("SelectedLanguage", "English");
		if (language == "English"){
			englishButton.StartAsChecked();
		}
		else if (language == "Russian"){
			russianButton.StartAsChecked();
		}
	}

	/// <summary>
	/// Writes all current control, graphics and sound values; also called from OnDisable, so
	/// closing the menu always saves.
	/// </summary>
	public void Close()
	{
		PlayerPrefsX.SetBool("InvertX", xInvert.value);
		PlayerPrefsX.SetBool("InvertY", yInvert.value);
				
		// Skipped in the tutorial so the forced false values from Setup don't overwrite the
		// player's saved choices.
		if(Application.loadedLevelName != "TutorialMission")
		{
			PlayerPrefsX.SetBool("DoubleTapToFire", d2Fire.value);
			PlayerPrefsX.SetBool("DynamicPad", dynPad.value);
		}

		PlayerPrefsX.SetBool("RotationState", camMov.value);
		
		PlayerPrefs.SetFloat("SensitivityX", aimXSens.value);
		PlayerPrefs.SetFloat("SensitivityY", aimYSens.value);
	
		PlayerPrefs.SetFloat("GFXQualityValue", qualitySlider.value);
		
		PlayerPrefsX.SetBool("EffectsOn", effectsToggle.value);

		PlayerPrefs.SetFloat("SoundVolume", soundSlider.value);
		PlayerPrefs.SetFloat("MusicVolume", musicSlider.value);
		PlayerPrefsX.SetBool("MuteSounds", mutetoggle.value);

		// Flushes all keys written above to storage in one call.
		PlayerPrefs.Save();
	}

	void OnEnable()
	{
		if(Application.loadedLevelName != "MainMenu") {
			// Leaving stays disabled until the tutorial has been completed.
			disableLeaving = PlayerPrefs.GetInt("TutorialCompleted", 0) == 0;

			// Only looks the component up while the score panel is visible.
			if(scorePanelScript == null && scorePanel != null && scorePanel.activeSelf) {
				scorePanelScript = scorePanel.GetComponent<ScorePanel>();
			}
			if(scorePanelScript != null) {
				// Rebuilds the score list each time the menu opens during a match.
				scorePanelScript.RecreateList();
			}
		}
	}

	void Start () 
	{
		// Outside the main menu, Setup is not run here.
		if(Application.loadedLevelName != "MainMenu")
		{
			disableLeaving = PlayerPrefs.GetInt("TutorialCompleted", 0) == 0;
			return;
		}

		Setup();
	}

	public void ActivateMenuHUDButtons(bool state)
	{
		// In the main menu nothing changes. The graphics button is never toggled here.
		if(Application.loadedLevelName != "MainMenu")
		{
			controlButton.SetActive(state);
			soundButton.SetActive(state);
			scoreButton.SetActive(state);
			languageButton.SetActive(state);
			leaveGameButton.SetActive(state);
		}
	}
	
	void OnDisable()
	{
		Close();
	}

	public void OnAimXChange() {
		aimXLabel.text = aimXSens.value.ToString("F2", CultureInfo.InvariantCulture).Replace(",",".");
	}

	public void OnAimYChange() {
		aimYLabel.text = aimYSens.value.ToString("F2", CultureInfo.InvariantCulture).Replace(",",".");
	}

	public void SetMobile()
	{
		mobile = true;
	}

	public void OnGFXQualityChange()
	{
		// Cast to int, so the label shows a whole level, e.g. 0.6 shows 3.
		qualityLabel.text = "" + ((int)(qualitySlider.value * 4.0f + 1));
	}

	public void OnSoundVolumeChange()
	{
		// Truncates before formatting, e.g. 0.456 shows 45.
		soundLabel.text = ((int)(soundSlider.value * 100)).ToString("F0");
		SoundManager.Instance.SetSoundVolume(soundSlider.value);
	}

	public void OnMusicVolumeChange()
	{
		musicLabel.text = ((int)(musicSlider.value * 100)).ToString("F0");
		SoundManager.Instance.SetMusicVolume(musicSlider.value);
	}

	public void OnMuteToggle()
	{
		// Mute is applied in level 0 or in multiplayer, never in single player outside level 0.
		if((!Account.Instance.GetSinglePlayer() && Application.loadedLevel != 0) || Application.loadedLevel==0)
			SoundManager.Instance.SetMute(mutetoggle.value);
	}

	public void ToggleMenuPanel()
	{
		// Flipping the active state fires OnEnable or OnDisable, so closing the menu this way also
		// saves via Close.
		if(gameObject.activeSelf)
			gameObject.SetActive(false);
		else
			gameObject.SetActive(true);
	}

	public void SetControlPanel()
	{
		SetPanelsInactive();
		controlPanel.SetActive(true);
	}
	
	public void SetGraphicsPanel()
	{
		SetPanelsInactive();
		graphicsPanel.SetActive(true);
	}
	
	public void SetSoundPanel()
	{
		SetPanelsInactive();
		soundPanel.SetActive(true);
	}
	
	public void SetScorePanel()
	{
		SetPanelsInactive();
		// Only the score panel is null-checked. The control, sound, graphics and language panels
		// must be assigned, or these methods throw.
		if(scorePanel!=null)
			scorePanel.SetActive(true);
	}

	public void SetEditControlsPanel()
	{
		SetPanelsInactive();
		if(settingsPanel != null) {
			settingsPanel.SetActive(true);
		}
	}
	
	public void SetLanguagePanel()
	{
		SetPanelsInactive();
		// The language panel is hidden again by every other tab method through SetPanelsInactive.
		languagePanel.SetActive(true);
	}
	
	/// <summary>
	/// Leaves every tab hidden; callers then show the one they need.
	/// </summary>
	public void SetPanelsInactive()
	{
		if(scorePanel!=null)
			scorePanel.SetActive(false);
		controlPanel.SetActive(false);
		soundPanel.SetActive(false);
		graphicsPanel.SetActive(false);
		languagePanel.SetActive(false);
		if(settingsPanel != null)
			settingsPanel.SetActive(false);
	}
	#endregion
	#endregion
}
