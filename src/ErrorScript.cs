/*
 * Error popup that sits under a given parent with an identity local transform. While it is shown,
 * the panel manager ignores updates, hides its loading icon and has its UI camera disabled. Close
 * hands off to Account.CloseErrorPopUp and destroys the popup, and disabling the popup destroys it
 * too.
 */
using UnityEngine;

public class ErrorScript : MonoBehaviour {
	public bool higherPriority = false;
	
	Transform parentTrans;
	public void SetParentTransform(Transform parentTrans) {
		this.parentTrans = parentTrans;
		gameObject.transform.parent = this.parentTrans;
	}
	
	// Use this for initialization
	void Start () {
		Init();
	}
	
	/// <summary>
	/// Start calls this with no argument, so higherPriority ends up false unless Init is called
	/// again afterwards with true.
	/// </summary>
	public void Init(bool _higherPriority = false) {
		higherPriority = _higherPriority;
		
		transform.parent = parentTrans;
		transform.localRotation = Quaternion.identity;
		transform.localPosition = Vector3.zero;
		transform.localScale = new Vector3(1, 1, 1);
		
		UIWidget widget = gameObject.GetComponent<UIWidget>();
		
		Account.Instance.panelManager.ignoreUpdate = true;
		Account.Instance.panelManager.SetLoadingIcon(false, string.Empty); 
		
		Account.Instance.panelManager.UICamera.enabled = false;
	}
	
	public void Close() {
		
		Account.Instance.CloseErrorPopUp();
		
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnDisable() {
		Destroy(gameObject);
	}
}
