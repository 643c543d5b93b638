using UnityEngine;

public class BoxScale : MonoBehaviour
{
    public GameObject tweenTarget;
    public BoxCollider boxCollider;

	// Use this for initialization
	void Start ()
    {
	   
	}
	
	// Update is called once per frame
	void Update () {

	}
}
