using UnityEngine;

public class LoadingRotation : MonoBehaviour
{
	
	private Transform mTrans;
	private float timer;
	private float angle;
	private int index;
	
	private void Awake()
	{
		mTrans = transform;
		timer = 0.0f;
		angle = 45.0f;
		index = 0;
	}
	
	private void Update()
	{
		timer += Time.deltaTime;
		// Steps 45 degrees every 0.125 s. Eight steps (index 0–7) make one full turn per second.
		if (timer >= .125f) {
			index++;
			if (index > 7) {
				index = 0;
			}
			timer = 0.0f;
			transform.localRotation = Quaternion.AngleAxis(index * angle, new Vector3( 0f, 0f, -1f ));
		}
	}
	
	private void OnDisable()
	{
		// Rotation and timer reset, but index is kept, so the next step continues from it.
		mTrans.localRotation = Quaternion.AngleAxis(0.0f, new Vector3( 0f, 0f, -1f ));
		timer = 0.0f;
	}
}
