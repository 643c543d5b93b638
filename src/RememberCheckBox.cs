using UnityEngine;

public class RememberCheckBox : MonoBehaviour
{
    bool mChecked;

    // Use this for initialization
    void Start()
    {
        mChecked = PlayerPrefsX.GetBool("AccountRememberMe", false);
        UIToggle component = GetComponent<UIToggle>();
        component.value = mChecked;
    }
}
