/*
 * Validates the registration form, submits it to the backend, then offers an immediate login. The
 * username and password go into fields because the asynchronous callback and the later Login call
 * both need them. On success the username and remember-me flag are saved, a popup appears, and
 * PanelManager's Update pauses through ignoreUpdate until Escape or Login closes the popup.
 */
using UnityEngine;

public class RegisterPanel : MonoBehaviour
{
    public LoginPanel loginPanel;
    public PanelManager panelManager;
    public UIInput username, password, confirmPassword, email;
    public MessageFade warningMessage;
    public UndoManager undoManager;
    private string t_username, t_password;
    public GameObject popUp;

    public void CheckRegistration()
    {
        if (!PanelManager.CheckForInternetConnection(true))
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, true);
            return;
        }
        // Only the text before the first newline of each field is kept, so "bob\nx" registers as
        // "bob"; a value without a newline is kept whole.
        t_username = username.value.Split(new char[] { '\n' })[0];
        var t_email = email.value.Split(new char[] { '\n' })[0];
        t_password = password.value.Split(new char[] { '\n' })[0];
        var t_confirmPassword = confirmPassword.value.Split(new char[] { '\n' })[0];

        if (username.value == string.Empty || email.value == string.Empty || password.value == string.Empty || confirmPassword.value == string.Empty)
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin3"), string.Empty, false);
        }
        else if (!t_password.Equals(t_confirmPassword))
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin4"), string.Empty, false);
        }
        else
        {
            BackendConnection.RegisterAsync(t_username, t_email, t_password,
                (string s) =>
                {
                    // A response that CheckError accepts is a success; otherwise the text is
                    // matched for a taken username, then an invalid email, else a generic error.
                    if (!Account.Instance.CheckError(s))
                    {
                        //Register was Successful
                        PlayerPrefsX.SetBool("AccountRememberMe", true);
                        PlayerPrefs.SetString("AccountUserName", t_username);
                        PlayerPrefs.DeleteKey("AccountPassword");
                        PlayerPrefs.Save();

                        loginPanel.LoadPlayerLoginInfo();
                        SoundManager.Instance.Play2DSound("Menu_Confirm", 0.7f, 1.0f);
                        popUp.SetActive(true);
                        panelManager.SetLoadingIcon(false);
                        // Pauses PanelManager's Update, including its Escape navigation, while the
                        // success popup is up.
                        panelManager.ignoreUpdate = true;
                    }
                    else if (s.Contains("Username already exist"))
                    {
                        Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin5"), string.Empty, false);
                    }
                    else if (s.Contains("Email invalid"))
                    {
                        Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin6"), string.Empty, false);
                    }
                    else
                    {
                        Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLogin7"), string.Empty, false);
                    }
                });
        }
    }

    void Update()
    {
        // Escape dismisses the popup and lets PanelManager resume without logging in.
        if (popUp.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {
            panelManager.ignoreUpdate = false;
            popUp.SetActive(false);
        }
    }

    public void Login()
    {
        // ignoreUpdate is cleared first so PanelManager resumes once the login attempt starts.
        panelManager.ignoreUpdate = false;
        undoManager.BackImmediate();
        popUp.SetActive(false);
        // The password is not kept in the preferences: the login panel gets it in memory.
        loginPanel.password.value = t_password;
        loginPanel.CheckLogin();
    }
}
