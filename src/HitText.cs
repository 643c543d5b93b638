using System;
using UnityEngine;

public class HitText : Bs
{
	public bool showHitText = false;
	public bool hitFade = false;
	private float randomX;
	public UILabel hitText;
	public Vector3 textScale;
	
	void Start () {
		showHitText = true;
		hitFade = false;
		// Fixed per instance, so each number drifts sideways in its own direction, up to 5 units
		// per second.
		randomX = UnityEngine.Random.Range(-2.5f, 2.5f);
		hitText.depth = 10;
	}
	
	// Update is called once per frame
	void Update () {
		
		// The parent is turned away from the camera so the label faces the viewer. The global
		// camera object is used when there is no active player camera.
		if (_Game.player != null && _Game.player.gameObject.activeSelf && _Game.player.camera != null)
			transform.parent.LookAt(this.transform.parent.position + (this.transform.parent.position - _Game.player.camera.transform.position));
		else
			transform.parent.LookAt(this.transform.parent.position + (this.transform.parent.position - _Game.cameraObject.transform.position));
		if(showHitText)
		{
			Vector3 tempPos = transform.parent.localPosition;
			Vector3 tempScale = transform.parent.localScale;
			
			
			//Affects the scale of the text object. Starts the text bigger and then shrinks down to a desired size
			if(!hitFade && transform.parent.localScale.x < textScale.x + 1)
			{
				// Grows 3 per second until one unit past textScale, then the fade phase begins.
				tempScale.x = (tempScale.y += Time.deltaTime * 3);
				tempPos.y += Time.deltaTime * 8;
				
				// Random translation in x direction. Makes the text look like it is in the world.
				tempPos.x += Time.deltaTime * randomX * 2;
				
				// If scale is greater then get ready to fade out
				if(tempScale.x >= (textScale.x + 1))
				{
					hitFade = true;
				}
			}
			else if(hitFade)
			{
				// Move up the text every cycle (if hitText has still not gone a bit upwards)
				if(tempPos.y < 6 && hitText.color.a >= 1)
					tempPos.y += Time.deltaTime * 12;
				else
					tempPos.y -= Time.deltaTime * 2;
				
				// Random translation in x direction. Makes the text look like it is in the world.
				tempPos.x += Time.deltaTime * randomX * 2;
				
				// As the text is translating up, the test color (alpha value) is also decreasing and the scale of the test is reducing
				if((tempPos.y >= 6) || (hitText.color.a < 1))
				{
					// Shrinking and alpha loss start once the text reaches height 6. After alpha
					// drops below 1 this branch keeps running while the text sinks.
					tempScale.x = (tempScale.y -= Time.deltaTime * 4);
					Color tempAlphaText = hitText.color;
					tempAlphaText.a -= Time.deltaTime;
					hitText.color = tempAlphaText;
				}
				
				// When the text has faded out, the text object is destroyed.
				if(this.GetComponent<UILabel>().color.a <= 0)
				{
					// Alpha falls 1 per second, so this happens about a second after the fade
					// starts.
					Destroy(transform.parent.gameObject);
				}
			}
		
			// The world position of hitText is constantly being modified based on object position and scale
			transform.parent.localPosition = tempPos;
			transform.parent.localScale = tempScale;
		}
	}
}
