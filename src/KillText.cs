/*
 * One timed kill feed row that counts its lifetime down each frame and asks its handler to remove
 * it at zero.
 */
using UnityEngine;

public class KillText : Bs {
	public int index;
	private float lifeTime;
	private bool ticking;
	private KillTextHandler handler;
	public UILabel killTextLabel;
	
	void Start()
	{
		killTextLabel = GetComponent<UILabel>();
	}
	
	public void Setup(string text, float time, KillTextHandler h)
	{
		killTextLabel.text = text;
		lifeTime = time;
		handler = h;
		ticking = true;
	}
	
	void Update()
	{
		// Nothing counts down until Setup starts the timer.
		if (ticking)
		{
			lifeTime-=Time.deltaTime;
			if (lifeTime <= 0f)
			{
				handler.RemoveText(this);
			}
		}
	}
	
	public void SetSize(float w, float h)
	{
		
	}
}
