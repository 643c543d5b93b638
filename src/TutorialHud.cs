/*
 * Holds the tutorial's NGUI overlay objects and provides switches that the tutorial handlers call
 * to show or hide them. Paired left and right elements are toggled so that one side shows at a
 * time. Tween-driven widgets hide themselves through NGUI finish callbacks named by string.
 * OpenVictoryBox ends play by hiding the game HUD, blocking input and showing the victory box, and
 * OnContinuePressed loads the main menu.
 */
using UnityEngine;

public class TutorialHud : Bs {
		
	public GameObject tutorialPanel;

	public GameObject darkLayoutLeft;
	public GameObject darkLayoutRight;
	public UISprite darkSprite;

	public GameObject navigationArrowLeft;
	public GameObject navigationArrowRight;


	public GameObject sweepThumbLeft;
	public GameObject sweepThumbRight;

	public GameObject howToHoldDevice;
	public TweenPosition howToHoldDeviceTween;

	public GameObject successMark;
	public TweenScale successScale;
	public TweenAlpha successAlpha;

	public GameObject movePadThumb;
	public TweenPosition movePadTween;
	public TweenSetFromTo movePadSet;

	public GameObject fireButton_pointingFinger;
	public GameObject zoomButton_pointingFinger;

	public GameObject victoryBox;
	public GameObject continueButton;

	public BoxCollider dynamicPadBox;
	public BoxCollider doubleTapToFireBox;
	public BoxCollider editControlsBox;

	public GameObject dynamicNotAvailable;
	public GameObject doubletapNotAvailable;
	public GameObject editControlsNotAvailable;

	
	public UISprite kv1;
	public UISprite m15;
	public UISprite mkvi;

	public UILabel victoryLabel;
	public UILabel continueLabel;

	/// <summary>
	/// Besides showing the panel, this disables the dynamic pad, double-tap and edit-controls
	/// colliders and shows their not-available overlays, then fills in localized texts and tank
	/// sprites.
	/// </summary>
	public void ActivateTutorialHud(bool state) {
		tutorialPanel.SetActive(state);
		dynamicPadBox.enabled = false;
		doubleTapToFireBox.enabled = false;
		editControlsBox.enabled = false;
		dynamicNotAvailable.SetActive(true);
		doubletapNotAvailable.SetActive(true);
		editControlsNotAvailable.SetActive(true);
		continueLabel.text = Localization.Get("Continue");
		kv1.spriteName = "kv-1_small2";
		m15.spriteName = "M15_42_small2";
		mkvi.spriteName = "mkvi_small2";
		victoryLabel.text = Localization.Get("TutorialVictoryTextAndroid");
	}
	
	/// <summary>
	/// Unlike the Show methods, this handles unassigned or destroyed arrows;
	/// NavigationArrowHandler.OnDisable calls it.
	/// </summary>
	public void CloseNavigation() {
		if (navigationArrowLeft != null) {
			navigationArrowLeft.SetActive(false);
		}

		if (navigationArrowRight != null) {
			navigationArrowRight.SetActive(false);
		}
	}

	public void ShowNavigationArrowLeft()
	{
		navigationArrowRight.SetActive(false);
		navigationArrowLeft.SetActive(true);
	}
	
	public void ShowNavigationArrowRight()
	{
		navigationArrowLeft.SetActive(false);
		navigationArrowRight.SetActive(true);
	}

	public void ActivateDarkLayout(bool state)
	{
		darkLayoutLeft.SetActive(state);
		darkLayoutRight.SetActive(state);
	}

	public void ShowLeftDarkLayout()
	{
		darkLayoutRight.SetActive(false);
		darkLayoutLeft.SetActive(true);
	}
	
	public void ShowRightDarkLayout()
	{
		darkLayoutLeft.SetActive(false);
		darkLayoutRight.SetActive(true);
	}

	public void ActivateSweepThumbs(bool state)
	{
		sweepThumbLeft.SetActive(state);
		sweepThumbRight.SetActive(state);		
	}

	public void ShowSweepThumbLeft() {
		sweepThumbLeft.SetActive(true);
		sweepThumbRight.SetActive(false);
	}
	
	public void ShowSweepThumbRight() {
		sweepThumbLeft.SetActive(false);
		sweepThumbRight.SetActive(true);
	}
	
	public void ActivateHowToHoldDevice (bool state)
	{
		howToHoldDevice.SetActive(state);
	}

	public void CloseHowToHoldDevice()
	{
		howToHoldDevice.SetActive(false);
	}

	public void TweenOutHowToHoldDevice()
	{
		// The tween calls CloseHowToHoldDevice on this object by name when it finishes, so
		// renaming that method stops the hide.
		howToHoldDeviceTween.eventReceiver = this.gameObject;
		howToHoldDeviceTween.callWhenFinished = "CloseHowToHoldDevice";
		howToHoldDeviceTween.Play(true);
	}

	public void ShowSuccessMark()
	{
		successMark.SetActive(true);
		SoundManager.Instance.Play2DSound("SuccesSound01", 0.3f, 1f, false, false);
		// Scale and alpha are forced back to full and both tweens are rewound, so a call during
		// the fade restarts the animation. DisableSuccessMark hides the mark when the alpha tween
		// ends.
		successMark.transform.localScale = new Vector3(1f,1f,1f);
		successMark.GetComponentInChildren<UIWidget>().alpha = 1f;
		successScale.ResetToBeginning();
		successAlpha.ResetToBeginning();
		successScale.Play(true);
		successAlpha.Play(true);
		successAlpha.eventReceiver = this.gameObject;
		successAlpha.callWhenFinished = "DisableSuccessMark";
	}

	public void DisableSuccessMark()
	{
		successMark.SetActive(false);	
	}

	public void ActivateMovePadThumb(bool state)
	{
		movePadThumb.SetActive(state);
		movePadTween.enabled = state;
		movePadSet.enabled = state;

		// Resetting to the origin makes the next showing start from rest.
		if (!state) {
			movePadTween.gameObject.transform.localPosition = Vector3.zero;
		}
	}

	public void PointingOutFireButton(bool state)
	{
		fireButton_pointingFinger.SetActive(state);
	}

	public void PointingOutZoomButton(bool state)
	{
		zoomButton_pointingFinger.SetActive(state);
	}

	public void OnContinuePressed()
	{
		Application.LoadLevel("MainMenu");
	}

	public void OpenVictoryBox() {
		// An open menu is sent Pause before the game panel and menu button are hidden.
		if (_Hud.inMenu) {
			_Hud.menuButton.transform.parent.SendMessage("Pause");
		}
		
		_Hud.menuButton.parent.gameObject.SetActive(false);
		
		_Hud.gamePanel.gameObject.SetActive(false);
		
		_Hud.allowPressEscape = false;
		_Hud.DisableMove();
		_Hud.inMenu = true;
		// Outside mobile, the cursor lock is released so the pointer can reach the victory box.
		if (!Mobile)
			Screen.lockCursor = false;
		this.victoryBox.SetActive(true);
	}

	public void CloseAllSubPanels() {
		ActivateDarkLayout(false);
		CloseNavigation();
		ActivateSweepThumbs(false);
		ActivateHowToHoldDevice(false);
	}
}
