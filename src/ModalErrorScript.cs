/*
 * Modal error popup. Init fills an empty redirectUrl with a default web address, except on Android
 * and WP8 where it stays empty. It then snaps the popup under the parent set by SetParentTransform
 * with an identity local transform. OnButton opens redirectUrl when redirect is set, and destroys
 * the popup only when canBeDismissed is true.
 */
using UnityEngine;

public class ModalErrorScript : MonoBehaviour {
	
	public bool canBeDismissed = false;
	public bool redirect = true;
	public string redirectUrl = string.Empty;
	
	Transform parentTrans;
	public void SetParentTransform(Transform parentTrans) {
		this.parentTrans = parentTrans;
		gameObject.transform.parent = this.parentTrans;
	}

	public void Init() {
		
		if (redirectUrl == string.Empty) {
			if (Application.platform == RuntimePlatform.Android) {
				redirectUrl = string.Empty;
			} else if (Application.platform == RuntimePlatform.WP8Player) {
				redirectUrl = string.Empty;
			} else {
				redirectUrl = "http://www.tanks.example";
			}
		}
		
		transform.parent = parentTrans;
		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1, 1, 1);
	}
	
	public void OnButton() {
		if (redirect) {
			Application.OpenURL(redirectUrl);
		}
		
		
		
		if (canBeDismissed) {
			Destroy(gameObject);
		}
		
	}
	
}
