using UnityEngine;

public class ChatWindowHandler : MonoBehaviour {
	
	//Purely for when the chat window needs to be toggled
	public UIPanel chatPanel;
	public UIPanel clippingPanel;
	public BoxCollider typingAreaBox;
	public bool isOpen = false;
	public GameObject ChatButton;
	
	private BoxCollider[] boxs;
	
	private void Start() {
		
		Game _Game = (Game)FindObjectOfType(typeof(Game));
		
		//Only enable the chat window if we are connected to a server
		if(PhotonNetwork.connected) {
			chatPanel.enabled = false;
			clippingPanel.enabled = false;
			typingAreaBox.enabled = false;
			isOpen = false;
			//Disable the chat window at the start
			boxs = GetComponentsInChildren<BoxCollider>();
			for(int i = 0; i < boxs.Length; i++) {
				boxs[i].enabled = false;
			}
		} else {
			ChatButton.SetActive(false);
			gameObject.SetActive(false);
		}
	}
	
	public void ToggleChatWindow() {
		chatPanel.enabled = !chatPanel.enabled;
		clippingPanel.enabled = !clippingPanel.enabled;
		typingAreaBox.enabled = !typingAreaBox.enabled;
		// isOpen is flipped before the loop so the colliders take the new state.
		isOpen = isOpen ? false : true;
		for(int i = 0; i < boxs.Length; i++) {
			boxs[i].enabled = isOpen; //isOpen should now be opposite to when it was changed
		}
	}
	
	private void Update() {
	}
}
