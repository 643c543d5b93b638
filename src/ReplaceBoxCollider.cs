using UnityEngine;

public class ReplaceBoxCollider : MonoBehaviour {
	bool init = false;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Adds the collider once, on the first frame.
		if(!init)
		{
			NGUITools.AddWidgetCollider(gameObject);
			init = true;
		}
	}
}
