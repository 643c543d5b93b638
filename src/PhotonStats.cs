using UnityEngine;

public class PhotonStats : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Draws connection stats each GUI pass in a 100 wide column at the right edge, 25 pixels per
	/// row.
	/// </summary>
	void OnGUI(){
		
		float width = Screen.width-100;
		float height = 10;

		GUI.Label(new Rect(width, height, 100, 100), "Photon:" +PhotonNetwork.connected);
		GUI.Label(new Rect(width, height+25, 100, 100), "Ping:" +PhotonNetwork.GetPing());
		GUI.Label(new Rect(width, height+50, 100, 100), "Amount of rooms:" +PhotonNetwork.countOfRooms);
		GUI.Label(new Rect(width, height+75, 100, 100), "Amount of Players:" +PhotonNetwork.countOfPlayers);
		
	}
}
