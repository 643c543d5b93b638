using UnityEngine;

public class UrlButton : MonoBehaviour {

    public string address = "http://unity3d.com/";

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// NGUI sends OnClick when tapped; the address opens outside the app.
	/// </summary>
	public void OnClick() { 
        Application.OpenURL(address);
	}
}
