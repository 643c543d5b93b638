/*
 * Sets the attached toggle from the saved remember-me preference, unchecked when unset.
 */
using UnityEngine;

public class RememberCheckBox : MonoBehaviour
{
    bool mChecked;

    // Use this for initialization
    void Start()
    {
        mChecked = PlayerPrefsX.GetBool("AccountRememberMe", false);
        GetComponent<UIToggle>().value = mChecked;
    }
}
