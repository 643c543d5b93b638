/*
 * Moves the camera between a start pose (pos 0) and three goal poses: light is 1, medium 2, heavy
 * 3. A call with a new goal stores it, then runs ToGoal from the start pose or chains ToCenter
 * into ToGoal, so a move between goals passes through the start pose. pos changes only when ToGoal
 * ends.
 */
using UnityEngine;
using System.Collections;

public class CameraMovement : MonoBehaviour {
	
	public Transform startTrans;	
	public Transform heavyTrans;
	public Transform mediumTrans;
	public Transform lightTrans;
	public PanelManager panelManager;
	
	private Transform goalTrans;
	private int pos;
	
	private void Start () 
	{
		transform.position = startTrans.position;
		transform.rotation = startTrans.rotation;
	}
	
	public void ToHeavy()
	{
		if (pos == 3) return;
		goalTrans = heavyTrans;
		if (pos == 0)
			StartCoroutine("ToGoal", 3);
		else
			StartCoroutine("ToCenter", 3);
	}
	
	public void ToLight()
	{
		if (pos == 1) return;
		goalTrans = lightTrans;
		if (pos == 0)
			StartCoroutine("ToGoal", 1);
		else
			StartCoroutine("ToCenter", 1);
	}
	
	public void ToMedium()
	{
		if (pos == 2) return;
		goalTrans = mediumTrans;
		if (pos == 0)
			StartCoroutine("ToGoal", 2);
		else
			StartCoroutine("ToCenter", 2);
	}
	
	IEnumerator ToCenter(int p) 
	{
		float timer = 0.0f;
		while (timer < 1.0f)
		{
			timer += Time.deltaTime;
			// Lerp takes the rising timer against the current pose, so each frame closes a growing
			// share of the remaining gap and lands on the target once timer reaches 1.
			transform.position = Vector3.Lerp(transform.position, startTrans.position, timer);
			transform.rotation = Quaternion.Slerp(transform.rotation, startTrans.rotation, timer);
			yield return null;
		}
		StartCoroutine("ToGoal", p);
	}
	
	IEnumerator ToGoal(int p) 
	{
		float timer = 0.0f;
		while (timer < 1.0f)
		{
			timer += Time.deltaTime;
			transform.position = Vector3.Lerp(transform.position, goalTrans.position, timer);
			transform.rotation = Quaternion.Slerp(transform.rotation, goalTrans.rotation, timer);
			yield return null;
		}
		pos = p;
	}
}
