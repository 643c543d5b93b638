/*
 * Switches an in-game menu between a score view and settings tabs held by a SettingsPanel on the
 * same object. Start and OnEnable both look up missing references and open the score view unless
 * the game is a tutorial. OnDisable hands rotation state back to the HUD.
 */
using UnityEngine;

public class IngameMenuPanel : MonoBehaviour
{
	public GameObject scorePanel, leaveButton;
	
	private SettingsPanel settings;
	public Game game;
	public Hud hud;
	
	void Start()
	{
		if (settings == null)
			settings = GetComponent<SettingsPanel>();
		
		if (game == null)
			game = (Game) FindObjectOfType(typeof(Game));
		
		if (game != null)
		{
			if (game.tutorial == false)
			{
				SetScorePanel();
			}
		}
	}
	
	void OnEnable()
	{
		if (settings == null)
			settings = GetComponent<SettingsPanel>();
		
		if (game == null)
			game = (Game) FindObjectOfType(typeof(Game));
		
		if (game != null)
		{
			if (game.tutorial == false)
			{
				SetScorePanel();
			}
		}
	}
	
	void OnDisable()
	{
		hud.SetPlayerRotationState();
	}
	
	/// <summary>
	/// Each settings tab hides the score view, but the language tab leaves it as it is.
	/// </summary>
	public void SetControlPanel()
	{
		settings.SetControlPanel();
		scorePanel.SetActive(false);
	}
	
	public void SetGraphicsPanel()
	{
		settings.SetGraphicsPanel();
		scorePanel.SetActive(false);
	}
	
	public void SetSoundPanel()
	{
		settings.SetSoundPanel();
		scorePanel.SetActive(false);
	}
	
	public void SetScorePanel(){
		settings.SetPanelsInactive();
		settings.controlPanel.SetActive(false);
		scorePanel.SetActive(true);
	}
	
	public void SetLanguagePanel()
	{
		settings.SetLanguagePanel();
	}
}
