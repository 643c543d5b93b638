/*
 * Holds the mode string that LevelManager.ChangeGameMode reads from a button.
 */
using UnityEngine;

public class GameModeAttribute : MonoBehaviour {
	
	public string gameMode;

}
