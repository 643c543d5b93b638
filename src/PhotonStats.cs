/*
 * Shows Photon connection state, ping, room count and player count as on-screen labels.
 */
using UnityEngine;

public class PhotonStats : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnGUI(){
		
		// Labels start 100 pixels from the right edge and stack 25 pixels apart.
		float x = Screen.width-100;
		float y = 10;

		GUI.Label(new Rect(x, y, 100, 100), "Photon:" +PhotonNetwork.connected);
		GUI.Label(new Rect(x, y+25, 100, 100), "Ping:" +PhotonNetwork.GetPing());
		GUI.Label(new Rect(x, y+50, 100, 100), "Amount of rooms:" +PhotonNetwork.countOfRooms);
		GUI.Label(new Rect(x, y+75, 100, 100), "Amount of Players:" +PhotonNetwork.countOfPlayers);
		
	}
}
