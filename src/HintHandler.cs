/*
 * Rotates hint strings through two labels: In slides from one screen width right to the centre,
 * while Out takes the previous text from the centre to one width left. Start shows the first hint,
 * and Update moves on each tweenDuration plus waitInSeconds, which is 3 seconds with the defaults.
 */
using UnityEngine;
using System.Collections.Generic;

public class HintHandler : MonoBehaviour {

	public UILabel In;
	public UILabel Out;
	
	Vector3	TweenInStart;
	
	public List<string> hints;
	public float		waitInSeconds = 1f;
	public float		tweenDuration = 2f;
	private	float		timer;
	
	float				ScreenWidth;
	int					currentID;
	
	// Use this for initialization
	void Start () {
		
		ScreenWidth=Screen.width;
		In.transform.localPosition = new Vector3(ScreenWidth,0f,0f);
		Out.transform.localPosition = new Vector3(-ScreenWidth,0f,0f);
		TweenInStart = In.transform.localPosition;
		
		// Start reads the first entry here, so hints must not be empty.
		In.text = hints[currentID];
		TweenPosition.Begin(In.gameObject,tweenDuration,new Vector3(0f,0f,0f));
		In.GetComponent<TweenPosition>().method = UITweener.Method.EaseIn;
		currentID++;
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >= tweenDuration + waitInSeconds)
		{
			// Wraps after the last hint, so three hints run 0, 1, 2, 0.
			if(currentID >= hints.Count) currentID =0;
			Out.text = In.text;
			Out.transform.localPosition = new Vector3(0f,0f,0f);
			// The old tween is removed so Begin adds a new one that starts from the position just
			// set.
			if(Out.GetComponent<TweenPosition>()!=null)
			NGUITools.DestroyImmediate(Out.GetComponent<TweenPosition>());
			TweenPosition.Begin(Out.gameObject,tweenDuration,new Vector3(-ScreenWidth,0f,0f));
			Out.GetComponent<TweenPosition>().method = UITweener.Method.EaseIn;
			
			In.text = hints[currentID];
			In.transform.localPosition = TweenInStart;
			if(In.GetComponent<TweenPosition>()!=null)
			NGUITools.DestroyImmediate(In.GetComponent<TweenPosition>());
			TweenPosition.Begin(In.gameObject,tweenDuration,new Vector3(0f,0f,0f));
			In.GetComponent<TweenPosition>().method = UITweener.Method.EaseIn;
			
			currentID++;
			timer=0.0f;
		}
	}
}
