/*
 * Fades a message label and its background in, holds them, then fades them out. ShowMessage makes
 * both transparent, enables them and starts the fade-in phase. Update then steps through fadeIN,
 * stayStill and fadeOUT in that order, with only one phase active at a time, and disables both
 * widgets at the end. Disable stops whichever phase is running and makes both transparent, but
 * leaves the widgets enabled.
 */
using UnityEngine;

public class MessageFade : MonoBehaviour {
	
	private bool showMessage;
	private bool fadeIN;
	private bool fadeOUT;
	private bool stayStill;
	
	public UILabel messageLabel;
	public UISprite messageBG;
	
	public Color warningColor;
	public Color infoColor;
	public void SetColor(Color _color) {
		messageBG.color = _color;
	}
	
	public float stayStillTime = 3f;
	public float fadeInTime = 2f;
	public float fadeOutTime = 2f;
	public float maxAlpha = 255f;
	public float timer;
	public float timer2;
	private float alpha;
	
	void OnEnable () {
		messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, 0f);
		messageBG.color = warningColor;
		
		messageLabel.enabled = false;
		messageBG.enabled = false;
	}
	
	public void ShowMessage()
	{
		messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, 0f);
		messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, 0f);
		
		messageLabel.enabled = true;
		messageBG.enabled = true;
		
		showMessage = true;
		fadeIN = true;
		alpha = 0f;
		timer = 0f;
	}
	
	/// <summary>
	/// Clears every phase flag, so Update stops changing alpha until ShowMessage is called again.
	/// </summary>
	public void Disable() {
		messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b, 0f);
		messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b, 0f);
		
		fadeIN = false;
		stayStill = false;
		fadeOUT = false;
		
		alpha = 0f;
		timer = 0f;
	}
	
	// Update is called once per frame
	void Update () {
			
		//fade
		if (fadeIN == true){
			timer += Time.deltaTime;		
			// Alpha rises linearly with elapsed time: with fadeInTime 2, alpha is 0.25 after 0.5 s
			// and the phase ends once timer reaches 2.
			alpha = timer/fadeInTime;
			messageLabel.alpha = alpha;
			messageBG.alpha = alpha;
			
			if (alpha >= 1f){
				timer = 0f;
				timer2 = 1f;
				alpha = maxAlpha;
				// The three-argument Color constructor sets alpha to 1, so both widgets finish the
				// fade-in fully opaque.
				messageLabel.color = new Color(messageLabel.color.r, messageLabel.color.g, messageLabel.color.b);
				messageBG.color = new Color(messageBG.color.r, messageBG.color.g, messageBG.color.b);
				fadeIN = false;
				stayStill = true;
			}
		}
		
		else if (stayStill == true){
			timer += Time.deltaTime;
			// timer2 is the fraction of the hold still remaining: with stayStillTime 3 and timer
			// 1.5 it is 0.5, and the hold ends when timer reaches 3.
			timer2 = (stayStillTime - timer)/stayStillTime;
			if ((timer2) <= 0f){
				timer = 0f;
				timer2 = 1f;
				stayStill = false;
				fadeOUT = true;
			}
		}
	
		else if (fadeOUT == true){
			timer += Time.deltaTime;		
			// This mirrors the fade-in: with fadeOutTime 2, alpha is 0.5 after 1 s and the widgets
			// are disabled once it reaches 0.
			alpha = (fadeOutTime - timer)/fadeOutTime;
			messageLabel.alpha = alpha;
			messageBG.alpha = alpha;
			if (alpha <= 0f){
				timer = 0f;
				fadeOUT = false;
				showMessage = false;
				messageLabel.enabled = false;
				messageBG.enabled = false;
			}
		}
	}
}
