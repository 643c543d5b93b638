/*
 * Each time it is enabled, it ends a multiplayer session if it is connected and returning from a
 * game, or if it is logged in for multiplayer. It disconnects Photon and resets the account to
 * logged out and single player. A set ignoreOnEnableOnce skips one activation, then clears itself.
 */
using UnityEngine;

public class ClearLogin : MonoBehaviour {
	
	public bool ignoreOnEnableOnce = false;
	
	void OnEnable()
	{
		if(ignoreOnEnableOnce)
		{
			ignoreOnEnableOnce = false;
			return;
		}
		
		if(PhotonNetwork.connected && Account.Instance.GetComingFromGame())
		{
			PhotonNetwork.Disconnect();
			Account.Instance.SetLoggedIn(false);
			Account.Instance.SetComingFromGame(false);
			Account.Instance.SetRewardScreen(false);
			Account.Instance.SetSinglePlayer();
			return;
		}
		
		if(Account.Instance.GetLoggedIn() && Account.Instance.GetMultiplayer())
		{
			PhotonNetwork.Disconnect();
			Account.Instance.SetLoggedIn(false);
			Account.Instance.SetComingFromGame(false);
			Account.Instance.SetRewardScreen(false);
			Account.Instance.SetSinglePlayer();
			return;		
		}
	}
}
