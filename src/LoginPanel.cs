/*
 * Runs the login form. Each time it is enabled it refills the fields from PlayerPrefs if the
 * remember flag is set. CheckLogin first requests tank data if it is not loaded and returns. A
 * later call sends the first line of each field to the backend. Its reply stores the session on
 * Account, connects to Photon, saves the remember settings and opens tank selection.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class LoginPanel : MonoBehaviour {
	public bool			rememberMe;
	public PanelManager panelManager;
	public UIToggle		remember;
	public UIInput 		username;
	public UIInput		password;
	public MessageFade	warningMessage;
	
	/// <summary>
	/// Hold the values sent for login; the reply callback reads them.
	/// </summary>
	[HideInInspector]
	public string 		t_username;
	[HideInInspector]
	public string 		t_password;
	
	void OnEnable ()
	{
		LoadPlayerLoginInfo();
	}
	
	void Start()
	{
	}
	
	public void LoadPlayerLoginInfo()
	{
		rememberMe = PlayerPrefsX.GetBool("AccountRememberMe", false);
		remember.value = rememberMe;
		if (rememberMe == true) {
			username.value = PlayerPrefs.GetString("AccountUserName", string.Empty);
			password.value = PlayerPrefs.GetString("AccountPassword", string.Empty);
		} else {
			username.value = string.Empty;
			password.value = string.Empty;
		}
	}
	
	public void CheckLogin()
	{
		
		// If tanks are not loaded and there is no connection, neither branch runs and the call
		// does nothing.
		if (Account.Instance.GetAllTanksLoaded () == false && PanelManager.CheckForInternetConnection(true) == true ) {
			
			if(PanelManager.CheckForInternetConnection(true) == false)
			{
				Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"),string.Empty,true);
			}
			else
			{
				Account.Instance.GetTanks();
				Account.Instance.GetClassIncrements();		
			}
			return;
		} else if (Account.Instance.GetAllTanksLoaded() == true) {
			// The delay is set before the connection check, so it changes even when login stops
			// there.
			Server.routineDelayInSeconds = 20f;
			if(PanelManager.CheckForInternetConnection(true) == false)
			{
				Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"),string.Empty,true);
			}
			else
			{
				// Only text before the first newline is sent, so "name" plus a newline and more
				// text sends "name".
				t_username = username.value.Split('\n')[0];
				t_password = password.value.Split('\n')[0];
				
				if (t_username == string.Empty || t_password == string.Empty) {
					Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin3"),string.Empty,false);
					return;
				}
				
				// These are reset before the request, so its reply starts with no error flag set
				// and TankManager marked uninitialised.
				Account.Instance.errorOccurred = false;
				panelManager.tankMenuPanel.GetComponent<TankManager>().initialized = false;
				
				// The lambda runs when the backend replies, not during CheckLogin, and reads the
				// fields at that time.
				BackendConnection.GetPlayerLoginAsync(t_username,t_password,new System.Action<string>((t)=>
				{
					if (Account.Instance.CheckError(t) == false) 
					{
						Dictionary<string,object> resultDic	= (Dictionary<string,object>)MiniJSON.Json.Deserialize (t);
						object outObj = null;
						// A reply without a sid leaves outObj null, so sessionID becomes null.
						resultDic.TryGetValue("sid",out outObj);
						Account.Instance.sessionID			= (string)outObj;
						Account.Instance.userName			= t_username;
						Account.Instance.password			= t_password;
						
						// Login goes on only if the Photon connection call returns true; otherwise
						// only the session fields change.
						if (Account.Instance.ConnectToPhotonNetwork(t_password) == true) {
							
							Account.Instance.SetMultiplayer (true);
							PlayerPrefs.SetString ("LastUser", Account.Instance.userName);
							
							// The password is never kept on the device; an earlier one is cleared.
							if (rememberMe == true) {
								PlayerPrefs.SetString ("AccountUserName", t_username);
							} else {
								PlayerPrefs.DeleteKey ("AccountUserName");
							}
							PlayerPrefs.DeleteKey ("AccountPassword");
							
							PlayerPrefsX.SetBool ("AccountRememberMe", rememberMe);
							
							PlayerPrefs.Save ();
							
							SoundManager.Instance.Play2DSound ("Menu_ok01", 0.7f, 1.0f, false, false);
							
							panelManager.tankMenuPanel.GetComponent<TankManager>().tankSlider.comingFromLogin = true;
							
							panelManager.tankMenuPanel.GetComponent<TankManager>().LoadUserTanks ();					   
							
							panelManager.tankMenuPanel.GetComponent<TankManager>().counter += 8;
						
							panelManager.GoToTankSelection ();
							
							PhotonNetwork.playerName = Account.Instance.userName;
							
							Account.Instance.SetLoggedIn (true);
							
						}
					} else {		
						Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin1"),string.Empty,false);
	                }
					
					
					return;
				}));
		
			}
		}
		
	}
	
	public void OnCheckboxChange()
	{
		// The checkbox changes only this field; it reaches PlayerPrefs after the next successful
		// login.
		rememberMe = UIToggle.current.value;
	}
}
