using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using System.Collections.Generic;
using System.Linq;

public class Shared : Bs
{
	private Transform[] m_transforms;

	// Renderers turned black when the tank is destroyed.
	public Renderer[] renderers;

	// Runtime object.
	public GameObject model;

	// Flags this tank as team red if true, team blue if false.
	public bool red = false;

	// Team color icon on minimap.
	public UISprite plane;

	// Turns this model black.
	public Material blackMaterial;

	// Original material of the tracks.
	public Material originalTrackMaterial;

	// When did the last shoot occur.
	public float lastTimeShoot;

	// Projectile fire direction.
	public Vector3 lastShootDir;

	// Moving speed.
	internal Vector3 velocity;

	// Projectile start point.
	internal Transform firePoint;

	// Rotatable body.
	internal Transform turret;

	// For lod group 1.
	internal Transform turretLod1;

	// For lod group 2.
	internal Transform turretLod2;

	// For lod group 1.
	internal Transform cannonLod1;

	// For lod group 2.
	internal Transform cannonLod2;

	// Projectile start point.
	internal Transform cannon;

	// Indicates that this tank is alive. If health reaches 0 this flag is changed to false.
	public bool alive;

	internal float rand;

	// Current health.
	public float life;

	// Attached to the tank model runtime object.
	internal AudioSource audio;

	// For one extra sound source for the tracks.
	internal AudioSource audioTrack;

	// For the engine idle sound.
	internal AudioSource audioIdle;

	// Fire 1.
	internal AudioClip audioShoot;

	private string playerName;
	
	// Special shooting sound effect.
	protected GameObject fireEffect;

	// Flag that can be manipulated to set what stage of sound to be played plus idle sound. 
	// For instance car already started the engine but stopped moving.
	protected bool engineStarted = false;

	// Flag that can be manupulated to set what velocity based engine sounds to be played.
	protected bool engineRunning = false;

	// Custom directory to be searched.
	protected string soundPrefix = null;

	// Volume multiplier.
	protected float soundMultiplier;
	
	// Delta time time span when the tank touches the ground.
	internal float groundedTime;

	// Movement vector for the tank.
	internal Vector3 move;
	
	// Reference to the track attached to the left tank wheel.
	internal MoveTrack leftTrack;

	// Reference to the track attached to the right tank wheel.
	internal MoveTrack rightTrack;

	// For the lod gameobject.
	internal MoveTrack leftTrackLod;

	// For the lod gameobject.
	internal MoveTrack rightTrackLod;

	// Tank class, i.e. Light Tank, Medium Tank, Heavy Tank.
	internal string classType;

	// Name of the tank.
	internal string tankName;

	// Indicates if this tank is seen to the player.
	public bool spotted = false;

	// Fade spotted icon.
	public bool spotFade = false;

	// To timeout the spotted icon.
	public float spottedTimer = 0f;

	// For alpha coloring.
	public Color spotColor;

	private int botID;

	// Initial health.
	public float initialHealth;

	// Projectile. Attacking quality of the tank. (Tank Information)
	public float damage;

	// To push the hit player away from the game plane.
	public float force;

	// Tank max speed. (Tank Information)
	public float maxVel;

	// Projectile speed.
	public float fireSpeed;

	// Tank fire rate. (Tank Information)
	public float fireRate;

	// Armor of the left track.
	public float leftTrackArmor;

	// Armor of the right track.
	public float rightTrackArmor;

	// Tank fire distance. (Tank Information)
	public float fireRange;

	// Magnitude of the current tank velocity (x, y, z).
	public float velocityMagn;

	// Minimum when the engine sound starts.
	public float velMinThreshold;

	// Maximum threshold of the velocity.
	public float velMaxThreshold;

	// Tank beyond death.
	protected bool isDead;

	// Name of the last shooter.
	public string shooterID;

	// Single player id of a tank.
	public int singlePlayerID;

	// Tank name of the shooter.
	private string killerTankName; // This is populated by the hit owner, 'OnHit' or 'SetShooterID'

	// Bot name to be shown.
	public string botName;

	// GameObject for the hit text.
	public GameObject m_hitText;

	internal Color redColor = new Color(178.0f / 255.0f, 34.0f / 255.0f, 34.0f / 255.0f);	// Dark Red
	internal Color blueColor = new Color(70.0f / 255.0f, 130.0f / 255.0f, 180.0f / 255.0f); // Dark Blue
	internal Color yellowColor = new Color(245.0f / 255.0f, 205.0f / 255.0f, 73.0f / 255.0f); // Yellowish Cream

	/// <summary>
	/// Gets the transforms.
	/// </summary>
	/// <value>The transforms.</value>
	internal Transform[] transforms {
		get 
		{
			// If transform is null or matches null, update the transform information.
			if (m_transforms == null || m_transforms[0] == null)
			{
				m_transforms = base.GetComponentsInChildren<Transform>(); 
			}

			return m_transforms;
		}
	}

