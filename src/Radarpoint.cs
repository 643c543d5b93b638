/*
 * Tracks the state of one radar marker for outside code: whether its sprite needs setting again,
 * its last known position, and a death countdown that fades the sprite out. Callers poll
 * GetTextureSet and then call SetTexture. While the marker is alive, Update clears that flag every
 * two seconds. SetDeath clears the flag once more and starts the fade.
 */
using UnityEngine;

public class Radarpoint : MonoBehaviour {
	private Vector3 lastPos;
	private UISprite texture = null;
	private bool isDead = false;
	private bool textureSet = false;
	private bool lastPosSet = false;
	private bool timerSet = false;
	private float deathTimer;
	private float updateTextureTimer = 2.0f;
	
	// Use this for initialization
	void Start () {
		textureSet = false;
		texture = gameObject.GetComponent<UISprite>();
		isDead = false;
		lastPosSet = false;
		timerSet = false;
		deathTimer = 3.5f;
		updateTextureTimer = 2f;
	}
	
	// Update is called once per frame
	void Update () {
		if(isDead)
		{
			deathTimer -= Time.deltaTime;
			// Alpha is deathTimer / 2, so the sprite fades over the last two seconds: at 1.0 it is
			// half transparent, and at 0 it is invisible.
			if(deathTimer <= 2)
			{
				texture.color = new Color(1, 1, 1, deathTimer / 2);
			}
		}
		if(deathTimer < 0)
		{
			deathTimer = 0;
		}
		if(updateTextureTimer <= 0f && !isDead)
		{
			textureSet = false;
			updateTextureTimer = 2f;
		}
		updateTextureTimer -= Time.deltaTime;
	}
	public void SetDeath()
	{
		textureSet = false;
		isDead = true;
	}
	public bool GetDeath()
	{
		return isDead;
	}
	public float GetDeathTimer()
	{
		return deathTimer;
	}
	public bool GetTextureSet()
	{
		return textureSet;
	}
	public void SetLastPosition(Vector3 lastPos)
	{
		this.lastPos = lastPos;
		lastPosSet = true;
	}
	public Vector3 GetLastPosition()
	{
		return lastPos;
	}
	public bool GetLastPosSet()
	{
		return lastPosSet;
	}
	public void SetTexture(string textureName)
	{
		if(texture != null)
			texture.spriteName = textureName;
		textureSet = true;
	}
	public void SetDepth(int depth)
	{
		if(texture != null)
			texture.depth = depth;
	}
	public void SetDeathTimer(float deathTimer)
	{
		// The stored value is 0.1 higher than the one passed, so a timer of 2 starts fading right
		// away.
		this.deathTimer = deathTimer + 0.1f;
		timerSet = true;
	}
	public bool GetTimerSet()
	{
		return timerSet;
	}
}
