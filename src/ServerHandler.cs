/*
 * Keeps this object across scene loads and connects to Photon. It joins a random room, or creates
 * one if joining fails, then loads level "1".
 */
using UnityEngine;

public class ServerHandler : Photon.MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        PhotonNetwork.ConnectUsingSettings("0.1");
    }

    void OnJoinedLobby()
    {
        PhotonNetwork.JoinRandomRoom();
    }

    void OnPhotonRandomJoinFailed()
    {
        PhotonNetwork.CreateRoom(null);
    }

    void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel("1");
    }

    // Update is called once per frame
	void Update () 
    {
	
	}
}