	/// <summary>
	/// This is called once.
	/// </summary>
	void Start()
	{		
		// Engine is once casted up.
		engineStarted = false;

		// Engine is currently spinning.
		engineRunning = false;

		// Tank is not dead.
		isDead = false;

		// Sound's prefix to be selected.
		soundPrefix = null;

		// Multiplier to be applied as a volume.
		soundMultiplier = 1.0f;
	}

	/// <summary>
	/// Identifies a child with the specified firepoint.
	/// </summary>
	/// <returns>The find.</returns>
	/// <param name="firepoint">Firepoint.</param>
	internal Transform Find(string firepoint)
	{
		// Return a transform with a matching string.
		return transforms.FirstOrDefault(a => string.Compare(a.name, firepoint, StringComparison.OrdinalIgnoreCase) == 0);
	}
	
	/// <summary>
	/// Updates the tank state.
	/// </summary>
	public virtual void Update()
	{
		// If game manager is not null.
		if (_Game != null && !_Game.tutorial)
		{
			// If players are not null.
			if (_Game.player != null && _Game.player.gameObject.activeSelf)
			{
				// If this tank is playable.
				if (this != _Game.player && this != null)
				{
					// If Team Battle or King Of The Hill.
					if (_Game.teamBattle || _Game.kingOfTheHill)
					{
						// Set plain color base on the flag of team red.
						spotColor = red ? redColor : blueColor; 

						// If the this tank is on the same side (team).
						if (red == _Game.player.red)
						{
							// Set plane color base on the flag.
							if (red)
							{
								plane.color = redColor;
							}
							else
							{
								plane.color = blueColor;
							}
						}
						// If not on thse same side and already on the focus.
						else if(red != _Game.player.red && spotted)
						{
							// Reset fading.
							spotFade = false;

							// Reset fading timer.
							spottedTimer = 0f;

							// If red.
							if (red)
							{
								plane.color = redColor;
							}
							// If not red.
							else
							{
								plane.color = blueColor;
							}
						}
						// If not on the focus this tank.
						else if(red != _Game.player.red && !spotted)
						{
							// After 6 seconds.
							if (spottedTimer >= 6f && !spotFade)
							{
								// Begin fading.
								spotFade = true;
								spottedTimer = 0f;
							}
							
							// If fading.
							if (spotFade)
							{
								// Transform current colorimg.
								spotColor.a = (2f - spottedTimer) / 2f;

								// If less than 0.
								if (spotColor.a <= 0f)
								{
									// Cap again.
									spotColor.a = 0f;
								}
								
								// Set color alpha;
								plane.color = spotColor;
							}
							spottedTimer += Time.deltaTime;
						}
					}
					// If deatmatch.
					else if (_Game.deathMatch)
					{
						// Set yellow.
						spotColor = yellowColor;

						// Up vector update.
						plane.transform.LookAt(_Game.player.camera.transform);

						// If sports is true.
						if (spotted)
						{
							// Reset the timer.
							spotFade = false;
							spottedTimer = 0f;

							// Set full alpha image.
							spotColor.a = 1f;
							plane.color = spotColor;
						}
						else if(!spotted)
						{
							if (spottedTimer >= 6f && !spotFade)
							{
								spotFade = true;
								spottedTimer = 0f;
							}

							if (spotFade)
							{
								spotColor.a = (2f - spottedTimer) / 2f;
								if (spotColor.a <= 0f)
								{
									spotColor.a = 0f;
								}

								plane.color = spotColor;
							}
							spottedTimer += Time.deltaTime;
						}
					}
				}
			}
		}
		
		// If this tank is alive and its life is below then 0.
		if (alive && life <= 0.0f)
		{
			// If connected to network and a network tank is destroyed.
			if (PhotonNetwork.connected && photonView.isMine)
			{
				// Deathmatch message send to all photon client/server sides.
				photonView.RPC("DeathMessage", PhotonTargets.All, photonView.viewID);
			}
			
			// Declare dead.
			alive = false;
			
			// If this is the dummie.
			if (!Mobile)
			{
				// Instantiate a fire burning animation.
				fireEffect = (GameObject)Instantiate(_Game.fire, position, transform.rotation);
				fireEffect.transform.parent = transform;
			}
						
			// If renderers are not null.
			if (renderers != null)
			{
				// Iterate on the list of renderer.
				for (int i = renderers.Length - 1; i >= 0; i--)
				{
					// If this mesh is not one of the following.
					if (!renderers[i].name.Equals("TankShadow") && !renderers[i].name.Equals("Plane") && !renderers[i].gameObject.name.Equals("HudPointingArrow"))
						// Set this matereial to black.
						renderers[i].material = blackMaterial;
				}
			}
			
			// If deathmatch mode has been activated.
			if (_Game.deathMatch && PhotonNetwork.connected)
			{
				// Iterate on the tank list.
				for (int i = _Game.lobbyPlayers.Count - 1; i >= 0; i--)
				{
					// Speficy the network client/server tank and the current update tank is the same.
					if (photonView != null && photonView.owner == _Game.lobbyPlayers[i].photonView.owner)
					{
						// Master client check.
						if (PhotonNetwork.isMasterClient)
						{
							// Set this client as a spawning tank.
							_Game.spawning = true;

							// Reset the spectator camera.
							_Game.lobbyPlayers[i].SetSpectatorCamera(-1);

							// Set spawn point.
							_Game.lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);

							// Set the spawning timer.
							_Game.lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer() + 1.5f);
						}
					}
				}
				_Game.UpdateStats();
			}

