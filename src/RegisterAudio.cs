using UnityEngine;

public class RegisterAudio : MonoBehaviour {

	// Use this for initialization
	void Awake ()
    {
        // Registered in Awake so the listener is known before any Start runs.
        SoundManager.Instance.RegisterAudioListener(GetComponent<AudioListener>());
	}
}
