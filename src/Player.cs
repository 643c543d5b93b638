using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class Player : Shared
{
	public GameObject[] models;																			//All models storage for instantiate process of specific tank
	public float rotationSpeed = 30;																	
	private float rotVel = 0;																			//Rotation velocity of the tank
	public float friq = 0.1f;
	public float rotVelSupress = 0.96f;
	public float rotVelSupress2 = 0.5f;
	private Vector3 camRot = Vector3.zero; 																//Rotation of the camera

	internal Transform camT;																			//Information about camera transform of the current camera/mode
	internal Camera camera;																				//Information about camera of the current camera/mode
	internal Transform[] cameras;																		//All available cameras based on game modes (fps, third person) and movements

	public Transform CamHolder;																			//Transform object that points to cameras
	public int defaultCam = 1;																			//Default state of the camera; First person by default
	internal int curCam = 0;																			//Current camera info based on the local or global cam instance (cameras[currentCameraIndex])

	Shared targetedTank;																				//Information about the targeted tank which is actually the collided tank based on the crosshair position on screen/Critical

	public Camera sniperCamera;																			//Sniper Camera object that contained all camera related parameters
	public Camera fpsCamera;																			//FPS Camera object that contained all camera related parameters
	public Camera thirdCamera;																			//Third Person Camera object that contained all camera related parameters
	public Transform fpsRotPoint;																		//Mouse Rotation parameter for FPS Camera
	public Transform thirdRotPoint;																		//Mouse Rotation parameter for TPS Mode
	public bool isControllable;																			//Boolean that holds the information for current player whether it is, or not
	Vector3 correctPlayerPos = Vector3.zero; 															// We lerp towards this
	Quaternion correctPlayerRot; 																		//Player Rotation
	Vector3 correctTurretPos = Vector3.zero;															//Turret position parameter of the tank
	Quaternion correctTurretRot;																		//Turret rotation parameter of the tank
	Vector3 correctCannonPos = Vector3.zero;															//Cannon position parameter of the tank
	Quaternion correctCannonRot;																		//Cannon rotation parameter of the tank
	Vector3 correctFirePointPos = Vector3.zero;															//FirePoint position parameter of the tank
	Quaternion correctFirePointRot;																		//FirePoint rotation parameter of the tank
	int modelIndex = 0;																					//Index of the tank based on the instantiated model prefab
	Quaternion correctCamRot;																			//Player camera rotation parameter
	Vector3 correctCamPos = Vector3.zero;																//Camera position parameter of the tank

	Vector3 prevCorrectPlayerPos = Vector3.zero; 														// We lerp towards this
	Vector3 latestCorrectPlayerPos = Vector3.zero; 														// Last correct player position
	double prevtime = 0;																				//Lerp parameter: NetworkView SyncDefault behaviour double
	double timestamp = 0;																				//Lerp parameter: NetworkView SyncDefault behaviour latest timestamp
	bool movingBack = false;																			//Based on the velocity of the current player, calculate it is moving back or not

	internal float shake = 0;																			//Shaking amount; Shake effect of the camera;
	internal Vector3 shakeVector = Vector3.zero; 														//Shaking direction vector; Shake effect of the camera;
	Vector2 startDim;																					//Original size of the Critical
	int m_TimestampCount;
	internal struct State
	{
		internal double timestamp;
		internal Vector3 tankPos;
		internal Quaternion tankRot;
		internal Vector3 turretPos;
		internal Quaternion turretRot;
		internal Vector3 cannonPos;
		internal Quaternion cannonRot;
		internal Vector3 camPos;
		internal Quaternion camRot;
	}
	public double interpolationBackTime = 0.35;
	State[] m_BufferedState = new State[20];														// Buffered states values for players(all players), excluding local player.
	int oldCam = 0;																						//Index of the previous camera, saved by sniper camera mode prior to turning back from sniper mode
	bool sniper = false;																				//Boolean that holds the information about the sniper mode active or not
	float cursorY = 0;																					//Relative height of the cursor based on player perspective

	float lerpz = 0;																					//Lerp value; Parameter for fps transition aspect
	public float oldz = 0;																				//Private local Lerp value; Parameter for fps transition aspect

	bool inverse = false;																				//Invert value of the rotation
	bool gameStarted = false;																			//Boolean value of this game session; False: game is not loaded yet, True: game is loaded with all necessary settings (level, respawn, etc)

	public float sensitivityX;																			//Horizontal sensitivity of the mouse, slider holded
	public float sensitivityY;																			//Vertical sensitivity of the mouse, slider holded

	public float turretRotationSpeed;																	//Rotation speed of the turret
	public float cursorScale = 0;																		//Critical scale parameter
	public float tankRotationSpeed;																	
	public RotationState rotationState;																	//Enum value for the type of rotation; Pad(Move tank based on the mouse raycast), shortcut(Move tank based on the mouse input)

	Quaternion turretTempRot, cannonTempRot;															//Temporary rotation values; Will be overwritten and used for later assignments to the variables
	Vector3 fpsCamPosition = Vector3.zero, thirdCamPosition = Vector3.zero;								//Position value for the fps and third person camera
	Vector3 thirdRotPos = Vector3.zero;
	Vector3 fpsRotPos = Vector3.zero;

	AudioListener audioListener;																		//3D Audio listener parameter for the player, passed to the camera object
	UILabel nameTag;																					//Reference value for the nametag object
	UILabel tankInfo;																					//Reference value for the tank information
	float nameTagTimer = 0;																				//Timer for the nametag activity before it fades out 
	bool nameTagFade;																					//Boolean that holds the information about the nametag whether it is will be fade out after sometime
	int lastSpotTankId;																					//Id of the latest targeted tank

	bool canShoot;																						//Boolean that holds the information about shooting, Player is able to shoot or not. Dependent to the fire rate
	bool shootSpot = false;																				//When the player is fired, nametag is automatically shown on screen
	bool cameraInitialized = false;																		//Boolean value for the cameras while initializing, this value is a flag for avoiding camRot positioning each time players wants to switch over to another camera
	bool skinChecked = false;																			//Boolean value for the skin checking

	UISlider				enemyHealthbar;
	UISprite				enemyHealthBarFilled;
	public List<UISprite>	enemyHealthBarSprites = new List<UISprite>();

	private Vector3 originalTurretPosition = Vector3.zero;
	private Quaternion originalTurretRotation = Quaternion.identity;

	public void SetRotState()
	{
		int s = 0;
		// With no saved preference, mobile defaults to Pad steering and desktop to Def.
		bool rs = PlayerPrefsX.GetBool ("RotationState", Mobile ? true : false);
		if(rs)
			s = 1;
		
		if(s == 0)
			rotationState = RotationState.Def;
		else if(s == 1)
			rotationState = RotationState.Pad;
	}
	public bool CanShoot ()
	{
		return canShoot;
	}

	public void SetSniper(bool b)
	{
		if(isControllable)
		{
			sniper = b;
			if(b)
			{
				// The camera in use before sniper mode is remembered so leaving sniper mode
				// returns to it.
				oldCam = curCam;
				_Hud.crossHairCenter.transform.parent.parent.position = new Vector3(0.5f, 0.5f);
			}
			SelectCam(b ? 2 : oldCam);
			_Hud.crossHairCenter.transform.parent.parent.gameObject.SetActive(!b);
			_Hud.crossHair.transform.parent.gameObject.SetActive(!b);
			_Hud.crossHairCircle.transform.parent.gameObject.SetActive(!b);
		}
	}
	/// <summary>
	/// Selects the camera.		
	/// </summary>
	/// <param name="i">The index value of the desired camera which is located on the hierarchy list</param>
	public void SelectCam(int i)
	{
		// Cameras are read from CamHolder's children in hierarchy order on every call; an index
		// past the end wraps, and a CamHolder with no children makes the modulo throw.
		cameras = CamHolder.Cast<Transform>().ToArray();
		curCam = i % cameras.Length;

		//First turn off all of the cameras
		for(int j = cameras.Length - 1; j >= 0; j --)
			cameras[j].gameObject.SetActive(false);

		camT = cameras[curCam];
		//Turn on the desired one
		camT.gameObject.SetActive(true);

		// camRot is taken from a camera only once, so switching cameras keeps the current look
		// direction.
		if(!cameraInitialized)
		{
			camRot = camT.rotation.eulerAngles;
			cameraInitialized = true;
		}
		camera = camT.GetComponentInChildren<Camera>();
		if(!isControllable)
			camera.enabled = false;
	}

	[RPC]
	void SpawnPlayer (string prefabName)
	{

		sensitivityX = PlayerPrefs.GetFloat("SensitivityX", 0.5f);
		sensitivityY = PlayerPrefs.GetFloat("SensitivityY", 0.5f);
		
		// Saved sensitivities at or below 0.25 are raised to 0.25.
		if(sensitivityX <= 0.25f)
		{
			sensitivityX = 0.25f;
		}
		
		if(sensitivityY <= 0.25f)
		{
			sensitivityY = 0.25f;
		}

		// A model left from an earlier spawn is destroyed first, through Photon when connected.
		if(model != null && !PhotonNetwork.connected)
			Destroy(model.gameObject);
		else if(model != null && PhotonNetwork.connected)
			PhotonNetwork.Destroy (model.gameObject);
		if((PhotonNetwork.connected && photonView.isMine) || !PhotonNetwork.connected)
			isControllable = true;
		else
			isControllable = false;
		// If prefabName does not name a loadable resource, Instantiate below gets null and throws.
		UnityEngine.Object	prefab = Resources.Load(prefabName);

		model = (GameObject)Instantiate (prefab, transform.position, transform.rotation);
		model.transform.parent = transform;
		if(PhotonNetwork.connected)
		{
			name = photonView.owner.name;
			SetPlayerName(name);
		}

		if(isControllable)
		{
			if (PhotonNetwork.connected || (!PhotonNetwork.connected && _Game.playerFound))					//If player is found right now; Flag for the tank that is about to change its model and this function is called by RPC
			{
				_Game.player = this;
				_Game.spectatorModeOn = false;
				
				_Game.cameraObject.GetComponent<Camera>().enabled = false;
				
				for (int i = transforms.Length - 1; i >= 0; i --)		//Change all of the children of the model to the proper layer; Player is able to see all other objects except his own tank
					transforms[i].gameObject.layer = LayerMask.NameToLayer("LocalPlayer");
			}
			_Game.playerFound = false;
		}
		renderers = model.GetComponentsInChildren<Renderer> ();
		if(isControllable)
		{
			for(int i = 0; i < renderers.Length; i ++)
			{
				// Track and shadow renderers keep their own material; the skin goes on every other
				// renderer.
				if(!renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") && !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") && !renderers[i].name.Equals("TankShadow"))
				{
					renderers[i].sharedMaterial = Account.Instance.skins[Account.Instance.skinId];
				}
			}
		}
		else if(!isControllable && PhotonNetwork.connected)
		{
			// Remote tanks take the skin of the first lobby entry whose owner name matches.
			for(int i = 0; i < _Game.lobbyPlayers.Count; i ++)
			{
				if(_Game.lobbyPlayers[i].photonView.owner.name == photonView.owner.name)
				{
					for(int j = 0; j < renderers.Length; j ++)
					{
						if(!renderers[j].name.Equals("Lefttrack") && !renderers[j].name.Equals("Righttrack") && !renderers[j].name.Equals("LefttrackLOD") && !renderers[j].name.Equals("RighttrackLOD") && !renderers[j].name.Equals("TankShadow"))
						{
							renderers[j].sharedMaterial = Account.Instance.skins[_Game.lobbyPlayers[i].GetSkinId()];
						}
					}
					break;
				}
			}
		}
		rand = UnityEngine.Random.value;
		for (int i = transforms.Length - 1; i >= 0; i --) 
			transforms[i].gameObject.layer = LayerMask.NameToLayer("Player");

		firePoint 		= Find ("Firepoint");
		turret			= Find ("turret");
		turretLod1		= Find ("turretLOD1");
		// LOD meshes are reparented under the turret and cannon so they follow their rotations.
		turretLod1.parent = turret;
		turretLod2		= Find ("turretLOD2");
		turretLod2.parent = turret;
		cannon 			= Find ("cannon"); 
		cannonLod1		= Find ("cannonLOD1");
		cannonLod1.parent = cannon;
		cannonLod2		= Find ("cannonLOD2");
		cannonLod2.parent = cannon;

		leftTrack 		= Find ("Lefttrack").GetComponent<MoveTrack> ();
		rightTrack 		= Find ("Righttrack").GetComponent<MoveTrack> ();

		leftTrackLod 		= Find ("LefttrackLOD").GetComponent<MoveTrack> ();
		rightTrackLod 		= Find ("RighttrackLOD").GetComponent<MoveTrack> ();
		// The owner takes stats from the account's tank whose name matches selectedTank; with no
		// match the stats keep their previous values.
		if((PhotonNetwork.connected && photonView.isMine))
		{
			List<Tank> ownedTanks = Account.Instance.GetUserTanksInfo();
			
			for(int i = 0; i < ownedTanks.Count; i ++)
			{
				if(Account.Instance.selectedTank == ownedTanks[i].TankName)
				{
					damage 			= ownedTanks[i].FireDamage;
					// Converts the stat to maxVel; MaxSpeed 40 gives 40 / 80 * 16 = 8.
					maxVel 			= ownedTanks[i].MaxSpeed / 80f * 16;
					force 			= ownedTanks[i].Power;
					life 			= initialHealth = ownedTanks[i].Armor;
					rigidbody.mass 	= ownedTanks[i].Weight;
					fireSpeed 		= ownedTanks[i].FireSpeed;
					fireRate 		= ownedTanks[i].FireRate;
					fireRange 		= ownedTanks[i].FireRange;

					// Each track starts at half the health, so the two together equal
					// initialHealth, the full-speed case in FixedUpdate.
					leftTrackArmor 	= life / 2;
					rightTrackArmor 	= life / 2;

					turretRotationSpeed = ownedTanks[i].TurretRotationSpeed;
					tankRotationSpeed = ownedTanks[i].TankRotationSpeed;
					break;
				}
			}
		}
		else
		{
			damage			= model.GetComponent<Tank>().FireDamage;
			maxVel 			= model.GetComponent<Tank>().MaxSpeed / 80f * 16;
			force 			= model.GetComponent<Tank>().Power;
			life 			= initialHealth = model.GetComponent<Tank>().Armor;
			rigidbody.mass = model.GetComponent<Tank>().Weight;
			fireSpeed 		= model.GetComponent<Tank>().FireSpeed;
			fireRate 		= model.GetComponent<Tank>().FireRate;
			fireRange 		= model.GetComponent<Tank>().FireRange;

			leftTrackArmor 	= life / 2;
			rightTrackArmor 	= life / 2;

			turretRotationSpeed = model.GetComponent<Tank>().TurretRotationSpeed;
			tankRotationSpeed = model.GetComponent<Tank>().TankRotationSpeed;
		}
		classType = model.GetComponent<Tank>().ClassType;
		tankName = model.GetComponent<Tank>().TankName;
		// Drops the last 7 characters of the prefab's tank name; a name shorter than 7 characters
		// throws here.
		tankName = tankName.Substring(0, tankName.Length - 7);
		velMinThreshold = 0.05f;
		// Bots made by ConvertToBot use maxVel / 4 for this threshold instead of / 6.
		velMaxThreshold = maxVel / 6;

		// The turret's starting local pose is kept for ResetPlayerTank.
		originalTurretPosition = turret.transform.localPosition;
		originalTurretRotation = turret.transform.localRotation;
	}

	void Awake()
	{cameraInitialized = false;
		alive = true;
		prevCorrectPlayerPos = Vector3.zero;
		latestCorrectPlayerPos = Vector3.zero;
		plane.color = new Color(plane.color.r, plane.color.g, plane.color.b, 0);
		canShoot = true;
		shootSpot = false;
		spotted = spotFade = false;
		spottedTimer = 0;
		plane.depth = 0;
		if((PhotonNetwork.connected && photonView.isMine) || !PhotonNetwork.connected)
			isControllable = true;
		else
			isControllable = false;
		if(isControllable)
		{
			// AllBuffered keeps the RPC on the server, so players who join later also spawn this
			// model.
			if(PhotonNetwork.connected && photonView.isMine)
				photonView.RPC("SpawnPlayer", PhotonTargets.AllBuffered, Account.Instance.GetTankName());
			else if(_Game.playerFound)
			{
				SpawnPlayer(Account.Instance.GetTankName());
			}
			else
				SpawnPlayer(_Game.nextTankModel);
			// Per-class camera scale; if several class components are present, the last matching
			// check wins.
			float mul = 1;
			if(GetComponent<LightTank>() != null)
				mul = 0.8f;
			if(GetComponent<MediumTank>() != null)
				mul = 1.1f;
			if(GetComponent<HeavyTank>() != null)
				mul = 1.3f;
			if(GetComponent<ArtilleryTank>() != null)
				mul = 1f;
			
			fpsRotPoint.position = turret.position;
			// The fps eye sits at cannon + (up - right) * 0.625 * mul; a heavy tank (1.3) gives
			// about 0.81.
			fpsRotPoint.GetChild(0).position = cannon.position + ((cannon.up - cannon.right) * (1f / 1.6f * mul));
			fpsCamera.transform.position = fpsRotPoint.GetChild(0).position;
			
			thirdRotPoint.position = new Vector3 (CamHolder.position.x, turret.renderer.bounds.max.y, CamHolder.position.z);
			thirdRotPoint.GetChild(0).position = thirdRotPoint.position;
			
			// The third-person camera sits 11.25 * mul back and 1.875 * mul up; a heavy tank gives
			// 14.625 and 2.4375.
			thirdCamera.transform.position = thirdRotPoint.position - thirdRotPoint.forward * 9f * (1f / 0.8f * mul) + Vector3.up * 1.5f * (1f / 0.8f * mul);
			
			cursorScale = 0;
			gameStarted = false;
			sniperCamera.transform.position = firePoint.position + cannon.forward * 2f + firePoint.transform.up * 0.5f;
			if(PhotonNetwork.connected)
				_Game.spectatorModeOn = false;
		}
		
		if(PhotonNetwork.connected)
			_Game.AddPlayer (GetComponent<Shared>());
		latestCorrectPlayerPos = transform.position;
	}
	
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) 
		{
			if(!Application.isLoadingLevel && photonView.isMine)
			{
				
				Vector3 pos 		= transform.position;
				Quaternion rot 		= transform.rotation;
				
				Vector3 turretPos 		= turret.transform.position;
				Quaternion turretRot 	= turret.transform.rotation;
				
				Vector3 cannonPos 		= cannon.transform.position;
				Quaternion cannonRot 	= cannon.transform.rotation;

				Vector3 camPos = camera.transform.position;
				Quaternion camRot = camera.transform.rotation;
				
				//Send info about OWNER's position and player's info to others
				stream.Serialize(ref pos);
				// The write order here must match the read order below exactly, and the SendNext
				// values must match the casts there: float, float, float, Vector3, bool.
				stream.Serialize(ref rot);
				stream.Serialize(ref turretPos);
				stream.Serialize(ref turretRot);
				stream.Serialize(ref cannonPos);
				stream.Serialize(ref cannonRot);
				stream.Serialize(ref camPos);
				stream.Serialize(ref camRot);
				stream.SendNext(life);
				stream.SendNext(leftTrackArmor);
				stream.SendNext(rightTrackArmor);
				stream.SendNext(velocity);
				stream.SendNext(red);
			}
		}
		else if(stream.isReading)
		{
			if(!Application.isLoadingLevel && !photonView.isMine)
			{
				Vector3 pos 		= Vector3.zero;			//Information about updated tank position
				Quaternion rot 		= Quaternion.identity;	//Information about updated tank rotation
				
				Vector3 turretPos 		= Vector3.zero;			//Information about updated turret position
				Quaternion turretRot 	= Quaternion.identity;	//Information about updated turret rotation
				
				Vector3 cannonPos 		= Vector3.zero;			//Information about updated cannon position
				Quaternion cannonRot 	= Quaternion.identity;	//Information about updated cannon rotation
				
				Vector3 camPos 		= Vector3.zero;			//Information about updated camera position
				Quaternion camRot 	= Quaternion.identity;	//Information about updated camera rotation
				
				stream.Serialize(ref pos);
				stream.Serialize(ref rot);
				stream.Serialize(ref turretPos);
				stream.Serialize(ref turretRot);
				stream.Serialize(ref cannonPos);
				stream.Serialize(ref cannonRot);
				stream.Serialize(ref camPos);
				stream.Serialize(ref camRot);
				// Shifts the 20-slot buffer so index 0 always holds the newest state and the
				// oldest drops off the end.
				for (int i = m_BufferedState.Length - 1; i >= 1; i--)									//Seperate clients state positions, rotations, etc
				{
					m_BufferedState[i] = m_BufferedState[i - 1];
				}
				State state;
				state.timestamp = info.timestamp;
				state.tankPos = pos;
				state.tankRot = rot;
				state.turretPos = turretPos;
				state.turretRot = turretRot;
				state.cannonPos = cannonPos;
				state.cannonRot = cannonRot;
				state.camPos = camPos;
				state.camRot = camRot;
				m_BufferedState[0] = state;

				// Counts filled slots up to the buffer length, so the playback loop never reads an
				// uninitialized slot.
				m_TimestampCount = Mathf.Min(m_TimestampCount + 1, m_BufferedState.Length);				//Timestamp of the client
				life = (float)stream.ReceiveNext();														//Health
				leftTrackArmor = (float)stream.ReceiveNext();											//Left track health
				rightTrackArmor = (float)stream.ReceiveNext();											//Right track health
				velocity = (Vector3)stream.ReceiveNext ();												//Information about updated velocity

				red = (bool)stream.ReceiveNext();
			}
		}
	}

	public Vector3 GetCorrectPos()
	{
		return correctPlayerPos;
	}

	public void Start()
	{
		skinChecked = false;
		SetRotState();
		interpolationBackTime = 0.35;
		if(PhotonNetwork.connected && photonView.isMine)
		{
			plane.gameObject.SetActive (false);
		}
		else if(!PhotonNetwork.connected)
		{
			plane.gameObject.SetActive (false);
		}
		audioListener = GetComponent<AudioListener>();

		curCam = defaultCam;
		SelectCam(curCam);

		nameTag = _Hud.nameTag;
		tankInfo = _Hud.tankInfo;
		enemyHealthbar = _Hud.enemyHealthBar;
		startDim = _Hud.crossHairCircle.localSize;

		UISprite[] e = enemyHealthbar.GetComponentsInChildren<UISprite>();
		for(int i = 0; i < e.Length; i ++)
		{
			// The sprite named Foreground is the fill; the rest are frame sprites that fade with
			// the tank info.
			if(e[i].name.Equals("Foreground"))
				enemyHealthBarFilled = e[i];
			else
				enemyHealthBarSprites.Add(e[i]);
		}
		Color temp = nameTag.color;
		temp.a = 0;
		nameTag.color = temp;
		// The timer starts at 3 with fading on, so alpha 1 - 3 clamps to 0 and the name tag starts
		// hidden.
		nameTagTimer = 3;
		nameTagFade = true;

		position = transform.position;
		if(PhotonNetwork.connected && photonView.isMine)
		{
			// The owner turns off every other player's camera, so only its own renders.
			Camera[] cams = (Camera[])GameObject.FindObjectsOfType(typeof(Camera));
			for(int i = 0; i < cams.Length; i ++)
			{
				Player p = cams[i].transform.root.GetComponent<Shared>() as Player;
				if(p != this && p != null)
				{
					if(cams[i].enabled)
						cams[i].enabled = false;
				}
			}
		}
		else if (PhotonNetwork.connected && !photonView.isMine)
		{
			AudioListener[] alisteners = (AudioListener[])GameObject.FindObjectsOfType(typeof(AudioListener));
			for(int i = 0; i < alisteners.Length; i ++)
			{
				// A remote tank's copy disables only its own listener.
				if(alisteners[i] == GetComponent<AudioListener>())
				{
					alisteners[i].enabled = false;
				}
			}
		}
		else if(!PhotonNetwork.connected)
		{
			AudioListener[] alisteners = (AudioListener[])GameObject.FindObjectsOfType(typeof(AudioListener));
			for(int i = 0; i < alisteners.Length; i ++)
			{
				alisteners[i].enabled = false;
			}
			// Offline, all listeners are disabled and only the game's player listener is turned
			// back on.
			_Game.player.GetComponent<AudioListener>().enabled = true;
		}

	}

	public void LateUpdate()
	{
		if(!isControllable)
		{
			if(!skinChecked)
			{
				for(int i = 0; i < _Game.lobbyPlayers.Count; i ++)
				{
					// The skin is retried each frame until the owner appears in the lobby list,
					// then applied once.
					if(photonView.ownerId == _Game.lobbyPlayers[i].photonView.ownerId)
					{
						for(int j = 0; j < renderers.Length; j ++)
						{
							if(!renderers[j].name.Equals("Lefttrack") && !renderers[j].name.Equals("Righttrack") && !renderers[j].name.Equals("LefttrackLOD") && !renderers[j].name.Equals("RighttrackLOD") && !renderers[j].name.Equals("TankShadow"))
							{
								renderers[j].sharedMaterial = Account.Instance.skins[_Game.lobbyPlayers[i].GetSkinId()];
							}
						}
						skinChecked = true;
						break;
					}
				}
			}

				double currentTime = PhotonNetwork.time;
				// Remote tanks are drawn interpolationBackTime (0.35 s) in the past; at
				// PhotonNetwork.time 10.0 the target time is 9.65.
				double interpolationTime = currentTime - interpolationBackTime;

				// We have a window of interpolationBackTime where we basically play 
				// By having interpolationBackTime the average ping, you will usually use interpolation.
				// And only if no more data arrives we will use extrapolation
				if (!photonView.isMine && this != null && PhotonNetwork.connected)
				{
					if (_Game.player != null && _Game.player.gameObject.activeSelf && plane != null && _Game.player.camera != null)
						plane.transform.LookAt(plane.transform.position + (plane.transform.position - _Game.player.camera.transform.position));
					else if(_Game != null && _Game.cameraObject != null && plane != null)
						plane.transform.LookAt(plane.transform.position + (plane.transform.position - _Game.cameraObject.transform.position));

					// Use interpolation.  Check if latest state exceeds interpolation time, if this is the case then
					// it is too old and extrapolation should be used
					if (m_BufferedState[0].timestamp > interpolationTime)
					{						
						for (int i=0;i<m_TimestampCount;i++)
						{
							// Find the state which matches the interpolation time (time+0.1) or use last state
							if (m_BufferedState[i].timestamp <= interpolationTime || i == m_TimestampCount-1)
							{
								// The state one slot newer (<100ms) than the best playback state
								State rhs = m_BufferedState[Mathf.Max(i-1, 0)];
								// The best playback state (closest to 100 ms old (default time))
								State lhs = m_BufferedState[i];
								
								// Use the time between the two slots to determine if interpolation is necessary
								double length = rhs.timestamp - lhs.timestamp;
								float t = 0.0F;
								// As the time difference gets closer to 100 ms t gets closer to 1 in 
								// which case rhs is only used
								// Example:
								// Time is 10.000, so sampleTime is 9.900 
								// lhs.time is 9.910 rhs.time is 9.980 length is 0.070
								// t is 9.900 - 9.910 / 0.070 = 0.14. So it uses 14% of rhs, 86% of lhs.
								if (length > 0.0001)
									t = (float)((interpolationTime - lhs.timestamp) / length);
								
								// if t=0 => lhs is used directly
								transform.position = Vector3.Lerp(lhs.tankPos, rhs.tankPos, t);
								transform.rotation = Quaternion.Slerp(lhs.tankRot, rhs.tankRot, t);

								turret.position = Vector3.Lerp(lhs.turretPos, rhs.turretPos, t);
								turret.rotation = Quaternion.Slerp(lhs.turretRot, rhs.turretRot, t);

								cannon.position = Vector3.Lerp(lhs.cannonPos, rhs.cannonPos, t);
								cannon.rotation = Quaternion.Slerp (lhs.cannonRot, rhs.cannonRot, t);

								camera.transform.position = Vector3.Lerp(lhs.camPos, rhs.camPos, t);
								camera.transform.rotation = Quaternion.Slerp(lhs.camRot, rhs.camRot, t);
								// Returning ends LateUpdate here for an interpolated remote tank,
								// so the audio, shake and camera-key code below does not run for
								// it that frame.
								return;
							}
						}
					}
					else
					{
						State latest = m_BufferedState[0];
						
						// Moves a fraction Time.deltaTime * 20 of the remaining gap each frame
						// (0.32 at 60 fps), while rotations snap to the newest state.
						transform.position = Vector3.Lerp(transform.position, latest.tankPos, Time.deltaTime * 20);
						transform.rotation = latest.tankRot;
						
						turret.position = Vector3.Lerp(turret.position, latest.turretPos, Time.deltaTime * 20);
						turret.rotation = latest.turretRot;
						
						cannon.position = Vector3.Lerp(cannon.position, latest.cannonPos, Time.deltaTime * 20);
						cannon.rotation = latest.cannonRot;
						
						camera.transform.position = Vector3.Lerp(camera.transform.position, latest.camPos, Time.deltaTime * 20);
						camera.transform.rotation = latest.camRot;
					}
							
				}
		}
		// Camera and audio setup run once, on the first frame with a game; after that only
		// UpdateAudio runs. Non-controllable tanks never set gameStarted.
		if(_Game != null && !gameStarted)							//Loads the page only once; prevents from overloading of initialization
		{
			if(isControllable)
			{
				SelectCam(curCam);			//Start with 1st person
				InitAudio();				//Initialize audio for the current player
				gameStarted = true;
			}
		}
		else if(_Game != null && gameStarted)
		{
			UpdateAudio();
		}
		
		
		if(alive)
		{
			if(shake != 0)			//Handle shake effect of the camera object
			{
				// Shake decays by 2 per second, so a shake of 1 lasts 0.5 s; when it ends, the
				// camera holder is recentred.
				shake -= Time.deltaTime * 2f;
				if(shake < 0)
				{
					shake = 0;
					CamHolder.localPosition = Vector3.zero;
				}
				else
				{
					shakeVector = Vector3.Lerp(shakeVector, shake * UnityEngine.Random.insideUnitSphere, 20f * Time.deltaTime);
					CamHolder.localPosition = shakeVector;
				}
			}
			if(Input.GetKeyDown(KeyCode.C) || Input.GetKeyDown (KeyCode.Z))	//Transition to the desired camera by pressing either C or Z
			{
				// Cycling skips index 2, which SetSniper reserves for the sniper camera; SelectCam
				// wraps the index, so with three cameras 1 goes to 3 % 3 = 0.
				SelectCam (curCam + 1 != 2 ? curCam + 1 : curCam + 2);
			}
			
			
			if(isControllable && !_Hud.GetInMenu() && !_Hud.chatWindowHandler.isOpen)
			{
				MiscUiUpdates();
				CameraUpdates();
				Raycasts();
			}
		}
	}

	private void MiscUiUpdates()
	{
		// UI
		UpdateShootShake();
		
		if(!_Hud.GetInMenu() && !_Hud.chatWindowHandler.isOpen)
		{
			if(!PhotonNetwork.connected)
			{
				_Hud.UpdateValues();
			}
			else if(PhotonNetwork.connected && photonView.isMine)
			{
				_Hud.UpdateValues();
			}
		}

		if (!alive)
		{
			tankInfo.enabled = false;
			nameTag.enabled = false;
			for (int i = 0; i < enemyHealthBarSprites.Count; ++i)
				enemyHealthBarSprites[i].enabled = false;
			enemyHealthBarFilled.enabled = false;
		}
	}

	private void CameraUpdates ()
	{
		if(_Hud.lookingEnabled)
		{
			// Sniper mode halves mouse input.
			Vector2 mousePos = _Hud.mousePos * (sniper ? 0.5f : 1);		//Collect the mouse input
			
			mousePos.x *= sensitivityX * (_Hud.invertX ? -1 : 1);
			mousePos.y *= sensitivityY * (_Hud.invertY ? -1 : 1);
			
			camRot.y += mousePos.x;
			// Camera pitch stays 0; vertical aim moves the crosshair through cursorY instead.
			camRot.x = 0;
			
			cursorY += mousePos.y * (0.01f);
			
			Vector3 turretEuler = turret.rotation.eulerAngles;
			
			float angle = 0;
			
			// Turns the turret's pitch Euler angle into signed degrees before scaling by 1/100.
			if(turretEuler.x <= 90)
				angle = turretEuler.x;
			else if (turretEuler.x <= 180)
				angle = Mathf.Abs(turretEuler.x - 180);
			else if (turretEuler.x <= 270)
				angle = 180 - turretEuler.x;
			else if (turretEuler.x <= 360)
				angle = turretEuler.x - 360;
			
			angle /= 100f;
			
			if(angle <= -0.3f)
				angle = -0.3f;
			else if(angle >= 0.3f)
				angle = 0.3f;
			
			// The crosshair's vertical range shifts with turret pitch; pitch 10 gives angle 0.1
			// and a range of -0.23 to 0.1.
			cursorY = Mathf.Clamp(cursorY, -0.13f - angle, 0.2f - angle);
			
			// cursorY is a fraction of screen height converted to UI units, offset by the camera
			// shake.
			_Hud.crossHairCenter.transform.parent.parent.localPosition = new Vector3 (0, (cursorY) * (Screen.height * _Hud.uiRoot.pixelSizeAdjustment), -4) - (shakeVector * 0.05f);
			
			// In fps or sniper view, camera roll is the hull roll minus a lagging copy, so quick
			// roll shows briefly and then settles.
			camT.rotation = Quaternion.Euler(new Vector3(0, camRot.y, fps ? rot.eulerAngles.z - oldz : 0));
			oldz = Mathf.LerpAngle(oldz, rot.eulerAngles.z, Time.deltaTime * 10);
			Transform	child = camT.GetChild(0);
			Vector3 cRot = child.rotation.eulerAngles;
			cRot.x = camRot.x;
			child.rotation = Quaternion.Euler (cRot);
		}
	}

	public string GetLocalisationText (string classType)
	{
		string		result = string.Empty;
		// The text is taken from targetedTank, which must be set. Any other class name returns an
		// empty string.
		if(targetedTank.classType == "Light Tank")
			result = Localization.Get ("Light") + " " + Localization.Get ("Tank");
		if(targetedTank.classType == "Medium Tank")
			result = Localization.Get ("Medium") + " " + Localization.Get ("Tank");
		if(targetedTank.classType == "Heavy Tank")
			result = Localization.Get ("Heavy") + " " + Localization.Get ("Tank");
		
		return result;
	}
	
	void Raycasts ()
	{
		RaycastHit		hit = new RaycastHit();
		
		Ray			ray = camera.ViewportPointToRay (camera.ScreenToViewportPoint(_Hud.uiCamera.WorldToScreenPoint(_Hud.crossHairCenter.transform.parent.position)));
		
		//Tutorial
		int 		layerMask = 1 << 14;
		if(_Game.tutorial && !_Hud.movementEnabled)
		{
			layerMask |= 1 << 8;
		}
		layerMask |= 1 << 2;
		
		layerMask = ~layerMask;		//Reverse casting
		
		Physics.Raycast(ray, out hit, 3000, layerMask);

		
		
		Shared	targ = null;
		// targetedTank changes only when the ray hits a different tank, and is kept when the ray
		// misses; targ is this frame's hit tank, or null.
		if(hit.collider != null && (hit.collider.transform.root.GetComponent<Shared>() != null && hit.collider.transform.root.GetComponent<Shared>() != targetedTank || targetedTank == null))
		{
			targetedTank = hit.collider.transform.root.GetComponent<Shared>();
			targ = targetedTank;
		}
		else if(hit.collider != null)
		{
			targ = hit.collider.transform.root.GetComponent<Shared>();
		}
		

		Color nameColor = nameTag.color;
		Color tankInfoColor = tankInfo.color;
		
		if(_Game.tutorial && hit.collider != null && hit.collider.CompareTag("TutorialObject") && !hit.collider.gameObject.GetComponent<TutorialObject>().engaged)
		{
			hit.collider.GetComponent<TutorialObject>().engaged = true;
		}

		if(targetedTank != null && targetedTank != this && (hit.collider == null || hit.collider.name != "Camera"))
		{
			if(targ != null)
			{
				// The spot RPC is sent only while the target is not yet spotted, so it is not
				// repeated every frame.
				if(PhotonNetwork.connected && !targetedTank.spotted)
				{
					photonView.RPC ("PlayerSpotted", PhotonTargets.All, targetedTank.photonView.viewID, true);
				}
				else if(!PhotonNetwork.connected)
				{
					PlayerSpotted (targetedTank.GetBotID(), true);
				}
				nameTagFade = false;
				nameTagTimer = 0;
				nameColor.a = 1;
				tankInfoColor.a = 1;
				nameTag.color = nameColor;
				tankInfo.color = tankInfoColor;
			}

			for (int i = 0; i < enemyHealthBarSprites.Count; ++i)
				enemyHealthBarSprites[i].color = tankInfoColor;
			if (enemyHealthBarFilled != null)
				enemyHealthBarFilled.alpha = tankInfoColor.a;

			//Set nametag color
			if(_Game.teamBattle || _Game.kingOfTheHill)
				nameTag.color = targetedTank.red ? redColor : blueColor;

			else if(_Game.deathMatch)
				nameTag.color = yellowColor;
				
			if(PhotonNetwork.connected)
			{
				//show player nickname
				nameTag.text = targetedTank.photonView.owner.name;
				// Names over 13 characters become the first 10 plus "...", 13 in all.
				if(nameTag.text.Length > 13)
				{
					nameTag.text = nameTag.text.Substring (0, 10) + "...";
				}
				//Show player tank model
				
				if(targetedTank.tankName == "M15_42")
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": M15/42";
				else if(targetedTank.tankName == "M4_Sherman")
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": M4 Sherman";
				else
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": " + targetedTank.tankName;	
				
				
				if (enemyHealthBarFilled && enemyHealthbar && targetedTank)
				{
					// Health fraction picks the fill colour: above 0.75 green, above 0.5 yellow,
					// above 0.25 orange, otherwise red.
					float			healthBarFilledAmount = targetedTank.life / targetedTank.initialHealth;
					enemyHealthbar.value = healthBarFilledAmount;
					
					if(healthBarFilledAmount > 0.75f)
						enemyHealthBarFilled.color = new Color(0f, 1f, 0f, enemyHealthBarFilled.color.a);
					
					else if(healthBarFilledAmount > 0.5f)
						enemyHealthBarFilled.color = new Color(1, 1, 0f, enemyHealthBarFilled.color.a);
					
					else if(healthBarFilledAmount > 0.25)
						enemyHealthBarFilled.color = new Color(1, 0.50f, 0f, enemyHealthBarFilled.color.a);
					
					else
						enemyHealthBarFilled.color = new Color(1, 0, 0, enemyHealthBarFilled.color.a);	
				}
			}
			else
			{
				//show player nickname
				nameTag.text = targetedTank.name;
				if(nameTag.text.Length > 13)
				{
					nameTag.text = nameTag.text.Substring (0, 10) + "...";
				}
				
				//Show player tank model
				
				if(targetedTank.tankName == "M15_42")
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": M15/42";
				else if(targetedTank.tankName == "M4_Sherman")
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": M4 Sherman";
				else
					tankInfo.text = GetLocalisationText(targetedTank.classType) + ": " + targetedTank.tankName;
				if (enemyHealthBarFilled && enemyHealthbar && targetedTank)
				{
					float			healthBarFilledAmount = targetedTank.life / targetedTank.initialHealth;
					enemyHealthbar.value = healthBarFilledAmount;
					
					if(healthBarFilledAmount > 0.75f)
						enemyHealthBarFilled.color = new Color(0f, 1f, 0f, enemyHealthBarFilled.color.a);
					
					else if(healthBarFilledAmount > 0.5f)
						enemyHealthBarFilled.color = new Color(1, 1, 0f, enemyHealthBarFilled.color.a);
					
					else if(healthBarFilledAmount > 0.25)
						enemyHealthBarFilled.color = new Color(1, 0.50f, 0f, enemyHealthBarFilled.color.a);
					
					else
						enemyHealthBarFilled.color = new Color(1, 0, 0, enemyHealthBarFilled.color.a);	
				}
			}
			// The last spotted id is a view ID online and a bot ID offline; 0 means none is
			// pending.
			if(PhotonNetwork.connected)
				lastSpotTankId = targetedTank.photonView.viewID;
			else
				lastSpotTankId = targetedTank.GetBotID();
			
		}
		if(targ == null || targ != targetedTank)
		{

			// Once aim has been off the target for 1 s, the unspot message goes out and the fade
			// starts; alpha 1 - timer reaches 0 after another second.
			if(nameTagTimer >= 1 && !nameTagFade)
			{
				nameTagTimer = 0;
				nameTagFade = true;
				
				if(lastSpotTankId != 0)
				{
					if(PhotonNetwork.connected)
					{
						photonView.RPC ("PlayerSpotted", PhotonTargets.All, lastSpotTankId, false);
					}
					else
					{
						PlayerSpotted (lastSpotTankId, false);
					}
					lastSpotTankId = 0;
				}
			}
			if(nameTagFade)
			{
				float a = 1 - nameTagTimer;
				if(a <= 0)
					a = 0;
				nameColor.a = a;
				tankInfoColor.a = a;
			}
			nameTag.color = nameColor;
			tankInfo.color = tankInfoColor;

			for (int i = 0; i < enemyHealthBarSprites.Count; ++i)
				enemyHealthBarSprites[i].color = tankInfoColor;
			if (enemyHealthBarFilled != null)
				enemyHealthBarFilled.alpha = tankInfoColor.a;
			nameTagTimer += Time.deltaTime;
		}
		
		// Turret yaw turns in proportion to the remaining angle; 30 degrees off at speed 2 and
		// 0.02 s turns 1.2 degrees.
		turret.Rotate (new Vector3(0, AngleSigned(turret.forward, (ray.GetPoint(3000) - turret.position), turret.up) * Time.deltaTime * turretRotationSpeed, 0));
		// The cannon pitches only while the aim point lies within the camera's field of view from
		// the turret's facing.
		if(Vector3.Angle(turret.forward, ray.GetPoint(3000) - turret.position) < camera.fieldOfView)
			cannon.Rotate (new Vector3(AngleSigned(cannon.forward, (ray.GetPoint(3000) - cannon.position), cannon.right) * Time.deltaTime * turretRotationSpeed, 0, 0));
		
		cursorScale = Vector3.Angle(cannon.forward, ray.GetPoint(3000) - cannon.position);

		
		Vector3		screenPos = _Hud.uiCamera.ScreenToWorldPoint(camera.WorldToScreenPoint(cannon.position + cannon.forward.normalized * 800));
		screenPos.z = 0;
		
		_Hud.crossHair.transform.parent.position = screenPos;
		
		
		
		// Aim error grows by a twelfth, is capped at 12 and divided by 15, giving 0 to 0.8; an
		// error of 6 gives 0.43.
		cursorScale += cursorScale / 12;
		if(cursorScale >= 12f)
			cursorScale = 12;

		cursorScale /= 15;
		
		// Firing is allowed once more than fireRate seconds have passed since the last shot.
		canShoot = (Time.time - lastTimeShoot) > fireRate;

		
		if(!Mobile && canShoot && Screen.lockCursor && Input.GetMouseButtonDown(0))				//Fire the shoot!
		{
			Shoot();
		}
		// The owner's own spotted flag, set when firing, is cleared 0.1 s after the shot.
		if(Time.time - lastTimeShoot > 0.1f && shootSpot)
		{
			shootSpot = false;
			if(PhotonNetwork.connected)
				photonView.RPC ("PlayerSpotted", PhotonTargets.All, photonView.viewID, false);
		}
		if(_Game != null)
		{
			if(targ != null)
			{
				if(_Game.teamBattle || _Game.kingOfTheHill)
				{
					// In team modes a shooting-ready circle is red on an enemy, black in sniper
					// view, otherwise green; it is gray while reloading.
					_Hud.crossHairCircle.color = canShoot ? !_Game.deathMatch ? targ.red != red ? UnityEngine.Color.red : sniper ? UnityEngine.Color.black : UnityEngine.Color.green : targ.red == red && targ != this ? UnityEngine.Color.red : sniper ? UnityEngine.Color.black : UnityEngine.Color.green : UnityEngine.Color.gray * 0.5f;
					_Hud.crossHair.color = targ.red != red ? _Hud.GetTargetedCrosshairColor() : sniper ? UnityEngine.Color.black : _Hud.GetDefaultCrosshairColor();
				}
				else
				{
					_Hud.crossHairCircle.color = _Hud.GetTargetedCrosshairColor();
					_Hud.crossHair.color = _Hud.GetTargetedCrosshairColor();
				}
			}
			else
			{
				_Hud.crossHairCircle.color = canShoot ? UnityEngine.Color.green : UnityEngine.Color.gray * 0.5f;
				_Hud.crossHair.color = _Hud.GetDefaultCrosshairColor();
			}
		}

	}
	
	public override void Shoot ()
	{
		if(canShoot)
		{
			// On desktop a shot needs the cursor locked.
			if(Mobile || (!Mobile && Screen.lockCursor))
			{
				base.Shoot();
				if(PhotonNetwork.connected)
				{
					photonView.RPC ("PlayerSpotted", PhotonTargets.All, photonView.viewID, true);
					shootSpot = true;
				}
				canShoot = false;
			}
		}
	}

	public bool fps
	{
		// First-person means the active camera transform is named "fps" or "sniper".
		get{return camT.name == "fps" || camT.name == "sniper";}
	}

	public Vector3 GetCamRot()
	{
		return camRot;
	}
	
	public void FixedUpdate()
	{
		if(isControllable && alive)
		{
			

			// Turret and cannon rotations are saved before the hull turns and restored at the end,
			// so turning the hull does not swing the gun.
			turretTempRot = turret.rotation;
			cannonTempRot = cannon.localRotation;
			

			Vector3 up = ZeroY(transform.forward).normalized;
			
			// Move input eases toward zero unless the HUD supplies a new value.
			move = Vector3.Lerp(move, Vector3.zero, Time.deltaTime);
			

			
			if(_Hud.move != Vector3.zero)
			{
				move = _Hud.move;
			}
			
			
			// Drive force only applies within 0.05 s of the last OnCollisionStay, so a tank in the
			// air cannot push itself.
			if(Time.time - groundedTime < 0.05f)
			{
				Vector3						angles = transform.eulerAngles;
				float						x = Mathf.Abs (angles.x);
				float						z = Mathf.Abs (angles.z);
				
				if(x > 180)
					x = 360 - x;
				if(z > 180)
					z = 360 - z;
				// Average tilt in degrees scales drive force down; pitch 10 and roll 20 give 0.15,
				// so force is multiplied by 0.85 * 1.25. Tilt over 45 gives zero force.
				float						val = (z + x) / 2f;
				
				if(val > 45)
					val = 100;
				
				val /= 100f;
				
				if((rotationState == RotationState.Pad && (_Hud.upArrow || _Hud.downArrow || move.magnitude > 0.5f)) || (rotationState != RotationState.Pad && Mathf.Abs(move.z) > 0.5f))	
				{
					// Sign rule: in Def mode the up arrow drives forward and anything else
					// backward; in Pad mode the inverse flag reverses the direction.
					rigidbody.AddForce (transform.forward.normalized * move.magnitude * force * ((1 - val)*1.25f) * ((rotationState != RotationState.Pad ? _Hud.upArrow : (!inverse) ? true : false) ? 1 : -1));
					
				}
			}
			
			// Track damage lowers top speed down to half; with maxVel 8, initialHealth 100 and
			// tracks summing 50, the cap is 4 + 4 * 0.5 = 6.
			float currentMaxVel = maxVel / 2 + ((maxVel / 2) * ((leftTrackArmor + rightTrackArmor) / initialHealth));
			Vector3 velocityProj = Vector3.Project(ZeroY(rigidbody.velocity), up.normalized);
			// friq 0.1 keeps the velocity mostly the speed-capped horizontal velocity and blends
			// 10% toward its part along the hull's facing, which trims sideways sliding.
			velocityProj = Vector3.Slerp(Vector3.ClampMagnitude(ZeroY(rigidbody.velocity), currentMaxVel), velocityProj, friq);
			
			if(!rigidbody.isKinematic)			//Check whether kinematic rigidbody is activated, if so then execute below code line
			{
				rigidbody.velocity = new Vector3(velocityProj.x, rigidbody.velocity.y, velocityProj.z);
			}
			
			velocity = rigidbody.velocity;		//Set out updated velocity information
			
			Stabilize();										//Stability of the tank
			// The velocity is not normalized, so this needs backward speed above about 0.9 units
			// per second, not just a backward direction.
			movingBack = Vector3.Dot(transform.forward, rigidbody.velocity) < -0.9f;
			
			Chain();
			float 		yRot = 0;
			if(rotationState == RotationState.Pad)									//RotationState check
			{
				if(move.magnitude > 0.5f)
				{
					Vector3					angles = rot.eulerAngles;
					
					if(inverse)
						angles.y += 180;
					// Turns the hull toward the camera-relative move direction; on desktop the
					// turn is capped at 1 degree per physics step.
					yRot = -Mathf.DeltaAngle(camRot.y, Mathf.LerpAngle(camRot.y, angles.y - Quaternion.LookRotation((move)).eulerAngles.y, Time.fixedDeltaTime * tankRotationSpeed));
					
					if(!Mobile)
						yRot = Mathf.Clamp(yRot, -1, 1);
			
					// When the wanted heading is more than 130 degrees away, the tank reverses
					// instead of turning round, by flipping inverse.
					if(Mathf.Abs(Mathf.DeltaAngle(camRot.y, angles.y - Quaternion.LookRotation((move)).eulerAngles.y)) > 130)
						inverse = !inverse;
					transform.Rotate (0, yRot, 0);				//Update local rotation of the entire tank main body; note that each of the different tanks have different rotation speed
				}
			}
			else
			{
				if(move.magnitude > 0.5f)
				{
					Vector3					angles = rot.eulerAngles;
					
					// Yaw per physics step; move.x 1 at 0.02 s and tankRotationSpeed 1 turns 1.7
					// degrees.
					yRot = move.x * Time.fixedDeltaTime * tankRotationSpeed * 85;
					
					transform.Rotate (0, yRot, 0);				//Update local rotation of the entire tank main body; note that each of the different tanks have different rotation speed
				}
			}
			
			turret.rotation = turretTempRot;
			cannon.localRotation = cannonTempRot;

			thirdRotPoint.localRotation = new Quaternion(thirdRotPoint.localRotation.x, 0, thirdRotPoint.localRotation.z, 1);
		}
	}

	/// <summary>
	/// Copies this tank's state to a new Bot, then removes the camera holder and this component.
	/// </summary>
	public void ConvertToBot ()
	{
		Bot				bot = gameObject.AddComponent<Bot>();
		bot.alive 				= alive;
		bot.red 				= red;
		bot.plane 				= plane;
		bot.firePoint 			= firePoint;
		bot.blackMaterial 		= blackMaterial;
		bot.cannon 				= cannon;
		bot.turret 				= turret;
		bot.model 				= model;
		bot.turretLod1 			= turretLod1;
		bot.turretLod2 			= turretLod2;
		bot.cannonLod1 			= cannonLod1;
		bot.cannonLod2	 		= cannonLod2;
		bot.renderers 			= renderers;
		bot.maxVel 				= maxVel;
		bot.force	 			= force;
		bot.fireSpeed 			= fireSpeed;
		bot.damage 				= damage;
		bot.life 				= life;
		bot.fireRate			= fireRate;
		bot.fireRange 			= fireRange;
		bot.initialHealth 		= initialHealth;
		bot.leftTrackArmor 		= leftTrackArmor;
		bot.rightTrackArmor 	= rightTrackArmor;
		bot.rightTrack			= rightTrack;
		bot.leftTrack			= leftTrack;
		bot.leftTrackLod		= leftTrackLod;
		bot.rightTrackLod		= rightTrackLod;
		bot.classType			= classType;
		bot.tankName 			= tankName;
		bot.SetBotID (GetBotID());
		bot.botName				= botName;
		bot.SetPlayerName (bot.botName);
		bot.singlePlayerID 		= singlePlayerID;
		bot.m_hitText 			= m_hitText;
		
		bot.velMinThreshold 	= 0.05f;
		bot.velMaxThreshold 	= maxVel / 4;
		
		Destroy (GetComponent<AudioReverbZone>());
		Destroy (CamHolder.gameObject);
		Destroy (this);
	}


	public void OnDestroy ()
	{

		if(_Game != null)
		{
			// The tank is taken off the game's player list when destroyed.
			_Game.players.Remove (this);
			
		}
	}

	protected void Chain ()							//Handles tank track movement (forwad movement, stop movement, backing movement) determined by the rigidbody's velocity
	{
		// Speed is signed by movingBack; within plus or minus 1 the tracks count as idle. Gear 1
		// is forward, 2 is reverse, 0 is idle.
		float velToCheck = (movingBack ? -1 : 1) * rigidbody.velocity.magnitude;
		if(velToCheck > 1)						//Forward movement
		{
			leftTrack.speed = velToCheck;
			leftTrack.GearStatus = 1;
			
			rightTrack.speed = velToCheck;
			rightTrack.GearStatus = 1;
			
			leftTrackLod.speed = velToCheck;
			leftTrackLod.GearStatus = 1;
			
			rightTrackLod.speed = velToCheck;
			rightTrackLod.GearStatus = 1;
		}
		
		else if(velToCheck < -1)			//Downside (Backing) movement
		{
			leftTrack.speed = -velToCheck;
			leftTrack.GearStatus = 2;
			
			rightTrack.speed = -velToCheck;
			rightTrack.GearStatus = 2;

			leftTrackLod.speed = -velToCheck;
			leftTrackLod.GearStatus = 2;
			
			rightTrackLod.speed = -velToCheck;
			rightTrackLod.GearStatus = 2;
		}
		else
		{
			leftTrack.GearStatus = 0;
			rightTrack.GearStatus = 0;
			
			leftTrackLod.GearStatus = 0;
			rightTrackLod.GearStatus = 0;
			// Turning in place runs the tracks in opposite gears, with the roles swapped when
			// moving back.
			if(_Hud.leftArrow || _Hud.rightArrow)
			{
				leftTrack.speed = velToCheck * 3;
				leftTrackLod.speed = velToCheck * 3;
				int left 	= (_Hud.leftArrow ? 1 : 2);
				int right 	= (_Hud.leftArrow ? 2 : 1);
				leftTrack.GearStatus = movingBack ? left : right;
				
				rightTrack.speed = velToCheck * 3;
				rightTrack.GearStatus = movingBack ? right : left; 
				
				leftTrackLod.GearStatus = movingBack ? left : right;
				
				rightTrackLod.speed = velToCheck * 3;
				rightTrackLod.GearStatus = movingBack ? right : left;
				rotVel *= rotVelSupress;
			}
		}
	}

	public void OnCollisionStay(Collision collisionInfo)
	{
		groundedTime = Time.time;
	}

	public void OnApplicationQuit()
	{
	}
	
	public void SetCamRot(Vector3 camRot)
	{
		this.camRot = camRot;
	}
	
	private void Stabilize ()
	{	float factor 		= 0.5f;
		float stablePower 	= 5;
		// Predicts where the hull's up axis will be after a tenth of its current spin (0.5 / 5)
		// and applies torque toward world up, scaled by 25.
		Vector3		rotationAxis 	= Quaternion.AngleAxis((rigidbody.angularVelocity.magnitude *(180/Mathf.PI)) * factor / stablePower, rigidbody.angularVelocity) * transform.up;
		
		Vector3		torqueVector 	= Vector3.Cross (rotationAxis, Vector3.up);
		
		rigidbody.AddTorque (torqueVector * stablePower * stablePower);
	}
	/// <summary>
	/// Resets the tank to its default position, when a player has died, this function is called to reinitialize all of its properties
	/// </summary>
	public void ResetPlayerTank()
	{
		// Body and turret colliders become triggers and the cannon collider is disabled.
		Find ("body").GetComponent<BoxCollider>().isTrigger = true;
		turret.GetComponent<BoxCollider>().isTrigger = true;
		cannon.GetComponent<BoxCollider>().enabled = false;
		
		// Any rigidbody on the turret is stopped and removed so the turret is a plain child
		// transform again.
		if(turret.rigidbody != null)
		{
			turret.rigidbody.velocity = Vector3.zero;
			Destroy(turret.rigidbody);
		}
		alive = true;

		if(isControllable) //Flag for the single player camera object
		{
			if((PhotonNetwork.connected) || (!PhotonNetwork.connected && _Game.playerFound))					//If player is found right now; Flag for the tank that is about to change its model and this function is called by RPC
			{
				_Game.player = this;
				_Game.spectatorModeOn = false;
                _Game.cameraObject.GetComponent<Camera>().enabled = false;
				
				
			}
			_Game.playerFound = false;
			
		}
		if (PhotonNetwork.connected)
		{
			for (int i = 0; i < _Game.lobbyPlayers.Count; ++i)
			{
				if (_Game.lobbyPlayers[i].photonView.owner.name == photonView.owner.name)
				{
					red = _Game.lobbyPlayers [i].GetTeam ();
					for (int j = 0; j < renderers.Length; ++j)
					{
						if (!renderers[j].name.Equals("Lefttrack") && !renderers[j].name.Equals("Righttrack") && 
						    !renderers[j].name.Equals("LefttrackLOD") && !renderers[j].name.Equals("RighttrackLOD") && 
						    !renderers[j].name.Equals("TankShadow"))
						{
							renderers[j].sharedMaterial = Account.Instance.skins[_Game.lobbyPlayers[i].GetSkinId()];
						}
					}
					break;
				}
			}
		}
		leftTrack.gameObject.renderer.sharedMaterial = originalTrackMaterial;
		rightTrack.gameObject.renderer.sharedMaterial = originalTrackMaterial;
		leftTrackLod.gameObject.renderer.sharedMaterial = originalTrackMaterial;
		rightTrackLod.gameObject.renderer.sharedMaterial = originalTrackMaterial;
		if(PhotonNetwork.connected && photonView.isMine)
		{
			if(red)
				_Hud.ChangeColor(redColor);
			else
				_Hud.ChangeColor(blueColor);
			// The owner keeps the stored initialHealth; other tanks reread armor from the model's
			// Tank component.
			life = initialHealth;
			leftTrackArmor = life / 2;
			rightTrackArmor = life / 2;
		}
		else
		{
			life = initialHealth = model.GetComponent<Tank>().Armor;
			leftTrackArmor 	= life / 2;
			rightTrackArmor 	= life / 2;
		}

		turret.transform.localRotation = originalTurretRotation;
		turret.transform.localPosition = originalTurretPosition;
		thirdRotPoint.localRotation = Quaternion.identity;
		fpsRotPoint.localRotation = Quaternion.identity;
		Destroy(fireEffect);
		CamHolder.localPosition = Vector3.zero;
		shakeVector = Vector3.zero;
		shake = 0;
		camT.localRotation = Quaternion.identity;
		// camRot is reread after clearing the camera's local rotation, so the view starts from the
		// hull's facing.
		camRot = camT.rotation.eulerAngles;
		isDead = false;
	}
}