			// If team battle or king of the hill has been activated.
			if (_Game.teamBattle || _Game.kingOfTheHill)
			{
				// If connect to network.
				if (PhotonNetwork.connected)
				{
					// Iterate through the list of tanks.
					for (int i = _Game.lobbyPlayers.Count - 1; i >= 0; i--)
					{
						// If termining tank is the current tank to be updatee.
						if (photonView != null && photonView.owner == _Game.lobbyPlayers[i].photonView.owner)
						{
							// If master client.
							if (PhotonNetwork.isMasterClient)
							{
								// Set the base to spawn properly when it has been respawned.
								_Game.spawning = true;
								_Game.lobbyPlayers[i].SetSpectatorCamera(-1);
								_Game.lobbyPlayers[i].photonView.RPC("SetSpawnPoint", PhotonTargets.All, Vector3.zero, Quaternion.identity);
								_Game.lobbyPlayers[i].photonView.RPC("SetSpawnTimer", PhotonTargets.All, _Game.lobbyPlayers[i].GetLastSpawnTimer() + 3f);
							}
						}
					}
					_Game.UpdateStats();
				}
			}
			
			// If not connected to photon backend.
			if (!PhotonNetwork.connected)
			{
				// If team battle or king of thd hilll.
				if (_Game.teamBattle || _Game.kingOfTheHill)
				{
					// Start spawning.
					_Game.spawning = true;

					// Iterate through the tank list.
					for (int i = _Game.botDummys.Count - 1; i >= 0; i--) 
					{
						// Find the specified tank.
						if (_Game.botDummys[i].singlePlayerId == singlePlayerID && _Game.botDummys[i].red == red)
						{ 
							// Reset the spawn.
							_Game.botDummys[i].spawning = false;
							_Game.botDummys[i].spectatorCamera = -1;
							_Game.botDummys[i].spawnPoint = Vector3.zero;
							_Game.botDummys[i].SetSpawnTimer(_Game.botDummys[i].lastSpawnTimer + 3f);
							
							if (this is Player)
							{
								StartCoroutine( AddMethod(2f, 
								   () =>
								   {
									_Game.spectatorModeOn = true;
								   }
								));
							}
							StartCoroutine( AddMethod(2f, 
						   () =>
							   {
								Destroy(gameObject); 
							   }
						   ));
						}
					}
				}
				// If deathmatch and tanks survive.
				else if (_Game.deathMatch)
				{
					// Start spawning.
					_Game.spawning = true;
					
					// Iterate through the tank list.
					for (int i = _Game.botDummys.Count - 1; i >= 0; i--) 
					{
						// Find the specified tank.
						if (_Game.botDummys[i].singlePlayerId == singlePlayerID && _Game.botDummys[i].red == red)
						{ 
							// Reset the spawn.
							_Game.botDummys[i].spawning = false;
							_Game.botDummys[i].spectatorCamera = -1;
							_Game.botDummys[i].spawnPoint = Vector3.zero;
							_Game.botDummys[i].SetSpawnTimer(_Game.botDummys[i].lastSpawnTimer + 1.5f);
							
							if (this is Player)
							{
								StartCoroutine( AddMethod(2f, 
								     () =>
								       {
									_Game.spectatorModeOn = true;
								       }
								   ));
							}

							StartCoroutine( AddMethod(2f, 
							                          () =>
							                          {
								Destroy(gameObject); 
							}
							                          ));
						}
					}
				}
				// If tutorial is shown.
				else if (_Game.tutorial)
				{	
					// Cast up a tutorial object to vanish.
					if (GetComponent<TutorialObject>() != null)
					{
						GetComponent<TutorialObject>().engaged = true;
					}
					
					StartCoroutine( AddMethod(2f, 
					   () =>
					   {
						gameObject.SetActive(false);
					   }
					));
				}
			}
			
