/*
 * Keeps the player's Photon cloud region in the SelectedRegion pref: on enable it loads the id
 * (default 0) and applies it, and on disable it saves the last id that was set. Ids 0, 1 and 2 map
 * to EU, US and Asia, and each setter points the server settings at that region with the same
 * AppID.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class SelectPhotonRegion : Photon.MonoBehaviour {
	public UIToggle toggleEU;
	public UIToggle toggleUS;
	public UIToggle toggleASIA;

	public int regionID = -1;

	void OnEnable () {
		regionID = PlayerPrefs.GetInt("SelectedRegion", 0);
		SetRegion(regionID);
	}

	void OnDisable () {
		PlayerPrefs.SetInt("SelectedRegion", regionID);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Ids outside 0–2 match no case, so neither the toggles nor the server settings change.
	/// </summary>
	public void SetRegion(int id) {
		switch (id) {
		case 0:
			toggleEU.startsActive = true;
			SetRegionEU();
			break;
		case 1:
			toggleUS.startsActive = true;
			SetRegionUS();
			break;
		case 2:
			toggleASIA.startsActive = true;
			SetRegionASIA();
			break;
		}
	}

	public void SetRegionEU(){
		PhotonNetwork.PhotonServerSettings.UseCloud(PhotonNetwork.PhotonServerSettings.AppID, CloudRegionCode.eu);
		regionID = 0;
	}

	public void SetRegionUS() {
		PhotonNetwork.PhotonServerSettings.UseCloud(PhotonNetwork.PhotonServerSettings.AppID, CloudRegionCode.us);
		regionID = 1;
	}

	public void SetRegionASIA() {
		PhotonNetwork.PhotonServerSettings.UseCloud(PhotonNetwork.PhotonServerSettings.AppID, CloudRegionCode.asia);
		regionID = 2;
	}
}
