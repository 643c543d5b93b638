/*
 * Runs a step-by-step tutorial from Update. After skipping one frame, it wires up the HUD,
 * navigation arrow, pointing arrows, sign billboards and button callbacks. Then, each frame, it
 * decides whether the current step is done and, if so, advances tutorialState and enables the next
 * step's HUD features and objects. A step ends either by its own check in the switch or when every
 * TutorialObject in currentObjects is engaged. The camera methods play two spline fly-throughs in
 * a chain while the player is frozen, and the final callback hands the practice targets to the
 * step logic.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialScript : Bs {
	
	/// <summary>
	/// Step index, kept in lockstep with _Hud.tutorialPhase. Both are incremented together when a
	/// step is completed.
	/// </summary>
	public int tutorialState = 0;
	
	public TutorialObject[] lookObjects;
	public TutorialObject[] driveObjects;
	public TutorialObject[] targetObjects1;
	public TutorialObject[] targetObjects2;
	public TutorialObject[] battleTrigger;
	public TutorialObject[] practiceObjects;
	public BoxCollider targetObject1Blocker;
	public BoxCollider targetObject2Blocker;
	public BoxCollider practiceObjectViewBlocker;
	public GameObject Face_Gate;
	public BoxCollider Face_Gate_BoxCollider;
	
	/// <summary>
	/// Stays true until both tutorialHud and navArrowHandler are found, so the setup block is
	/// retried every frame until then.
	/// </summary>
	bool initialize = true;
	/// <summary>
	/// Set once every Shared object other than the local player has been added to _Game.players.
	/// Step logic starts on the frame after that.
	/// </summary>
	bool started = false;
	
	int origWidth, origHeight;
	
	void Start () {
	}
	
	public GameObject[] signs;
	/// <summary>
	/// Skips one whole Update. It starts true to delay setup by one frame, and is set again on
	/// entering steps 3 and 4.
	/// </summary>
	private bool ignoreNextUpdate = true;
	
	public NavigationArrowHandler navArrowHandler;
	public Player player;
	public Camera playerCamera;
	public Transform waypointTarget;
	
	public TutorialHud tutorialHud;
	
	/// <summary>
	/// left makes the left sweep hint show only once. movepad is true while the move-pad thumb hint
	/// is up in step 2. The two click flags are set by the button callbacks.
	/// </summary>
	bool left, movepad, zoomButtonClicked, fireButtonClicked;
	public UIButton fireButton, zoomButton;
	public UIButtonMessage refFireSendMessage, refZoomSendMessage;
	public PointingArrow[] pArrows;
	
	public List<Transform> bridgeCameraNodes = new List<Transform>();
	public List<Transform> battleCameraNodes = new List<Transform>();	
	
	/// <summary>
	/// Group of objects that must all be engaged to finish the current step. When null, only the
	/// step's own check in the switch can advance it.
	/// </summary>
	TutorialObject[] currentObjects;
	
	/// <summary>
	/// Recomputed every frame; when true at the end of the frame, the tutorial moves to the next
	/// step.
	/// </summary>
	bool switchState = false;
	
	public GameObject movingCamera;
	Camera cam;
	
	/// <summary>
	/// Captured in PlayBridgeCameraMovements; CloseBattleCameraMovements zeroes the velocities
	/// instead of reapplying these.
	/// </summary>
	Vector3 savedPauseVelocity;
	Vector3 savedPauseAngularVelocity;
	
	// Update is called once per frame
	void Update () {
		
		if(ignoreNextUpdate)
		{
			ignoreNextUpdate = false;
			return;
		}
		
		if(initialize)
		{	
			if(tutorialHud == null)
			{
				tutorialHud = (TutorialHud)FindObjectOfType(typeof(TutorialHud));
			}
			
			if(navArrowHandler == null)
			{
				navArrowHandler = GetComponent<NavigationArrowHandler>();
				if(navArrowHandler == null)
				{
					// Adds the handler by type name when none is on this object.
					navArrowHandler = gameObject.AddComponent("NavigationArrowHandler") as NavigationArrowHandler;
				}
			}	
	
			// If either reference is still missing, initialize stays true and this whole setup is
			// tried again next frame.
			if(tutorialHud != null && navArrowHandler != null)
			{
				navArrowHandler.SetReferenceToTutorialHud(tutorialHud);
				navArrowHandler.SetTarget(waypointTarget);
					
				// Overwrites any player and camera set in the inspector.
				player = FindObjectOfType(typeof(Player)) as Player;
				playerCamera = player.thirdCamera;
				navArrowHandler.SetPlayerCamera(playerCamera.transform);
					
				// The arrow's first target is replaced with the first drive object, though the
				// handler stays disabled until step 1.
				waypointTarget = driveObjects[0].transform;
				navArrowHandler.SetTarget(waypointTarget);
				
				initialize = false;
				// Step 0 state: looking allowed, movement off, health bar hidden, arrow off, and
				// the hold-device hint shown.
				_Hud.lookingEnabled = true;
				_Hud.movementEnabled = false;
				
				_Hud.playerHealthBar.enabled = false;
				_Hud.playerHealthBarObject.SetActive(false);
				
				navArrowHandler.enabled = false;
				
				tutorialHud.ActivateTutorialHud (true);
				tutorialHud.ActivateHowToHoldDevice (true);	
				
				currentObjects = null;
				
				// Every pointing arrow is aimed relative to the player camera. Arrows 2 and 3 stay
				// hidden until steps 3 and 4, so at least four are needed.
				for(int i = 0; i < pArrows.Length; i++)
				{
					pArrows[i].Init(playerCamera.transform);
				}
				pArrows[2].gameObject.SetActive(false);
				pArrows[3].gameObject.SetActive(false);			
				
				// A UIButtonMessage on each button calls FireButtonClicked or ZoomButtonClicked on
				// this object when pressed. Each callback destroys its own component, so it fires
				// only once.
				fireButton = _Hud.fireButton.parent.GetComponent<UIButton>();
				refFireSendMessage = fireButton.gameObject.AddComponent("UIButtonMessage") as UIButtonMessage;
				refFireSendMessage.target = gameObject;
				refFireSendMessage.functionName = "FireButtonClicked";
				refFireSendMessage.trigger = UIButtonMessage.Trigger.OnPress;
				
				zoomButton = _Hud.zoomButton.parent.GetComponent<UIButton>();
				refZoomSendMessage = zoomButton.gameObject.AddComponent("UIButtonMessage") as UIButtonMessage;
				refZoomSendMessage.target = gameObject;
				refZoomSendMessage.functionName = "ZoomButtonClicked";	
				refZoomSendMessage.trigger = UIButtonMessage.Trigger.OnPress;
				
				// Each sign is briefly activated so its Billboard can be pointed at the player
				// camera, then hidden again.
				for(int i = 0; i < signs.Length; i++)
				{
					signs[i].SetActive(true);
					Billboard bb = signs[i].GetComponent<Billboard>();
					bb.cam = playerCamera;
					bb.camTransform = playerCamera.transform;
					signs[i].SetActive(false);
				}
				
			
				_Hud.movementRestricted = false;
					
				// Separate camera, kept inactive until PlayBridgeCameraMovements uses it for the
				// fly-throughs.
				movingCamera = new GameObject("movingCamera");
				movingCamera.AddComponent("Camera");
				cam = movingCamera.GetComponent<Camera>();
				movingCamera.SetActive(false);
		
			}
		}
		
		if(_Game != null)
		{
			if(!started)
			{
				Shared[] shareds = (Shared[]) FindObjectsOfType(typeof(Shared));
				for(int i = 0; i < shareds.Length; i++)
				{
					if(shareds[i] != _Player)
					{
						_Game.players.Add(shareds[i]);
					}
				}
				
				_Hud.SetSpectateButtons(true);
				_Hud.gameEndTimer.enabled = false;
				
				started = true;	
			}
			else
			{
				// From step 3 on, the fire button is switched back on whenever it is found
				// inactive.
				if(tutorialState >= 3)
				{
					if(!_Hud.fireButton.transform.parent.gameObject.activeSelf) 
					{	
						_Hud.fireButton.transform.parent.gameObject.SetActive(true);
					}
				}
				
				// Default: true only when currentObjects has entries. The loop below clears it if
				// any entry is not yet engaged. For example, with three drive objects and two
				// engaged, the result is false; an empty or null group never advances by objects.
				if(currentObjects != null)
				{
					if(currentObjects.Length == 0) 
					{
						switchState = false;
					}
					else
					{
						switchState = true;
					}
				}
				else
				{
					switchState = false;
				}
				
				
				switch(tutorialState)
				{
				case 0:
					// Step 0 ends on the first touch that begins.
					if(Input.touchCount != 0)
					{
						if(Input.GetTouch(0).phase == TouchPhase.Began)
						{
							switchState = true;
						}
					}
					break;
				
				
				case 1:
					if(navArrowHandler.lookingFinished)
					{
						switchState = true;
					}
					break;
				case 2:
					// Step 2 only hides the move-pad hint on the first touch; the step itself ends
					// when every drive object is engaged.
					if(Input.touchCount > 0 && movepad)
					{
						if(Input.GetTouch(0).phase == TouchPhase.Began)
						{
							tutorialHud.ActivateMovePadThumb(false);
							movepad = false;
						}
						
					}
					break;
				case 3:
					// Restores the alpha zeroed on entering step 3. Since the next frame is
					// skipped, the button stays invisible for one frame.
					if(_Hud.fireButtonWidget.alpha != 1) _Hud.fireButtonWidget.alpha = 1f;
					break;
				case 4:
					if(_Hud.zoomButtonWidget.alpha != 1) _Hud.zoomButtonWidget.alpha = 1f;
					break;	
					
				case 5:
					break;
				case 6:
					break;
				case 7:
					break;
				}
				
					
				if(currentObjects != null)
				{
					// Finds the first unengaged object, points the arrow at it and stops, which
					// keeps switchState false.
					for(int i = 0; i < currentObjects.Length; i++)
					{
						if(!currentObjects[i].engaged)
						{
							if(tutorialState == 1)
							{
								// In step 1, if the second object is engaged before the first, the
								// sweep hint switches to the left once. This needs at least two
								// objects.
								if(!left && currentObjects[1].engaged  && i == 0)
								{
									left = true;
									tutorialHud.ShowSweepThumbLeft ();
								}
							}
							
							switchState = false;
							navArrowHandler.SetTarget(currentObjects[i].transform);	
							break;
						}
					}
				}
				
				// Movement restriction is lifted once the first drive object has been reached.
				if(driveObjects[0].engaged)
				{
				 	_Hud.movementRestricted = false;
				}
			
				
				
				if(switchState)
				{
					tutorialState ++;
					_Hud.tutorialPhase ++;
					
					// Analytics are sent only on WP8 and Android, and only while the
					// TutorialCompleted pref is 0. Time is minutes since level load with two
					// decimals; for example, 150 seconds logs "2.50".
					int tutorialCompleted = PlayerPrefs.GetInt("TutorialCompleted", 0);
					if(Application.platform == RuntimePlatform.WP8Player || Application.platform == RuntimePlatform.Android)
					{
						if(tutorialCompleted == 0)
						{
							if(tutorialState == 7)
							{
								AnalyticsManager.LogEvent("Tutorial Completed", "Time", (Time.timeSinceLevelLoad/60).ToString("F2"));
							}
							else if(tutorialState < 7)
							{
								// For steps 1 to 6, logs the label of the step just entered.
								Dictionary<string, string> eventProperties = new Dictionary<string, string>();
								string state = string.Empty;
								switch(tutorialState)
								{
								case 1:
									state = "Looking";
									break;
								case 2:
									state = "Moving";
									break;
								case 3:
									state = "Shooting";
									break;
								case 4:
									state = "First-person shooting";
									break;
								case 5:
									state = "Driving to the bridge";
									break;
								case 6:
									state = "Fighting AI tanks";
									break;
								}
								eventProperties.Add("State", state);
								eventProperties.Add("Time", (Time.timeSinceLevelLoad/60).ToString("F2"));
								AnalyticsManager.LogEvent("Tutorial State", eventProperties);
							}
						}
					}
					
					switch(tutorialState)
					{
					// Step 1 turns on the arrow in looking mode, with lookObjects[0] as the right
					// target and lookObjects[1] as the left one.
					case 1:	
						_Hud.lookingEnabled = true;
						
						tutorialHud.TweenOutHowToHoldDevice();
						
						navArrowHandler.enabled = true;
						
						navArrowHandler.targetRight = lookObjects[0].transform;
						navArrowHandler.targetLeft  = lookObjects[1].transform;
							
						navArrowHandler.SetTutorialLookingHandling();
						
						break;
					case 2:
						tutorialHud.ShowSuccessMark();
						
						_Hud.movementEnabled = true;
						_Hud.dynamicMovePad.transform.parent.gameObject.SetActive(true);
						
						// Step 2 ends once every drive object is engaged.
						currentObjects = driveObjects;
						
						tutorialHud.ActivateSweepThumbs(false);
						tutorialHud.ActivateMovePadThumb(true);
						movepad = true;
						
						navArrowHandler.normalMode = true;
						
						break;
					case 3:
						// Swaps the pointing arrows, enables shooting and crosshairs, and unblocks
						// and starts the first target bot. The fire widget is zeroed here and
						// brought back to full alpha by the step-3 branch above after the skipped
						// frame.
						pArrows[0].gameObject.SetActive (false);
						pArrows[1].gameObject.SetActive (false);
						pArrows[2].gameObject.SetActive (true);
						
						tutorialHud.ShowSuccessMark();
						
						tutorialHud.ActivateMovePadThumb(false);
						tutorialHud.PointingOutFireButton(true);
						
						_Hud.shootEnabled = true;
						_Hud.crossHair.transform.parent.gameObject.SetActive(true);
						_Hud.crossHairCenter.transform.parent.gameObject.SetActive(true);
						_Hud.crossHairCircle.transform.parent.gameObject.SetActive(true);
						
						_Hud.fireButton.transform.parent.gameObject.SetActive(true);
						
						targetObject1Blocker.enabled = false;
						targetObjects1[0].GetComponent<TutorialBot>().active = true;
						targetObjects1[0].GetComponent<Animation>().Play();
						
						currentObjects = targetObjects1;
						_Hud.fireButtonWidget.alpha = 0;
						
						ignoreNextUpdate = true;
						break;
					case 4:
						// Shooting stays off until ZoomButtonClicked turns it back on.
						_Hud.shootEnabled = false;
						
						pArrows[3].gameObject.SetActive(true);
						
						tutorialHud.ShowSuccessMark();
						tutorialHud.PointingOutFireButton(false);
						tutorialHud.PointingOutZoomButton(true);
						
						_Hud.zoomButton.transform.parent.gameObject.SetActive(true);
						
						targetObject2Blocker.enabled = false;
						targetObjects2[0].GetComponent<TutorialBot>().active = true;
						targetObjects2[0].GetComponent<Animation>().Play();
						
						currentObjects = targetObjects2;
						_Hud.zoomButtonWidget.alpha = 0;
						
						ignoreNextUpdate = true;
						break;
					case 5:
						tutorialHud.ShowSuccessMark();
						tutorialHud.PointingOutZoomButton(false);
						
						// Practice bots are disabled and the gate opens. Its collider is disabled
						// and made a trigger, and the battle trigger becomes the group to engage.
						practiceObjectViewBlocker.enabled = false;
						
						foreach(TutorialObject tObject in practiceObjects)
						{
							tObject.GetComponent<TutorialBot>().enabled = false;
						}
						
						Face_Gate.GetComponent<Animation>().enabled = true;	
								
						Face_Gate.GetComponent<Animation>().Play();
					
						Face_Gate_BoxCollider.enabled = false;
						Face_Gate_BoxCollider.isTrigger = true;
						
						currentObjects = battleTrigger;
						
						currentObjects[0].gameObject.SetActive(true);
						
						break;
					case 6:
						_Hud.fireButton.transform.parent.gameObject.SetActive(true);
						
						pArrows[3].gameObject.SetActive(false);
						
						// With currentObjects null, this step cannot end by objects until
						// CloseBattleCameraMovements assigns practiceObjects.
						currentObjects = null;
						
						break;
					case 7:
						tutorialHud.OpenVictoryBox();
						
						// The saved flag stops the analytics above on later runs.
						PlayerPrefs.SetInt("TutorialCompleted", 1);
						PlayerPrefs.Save();
						break;
					}
				}
			}
		}
		
	}
	
	/// <summary>
	/// Runs once on the first zoom press, because its message component is destroyed. It also turns
	/// shooting back on after step 4 disabled it.
	/// </summary>
	public void ZoomButtonClicked()
	{
		zoomButtonClicked = true;
		Destroy(refZoomSendMessage);
		tutorialHud.PointingOutZoomButton(false);
		_Hud.shootEnabled = true;
	}
	
	/// <summary>
	/// Runs once on the first fire press, because its message component is destroyed.
	/// </summary>
	public void FireButtonClicked()
	{
		fireButtonClicked = true;
		Destroy(refFireSendMessage);
		tutorialHud.PointingOutFireButton(false);
	}
	
	/// <summary>
	/// Freezes the player: hides the HUD, stops input, makes the body kinematic without gravity and
	/// disables the player script. It then copies the player camera's pose and settings onto
	/// movingCamera and starts a spline over bridgeCameraNodes. When done, SplineHandler calls
	/// CloseBridgeCameraMovements by name. movingCamera is made during setup and destroyed in
	/// CloseBattleCameraMovements.
	/// </summary>
	public void PlayBridgeCameraMovements()
	{
		_Hud.movementEnabled = false;
		_Hud.lookingEnabled = false;
		_Hud.gameObject.SetActive(false);
		
		savedPauseVelocity = player.rigidbody.velocity;
		savedPauseAngularVelocity = player.rigidbody.angularVelocity;
		
		// Velocities can be set only before the body is made kinematic below.
		if(!player.rigidbody.isKinematic)
		{
			player.rigidbody.velocity = Vector3.zero;
			player.rigidbody.angularVelocity = Vector3.zero;
		}
		
		player.rigidbody.useGravity = false;
		player.rigidbody.isKinematic = true;
		
		player.SelectCam(1);
		playerCamera.enabled = false;
		
		player.enabled = false;
		
		movingCamera.SetActive(true);
		movingCamera.transform.position = playerCamera.transform.position;
		movingCamera.transform.localScale = playerCamera.transform.localScale;
		movingCamera.transform.rotation = playerCamera.transform.rotation;
		cam.fieldOfView = playerCamera.fieldOfView;
		cam.depth = playerCamera.depth;
		cam.renderingPath = playerCamera.renderingPath;
		cam.hdr = playerCamera.hdr;
		cam.useOcclusionCulling = playerCamera.useOcclusionCulling;
		cam.clearFlags = playerCamera.clearFlags;
		cam.depth = playerCamera.depth;
		
		SplineHandler splineHandler = movingCamera.AddComponent("SplineHandler") as SplineHandler;
		splineHandler.Reset();
		splineHandler.nodes = bridgeCameraNodes;
		
		splineHandler.playerCamera = cam;
		splineHandler.eventReceiver = this.gameObject;
		splineHandler.callFunction = "CloseBridgeCameraMovements";
		
		splineHandler.Init();
	}
		
	/// <summary>
	/// Chains the bridge fly-through straight into the battle one.
	/// </summary>
	public void CloseBridgeCameraMovements()
	{
		PlayBattleCameraMovements();
	}
	
	/// <summary>
	/// Reuses the SplineHandler added in PlayBridgeCameraMovements, so its camera assignment
	/// carries over; only the nodes and callback change.
	/// </summary>
	public void PlayBattleCameraMovements()
	{
		SplineHandler splineHandler = movingCamera.GetComponent<SplineHandler>();
		
		splineHandler.Reset();
		splineHandler.nodes = battleCameraNodes;
		
		splineHandler.eventReceiver = this.gameObject;
		splineHandler.callFunction = "CloseBattleCameraMovements";
		
		splineHandler.Init();
	}
	
	/// <summary>
	/// Undoes PlayBridgeCameraMovements. The player restarts from rest, and movingCamera and its
	/// spline are destroyed. The practice bots become active and are set as currentObjects, so step
	/// 6 ends once all of them are engaged.
	/// </summary>
	public void CloseBattleCameraMovements()
	{
		
		_Hud.movementEnabled = true;
		_Hud.lookingEnabled = true;
		_Hud.gameObject.SetActive(true);
		
		player.enabled = true;
		
		player.rigidbody.useGravity = true;
		player.rigidbody.isKinematic = false;
		player.rigidbody.velocity = Vector3.zero;
		player.rigidbody.angularVelocity = Vector3.zero;
		
		Destroy(movingCamera.GetComponent<SplineHandler>());
		Destroy(movingCamera.gameObject);
		player.camera.enabled = true;
		
		
		foreach(TutorialObject tObject in practiceObjects)
		{
			tObject.GetComponent<TutorialBot>().enabled = true;
		}
		
		currentObjects = practiceObjects;
		
		navArrowHandler.enabled = false;
	}
}