			// If training site and not come from online battle.
			if (!PhotonNetwork.connected && !_Game.tutorial)
			{
				// Find a tank with the matching string.
				for(int i = 0; i < _Game.botDummys.Count; i++)
				{
					if (_Game.botDummys[i].name == shooterID)
					{
						// Record if this is the player.
						if (shooterID == "Player")
						{
							GA.API.Design.NewEvent("Kill:" +
							                       Account.Instance.GetTankType() + ":3", 1f, position);

							Dictionary<string, string> userDefinedParameters = new Dictionary<string, string>(); 
							userDefinedParameters.Add("Tank Type", Account.Instance.GetTankType());
							userDefinedParameters.Add("Tank Tier", Account.Instance.GetTankTier().ToString());
							AnalyticsManager.LogEvent("Kill", userDefinedParameters);	
						}

						// Add kill.
						_Game.botDummys[i].AddKill();

						// Allow tank movements.
						_Game.botDummys[i].SetLastKillTime(_Game.gameEndTimer);
					}
					else if (_Game.botDummys[i].name == botName)
					{
						// Record if this is the player.
						if (botName == "Player")
						{
							GA.API.Design.NewEvent("Death:" +
							                       Account.Instance.GetTankType() + ":3", 1f, position);
							
							Dictionary<string, string> userDefinedParameters = new Dictionary<string, string>(); 
							userDefinedParameters.Add("Tank Type", Account.Instance.GetTankType());
							userDefinedParameters.Add("Tank Tier", Account.Instance.GetTankTier().ToString());
							AnalyticsManager.LogEvent("Death", userDefinedParameters);	
						}

						// Add death.
						_Game.botDummys[i].AddDeath();
					}
				}
				
				// If team battle or king of the hill mde.
				if (_Game.teamBattle || _Game.kingOfTheHill)
				{
					if (red)
					{
						_Game.BlueWinCount++;
						_Hud.UpdateTeamScores(_Game.RedWinCount, _Game.BlueWinCount);
					}
					else
					{
						_Game.RedWinCount++;
						_Hud.UpdateTeamScores(_Game.RedWinCount, _Game.BlueWinCount);
					}
				}
				
				// Update.
				_Game.UpdateStats();
				
				// Update the HUD for the kill display.
				_Hud.CreateKillText(shooterID, botName, red);
			}

			// If this is a card board tank.
			if (gameObject.tag == "CardBoardTank")
			{
				// Ignore.
				return;
			}

			// After the explosion the root will have trigger false for damange coliddiin.
			Find("body").GetComponent<BoxCollider>().isTrigger = false; 
			turret.GetComponent<BoxCollider>().isTrigger = false; 
			cannon.GetComponent<BoxCollider>().enabled = true; 

			// Let the turret fly.
			turret.gameObject.AddComponent<Rigidbody>(); 
			turret.gameObject.GetComponent<Rigidbody>().useGravity = true; 

			// SOme boom effect.
			turret.gameObject.GetComponent<Rigidbody>().AddExplosionForce(300f, position, 300f); 

