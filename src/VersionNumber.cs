/*
 * On Start, sets the label to the game version from Account, prefixed with v.
 */
using UnityEngine;

public class VersionNumber : MonoBehaviour {

	public UILabel versionLabel;
	
	void Start() {
		versionLabel.text = "v" + Account.GetGameVersion();
	}
	
}