			// Boom lower pos.
			turret.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.down * 50); 

			// Boom for the entire body.
			rigidbody.AddExplosionForce(300f, position, 300f); 

			// For death watching.
			if (PhotonNetwork.connected && photonView.isMine)  
			{
				// To allow spectator mode.
				StartCoroutine( AddMethod(2f, 
				   () =>
				{
					_Game.spectatorModeOn = true;
				   }
				));

				// Despawn the player after two seconds.
				StartCoroutine( AddMethod(2f, 
			   () =>
				{
					_Game.photonView.RPC("DespawnPlayer", PhotonTargets.All, photonView.owner.ID);
				}
			   ));
			}
		}
	}

	/// <summary>
	/// Set spectator flags.
	/// </summary>
	public void SetSpectator()
	{
	}

	/// <summary>
	/// Updates the viewing state of a tank from non -> to -> non.
	/// </summary>
	/// <param name="viewID">Tank photon view id</param>
	/// <param name="seen">Boolean</param>
	[RPC]
	public void PlayerSpotted(int viewID, bool seen)
	{
		for (int i = _Game.players.Count - 1; i >= 0; i--)
		{
			if (PhotonNetwork.connected)
			{
				if (_Game.players[i].photonView.viewID == viewID)
				{
					_Game.players[i].spotted = seen;
				}
			}
			else
			{
				if (_Game.players[i].GetBotID() == viewID)
				{
					_Game.players[i].spotted = seen;
				}
			}
		}
	}

	/// <summary>
	/// Sets the health of this tank to 0 where it indicates death.
	/// </summary>
	/// <param name="photonViewID">Photon view I.</param>
	[RPC]
	public void DeathMessage(int photonViewID)
	{
		// Find the tank with the matching
		if (photonView.viewID == photonViewID)
		{
			// Destroy.
			life = 0f;
		}

		_Hud.CreateKillText(shooterID, photonView.owner.name, red);

		// If master client.
		if (PhotonNetwork.isMasterClient)
		{
			// If team battle battle or king of the hill.
			if (_Game.teamBattle || _Game.kingOfTheHill)
			{
				// If on the red side.
				if (red)
				{
					_Game.BlueWinCount++;
				}
				// If on the blue side.
				else if (!red)
				{
					_Game.RedWinCount++;
				}
			}
		}

		_Game.UpdateStats();
	}
	
	/// <summary>
	/// Causes the damage impact to the health of the tank.
	/// </summary>
	/// <param name="damage">Damage.</param>
	[RPC]
	public virtual void Damage(float damage)
	{
		// If tutorial mode.
		if (_Game.tutorial)
		{
			TutorialBot tutorialBot = this as TutorialBot;
			Player tutorialPlayer = this as Player;
			
			// If bot or player is within hitable range.
			if ((tutorialBot != null && tutorialBot.active) || tutorialPlayer != null)
			{
				// Trigger the dame.
				life -= damage;

				// Prevent the tank explosion.
				if (tutorialPlayer != null && life <= 0.1f)
				{
					life = 0.1f;
				}
			}
			
			// If this is the player.
			if (tutorialPlayer != null)
			{
				// Shake effect.
				tutorialPlayer.shake = 2f;
			}
		}
		// If the damage receiving tank is the same while on a multiplayer mode.
		else if (PhotonNetwork.connected && photonView.isMine || !PhotonNetwork.connected)
		{
			// Deplete the healh.
			life -= damage;
			
			// If the tank impossed is a plyaer, shake.
			Player shakeCheck = this as Player;
			if (shakeCheck != null)
			{
				shakeCheck.shake = 2f;
			}
		}
	}
	
	/// <summary>
	/// This is called when a tank is hit.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="hitType">Hit type.</param>
	/// <param name="dead">If set to <c>true</c> dead.</param>
	public virtual void ShowHitText(float damage, int hitType, bool dead)
	{
		// Create a text explosion.
		GameObject hitTextExplosion = (GameObject)Instantiate(m_hitText, Vector3.zero, Quaternion.identity);

		// Cast up reference.
		HitText hitText = hitTextExplosion.GetComponentInChildren<HitText>();

		// Cast up position to attach text to the tank object.
		hitTextExplosion.transform.parent = transform;

		// Choose the size between two modes.
		if ((hitType == 0 || hitType == 1))
		{
			hitTextExplosion.transform.localScale = new Vector3(4f, 4f, 1f);
			if (!dead)
			{
				// Normal color with least damage.
				hitText.hitText.text = ((int)damage).ToString() + " [7b68ee](" + ((int)(damage * 2)).ToString() + ")[-]";
			}
			else
			{
				// Solid white reddish, bold.
				// Slight blueish tint on message duplication.
				hitText.hitText.text = "[DC143C]" + ((int)damage).ToString() + "[-]" + "[7b68ee](" + ((int)(damage * 2)).ToString() + ")[-]";
				hitTextExplosion.transform.localScale = new Vector3(6f, 6f, 1f);
			}
		}
		// This is the yellow color.
		else if (hitType == 2)
		{
			hitTextExplosion.transform.localScale = new Vector3(4f, 4f, 1f);
			if (!dead)
			{
				// Normal color with least damage.
				hitText.hitText.text = "[ffff00]" + ((int)damage).ToString() + "[-]";
			}
			else
			{
				// Solid white reddish, bold.
				hitText.hitText.text = "[DC143C]" + ((int)damage).ToString() + "[-]";
				hitTextExplosion.transform.localScale = new Vector3(6f, 6f, 1f);
			}
		}
		else
		{
			hitTextExplosion.transform.localScale = new Vector3(6f, 6f, 1f);
			if (!dead)
			{
				// Normal color with most damage.
				hitText.hitText.text = "[ff8c00]" + ((int)damage).ToString() + "[-]";
			}
			else
			{
				// Solid white reddish, bold.
				hitText.hitText.text = "[DC143C]" + ((int)damage).ToString() + "[-]";
			}
		}
		
		Color color = hitText.hitText.color;
		color.a = 1.0f;
		hitText.hitText.color = color;
		hitText.textScale = hitTextExplosion.transform.localScale;
		
		// Set upwards position.
		hitTextExplosion.transform.localPosition = new Vector3(0.0f, 4.5f, -1); 
	}

	/// <summary>
	/// Shows a tutorial text above the tank.
	/// </summary>
	/// <param name="tutorialText">Tutorial text.</param>
	public virtual void ShowHitTextTutorial(string tutorialText)
	{
		// Create a text explosion.
		GameObject hitTextExplosion = (GameObject)Instantiate(m_hitText, Vector3.zero, Quaternion.identity);
		
		// Cast up reference.
		HitText hitText = hitTextExplosion.GetComponentInChildren<HitText>();
		
		// Cast up position to attach text to the tank object.
		hitTextExplosion.transform.parent = transform;
		
		// Choose the size between two modes.
		hitTextExplosion.transform.localScale = new Vector3(6f, 6f, 1f);
		// Solid white reddish, bold.
		hitText.hitText.text =  "[DC143C]" + tutorialText.ToString() + "[-]";
		
		Color color = hitText.hitText.color;
		color.a = 1.0f;
		hitText.hitText.color = color;
		hitText.textScale = hitTextExplosion.transform.localScale;
		
		// Set upwards position.
		hitTextExplosion.transform.localPosition = new Vector3(0.0f, 4.5f, -1); 
	}
	
	/// <summary>
	/// Called when the hit instance is being triggered.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="photonViewID">Photon view I.</param>
	/// <param name="hitType">Hit type.</param>
	/// <param name="shooterName">Shooter name.</param>
	/// <param name="shooterTankName">Shooter tank name.</param>
	[RPC]
	public void OnHit(float damage, int photonViewID, int hitType, string shooterName, string shooterTankName)
	{
		// If view ID is correct.
		if (photonView.viewID == photonViewID)
		{
			// Set the shooter of this tank.
			shooterID = shooterName;

			// Set shooter tank name.
			killerTankName = shooterTankName;

			// Trigger damage.
			Damage(damage);

			// Select what type of track that has been hit.
			switch (hitType)
			{
				// Left side.
				case 0:
					if (PhotonNetwork.connected && photonView.isMine || !PhotonNetwork.connected)
					{
						leftTrackArmor -= damage * 2;
					}
					break;
					// Right side.
				case 1:
					if (PhotonNetwork.connected && photonView.isMine || !PhotonNetwork.connected)
					{
						rightTrackArmor -= damage * 2;
					}
					break;
					// Turret.
				case 2:
					break;
					// Cannon.
				case 3:
					break;
			}
			
			// Indicate dead to the hit messages.
			if (life <= 0 && !photonView.isMine)
			{
				ShowHitText(damage, hitType, true);
			}
			// Indicate alive to the hit message.
			else if (!photonView.isMine)
			{
				ShowHitText(damage, hitType, false);
			}
			
			// If tank is dead.
			if (life <= 0 && !isDead)
			{
				if (PhotonNetwork.connected && photonView.isMine)
				{
					// Iterate thriugh the available client/server sided tank.
					for (int i = 0; i < _Game.lobbyPlayers.Count; i++)
					{
						if (shooterID == _Game.lobbyPlayers[i].photonView.owner.name)
						{
							// Add kill method is triggered at the shooter side only.
							// Method is RPC'ed across all tank instances ans their tank lists.
							_Game.lobbyPlayers[i].photonView.RPC("AddKill", PhotonTargets.All, shooterID, _Game.gameEndTimer);								
							
							for (int j = _Game.players.Count - 1; j >= 0; j--)
							{
								// Verify if matched, player is the owner.
								if (_Game.lobbyPlayers[i].photonView.owner.name == _Game.players[j].photonView.owner.name)
								{
									// Record in anaytics GA.
									GA.API.Design.NewEvent("Kill:" +
									                       _Game.lobbyPlayers[i].GetTankType() + ":" +
									                       _Game.lobbyPlayers[i].GetTier(), 1f, _Game.players[j].position);
									
									break;
								}
							}
							
							// Record in analytics Kissmetrics.
							Dictionary<string, string> userDefinedParameters = new Dictionary<string, string>(); 
							userDefinedParameters.Add("Tank Type", _Game.lobbyPlayers[i].GetTankType());
							userDefinedParameters.Add("Tank Tier", _Game.lobbyPlayers[i].GetTier().ToString());
							AnalyticsManager.LogEvent("Kill", userDefinedParameters);
						}

						// Add death method is triggered on the kieller side then be sent via RPC to other clients.
						_Game.lobbyPlayers[i].photonView.RPC("AddDeath", PhotonTargets.All, photonView.owner.name);
						
						// If this is the owner of the tank.
						if (Account.Instance.userName == _Game.lobbyPlayers[i].photonView.owner.name)
						{
							// Record the kill event.
							Account.Instance.Kill(shooterID, killerTankName, tankName, PhotonNetwork.room.name);
							
							// Record in analytics GA.
							GA.API.Design.NewEvent("Death:" + 
							                       _Game.lobbyPlayers[i].GetTankType() + ":" + 
							                       _Game.lobbyPlayers[i].GetTier(), 1f, position);

							// Record in analytics Kissmetrics.
							Dictionary<string, string> userDefinedParameters = new Dictionary<string, string>(); 
							userDefinedParameters.Add("Tank Type", _Game.lobbyPlayers[i].GetTankType());
							userDefinedParameters.Add("Tank Tier", _Game.lobbyPlayers[i].GetTier().ToString());
							AnalyticsManager.LogEvent("Death", userDefinedParameters);
						}
						
						StartCoroutine( AddMethod(3f, 
						   () =>
						   {
							_Game.UpdateStats();
						}
						));
					}
					
					// This is triggered at the killer side only.
					isDead = true;
				}
				
				// Update the counter of a team.
				_Hud.UpdateTeamScores(_Game.RedWinCount, _Game.BlueWinCount);
			}
		}
		
		// If current player is within the list of this tank.
		if (_Game.player != null && _Game.player.gameObject.activeSelf && _Game.player.name == name)
		{
			// Iterate on the list of available tanks to this client.
			for (int i = 0; i < _Game.players.Count; i++)
			{
				if (PhotonNetwork.connected)
				{
					// If bot dummies are equal to the sender of this message.
					if (_Game.players[i].photonView.owner.name == shooterName)
					{
						// Create an arrow pointing to the enemy tank to be shown direction.
						_Hud.CreateHitIndicator(_Game.players[i].transform.position, shooterName);
					}
				}
			}
		}		
	}

	/// <summary>
	/// Sets the shooter I.
	/// </summary>
	/// <param name="userName">User name</param>
	/// <param name="killerTankName">Killer tank name.</param>
	[RPC]
	public void SetShooterID(string userName, string killerTankName)
	{
		// Cast up the sender as the shooter.
		shooterID = userName;
		
		// Cast up the tank name as the killer.
		this.killerTankName = killerTankName;
		
		// If current player is within the list of this tank.
		if (_Game.player != null && _Game.player.gameObject.activeSelf && _Game.player.name == name)
		{
			// Iterate on the list of available tanks to this client.
			for (int i = 0; i < _Game.players.Count; i++)
			{
				// If bot dummies are equal to the sender of this message.
				if (_Game.players[i].GetBotName() == userName)
				{
					// Create an arrow pointing to the enemy tank to be shown direction.
					_Hud.CreateHitIndicator(_Game.players[i].transform.position, userName);
				}
			}
		}
	}
	
	/// <summary>
	/// Shoot shakes the camera view if its the right tank.
	/// </summary>
	public virtual void Shoot()
	{
		Player checkPlayer = this as Player;
		if (checkPlayer != null)
		{
			checkPlayer.shake = 0.5f;
		}

		// Update the time fired.
		lastTimeShoot = Time.time;

		// Fire direction.
		lastShootDir = cannon.forward;

		// If the fire is coming from a multiplayer session.
		if (PhotonNetwork.connected)
		{	
			// Refill stack.
			_Game.projectilePool.CleanProjectileList();

			// Get the list of spawned projectile this is not inactive.
			List<Ball> spawned = _Game.projectilePool.GetProjectiles();

			// Iterate on the list of projectile to be spawned.
			for (int i = 0; i < spawned.Count; i++)
			{
				// If the selected projectile is not playing then it is set to be used.
				if (spawned[i] != null && spawned[i].photonView != null && spawned[i].photonView.isMine && 
				    !spawned[i].gameObject.activeSelf && spawned[i] != null)
				{
					// Set to be spawned.
					_Game.photonView.RPC("EnableProjectile", PhotonTargets.All, cannon.transform.position, cannon.rotation, fireSpeed / 3f, fireRange, spawned[i].photonView.viewID);

					// Update the spot to relocate using the moving tank.
					spawned[i].oldPos = cannon.position;

					// Name the space shooter.
					spawned[i].name = photonView.owner.ToString() + "Bullet";

					// Set the shooter.
					spawned[i].shooter = checkPlayer;
					
					// Set the aiming direction.
					spawned[i].SetShootingDirection(cannon.forward);
					
					// Set its speed.
					spawned[i].SetSpeed(fireSpeed / 3f);
					
					// Set the damage.
					spawned[i].SetDamage(damage);

					// Set the range.
					spawned[i].SetRange(fireRange);
					
					break;
				}
			}
		}
		// If the fire is coming from a single player client.
		else if (!PhotonNetwork.connected)
		{
			// Create a projectile object instance.
			Ball bullet = (Ball)Instantiate(_Game.bulletObject, firePoint.position, firePoint.rotation);

			// Set the start position.
			bullet.oldPos = cannon.position;

			// Test for player.
			if (this is Player)
			{
				// Set name.
				bullet.name = name + "Bullet";
			}
			
			// Set the shooter.
			bullet.shooter = this;
			
			// Set the aiming direction.
			bullet.SetShootingDirection(cannon.forward);
			
			// Set its speed.
			bullet.SetSpeed(fireSpeed / 3f);
			
			// Set the damage.
			bullet.SetDamage(damage);

			// Set the range.
			bullet.SetRange(fireRange);
		}
	}

	/// <summary>
	/// Sets the bot I.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void SetBotID(int id)
	{
		botID = id;
	}

	/// <summary>
	/// Gets the bot I.
	/// </summary>
	/// <returns>The bot I.</returns>
	public int GetBotID()
	{
		return botID;
	}

	/// <summary>
	/// Gets the name of the bot.
	/// </summary>
	/// <returns>The bot name.</returns>
	public string GetBotName()
	{
		return botName;
	}

	/// <summary>
	/// Initialize audio.
	/// </summary>
	public void InitAudio()
	{
	}

	/// <summary>
	/// Handles simple shake on shooting.
	/// </summary>
	public void UpdateShootShake()
	{
		// If the shot has just been fired
		float time = (1f - (Time.time - lastTimeShoot));
		if (time > 0f)
		{
			// Shake.
			float value = Mathf.Sin((Time.time - lastTimeShoot) * 10f) * time * 3;

			// Only local perspective to be shaked.
			if (this is Player && (this as Player).fps == true)
				camera.transform.localRotation = Quaternion.AngleAxis(value, Vector3.left);
		}
	}

	/// <summary>
	/// Update audio.
	/// </summary>
	public void UpdateAudio()
	{
		// If the enable switch of sound is up.
		if (_Game.enableSound)
		{
			// Determine the folder search string based on the tank class. 
			if (soundPrefix == null)
			{
				switch (classType)
				{
				case "Light Tank":
					soundPrefix = "LT_";
					soundMultiplier = 0.9f;
					break;

				case "Medium Tank":
					soundPrefix = "Medium_";
					soundMultiplier = 1.15f;
					break;

				case "Heavy Tank":
					soundPrefix = "Heavy_";
					soundMultiplier = 1.15f;
					break;
				}
			}

			// The tank should not be slideing in order to yield idle sound.
			float vel = velocity.magnitude * (groundedTime < 0.1f && !(this is Bot) ? 0 : 1);
			if (!engineStarted && !engineRunning && vel < velMinThreshold)
			{
				// Stop engine running.
				SoundManager.Instance.FadeOut(name + " " + soundPrefix + "EngRunning01");

				// Play engine idle sound.
				SoundManager.Instance.PlayClip(soundPrefix + "EngStationary01", transform, true, 0.1f, 1.0f, true, false);

				// Player engine stop sound.
				SoundManager.Instance.PlayClip(soundPrefix + "EngDies01", transform, false, 0.1f * soundMultiplier, 1.0f, true);

				// Engine has been started.
				engineStarted = true;
			}

			// If current velocity is greater than the 1/4 of max threshold, engine roaring sound is yielded.
			if (engineStarted && !engineRunning && vel >= velMaxThreshold / 4f)
			{
				// Stop idle sound.
				SoundManager.Instance.FadeOut(name + " " + soundPrefix + "EngStationary01");
				SoundManager.Instance.PlayClip(soundPrefix + "EngRunning01", transform, true, 0.1f * soundMultiplier, 1.0f, true, false);
				SoundManager.Instance.PlayClip(soundPrefix + "EngRev0" + UnityEngine.Random.Range(1, 4), transform, false, 0.1f * soundMultiplier, 1.0f, true, false);
				
				// Engine started.
				engineRunning = true;
			}
			else if (engineStarted && engineRunning && vel < velMaxThreshold / 4f)
			{
				// Stop running sound.
				SoundManager.Instance.FadeOut(name + " " + soundPrefix + "EngRunning01");

				// Indicate engine is off.
				SoundManager.Instance.PlayClip(soundPrefix + "EngDies01", transform, false, 0.1f, 1.0f, true);

				// Engine idle sound.
				SoundManager.Instance.PlayClip(soundPrefix + "EngStationary01", transform, true, 0.1f, 1.0f, true, false);
				
				// Engine not yet spinning.
				engineRunning = false;
			}
		}
	}
	
	/// <summary>
	/// Gets the spot fade.
	/// </summary>
	/// <returns><c>true</c>, if the icon is being faded out <c>false</c> otherwise.
	/// If true this while disappear from the map.</returns>
	public bool GetSpotFade()
	{
		return spotFade;
	}

	/// <summary>
	/// Sets player name.
	/// </summary>
	/// <param name="playerName">Player name.</param>
	public void SetPlayerName(string playerName)
	{
		this.playerName = playerName;
	}

	/// <summary>
	/// Gets player name.
	/// </summary>
	/// <returns>The player name.</returns>
	public string GetPlayerName()
	{
		return playerName;
	}

	/// <summary>
	/// Resets the tank.
	/// </summary>
	public void ResetTank()
	{
		if (this is Player)
		{

		}
		else if (this is Bot)
		{
			
		}
	}
}
