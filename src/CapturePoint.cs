/*
 * Runs a capture zone that changes owner between the red and blue teams. Each frame it counts the
 * living players within m_radius, dividing them by whether their red flag matches the point's own.
 * From those counts it sets isBeingCaptured, refills health while only the owning team is present,
 * and hands the point to the other team once health is at or below zero. The "being captured"
 * toggle and the enter and exit warnings are sent once per change, guarded by three flags that
 * Update and the trigger callbacks share. Offline it calls Game directly; online only the master
 * client sends them as RPCs to all players.
 */
using UnityEngine;

public class CapturePoint : Node {
	
	/// <summary>
	/// Material colours for team battle, chosen by red in Initialise.
	/// </summary>
	private Color redColor = new Color(0.26666668f, 0.043137256f, 0.043137256f, 1f);
	private Color blueColor = new Color(0.05490196f, 0.23137255f, 0.3764706f, 1f);
	
	//Used in several places to determine where the colour should be
	public bool red;
	
	/// <summary>
	/// True only while players who do not match the point's team are inside and none who match it
	/// are.
	/// </summary>
	public bool isBeingCaptured;
	public bool baseRed;
	public float health;
	public float baseHealth;
	
	/// <summary>
	/// Zone radius in world units; Start sets it to 28.
	/// </summary>
	public float m_radius;
	
	/// <summary>
	/// These two flags flip together, so enter and exit warnings alternate and neither is repeated
	/// back to back.
	/// </summary>
	private bool captureEnterSent;
	private bool captureExitSent;
	
	public bool alliesInArea, enemiesInArea;
	
	/// <summary>
	/// Set after CaptureToggle is sent with true, and cleared once the matching false is sent.
	/// </summary>
	private bool captureTextSent;
	private bool initialised;
	
	/// <summary>
	/// Fixes the defaults before the game mode is known; Initialise replaces baseHealth once _Game
	/// is available.
	/// </summary>
	public override void Start() {

		renderer.enabled = true;

		captureEnterSent = captureExitSent = captureTextSent = false;
		alliesInArea = enemiesInArea = isBeingCaptured = false;
		
		m_radius = 28;
		health = baseHealth = 40; //How long it takes to capture the point (or lose the capture entirely)
		
		initialised = false;

		// Records the starting owner so ResetHealth can give the point back to it.
		baseRed = red;
	}
	
	public void Update() {
		if (_Game != null) {
			if (!initialised) { Initialise(); }
			// If both mode flags are set, team battle wins.
			if (_Game.teamBattle) {
				UpdateTeamBattle();
			} else if (_Game.kingOfTheHill) {
				UpdateKingOfTheHill();
			}
		}
	}
	
	private void UpdateTeamBattle() {
		// These are counted relative to the point's owner, not to a team colour: "red" means
		// players whose red flag matches this point's red.
		int numberOfRedInArea = 0;
		int numberOfBlueInArea = 0;
		
		if(_Game  != null) {
			if (!_Game.win && _Game.players != null) {
				for(int i = 0; i < _Game.players.Count; ++i) {
					if(_Game.players[i] != null) {
						if(_Game.players[i].alive) {
							// Compares squared distances to skip a square root; with radius 28 a
							// player counts when the squared offset is at most 784.
							if(Vector3.SqrMagnitude(_Game.players[i].position - this.position) <= m_radius * m_radius) {
								if(_Game.players[i].red == red) {
									numberOfRedInArea++;
								} else {
									numberOfBlueInArea++;
								}
							}
						}
					}
				}
			}
			
			// When the game is won the loop is skipped, so both counts stay zero and both flags
			// become false.
			alliesInArea = (numberOfRedInArea != 0);
			enemiesInArea = (numberOfBlueInArea != 0);
				
			if(_Game.teamBattle) {
				if(numberOfRedInArea == 0 && numberOfBlueInArea == 0) {
					isBeingCaptured = false;
					
					// Online, a client that is not the master sends nothing and leaves its flags
					// alone, so only the master's flags track what was broadcast.
					if(!PhotonNetwork.connected) {
						if(captureTextSent){
							_Game.CaptureToggle(red, false, health);
							captureTextSent = false;
						}
						
						if(!captureExitSent && !enemiesInArea) {
							_Game.CapturePointWarning(red, false);
							captureEnterSent = false;
							captureExitSent = true;
						}
					}
					
					if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
						if(captureTextSent) {
							_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
							captureTextSent = false;
						}
						
						if(!captureExitSent && !enemiesInArea) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, false);
							captureEnterSent = false;
							captureExitSent = true;
						}
					}
				}
				// Capture only progresses when more than one player is in the game, both teams
				// have players, and nobody has won yet.
				if (numberOfRedInArea == 0 && numberOfBlueInArea != 0  && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
					isBeingCaptured = true;
					
					if(!captureTextSent) {
						if(PhotonNetwork.isMasterClient && PhotonNetwork.connected) {
							_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, true, health);
							captureTextSent = true;
						}else if (!PhotonNetwork.connected){
							_Game.CaptureToggle(red, true, health);
							captureTextSent = true;
						}
					}
					
					// The enter warning only goes out when no owner-side player is present, and it
					// clears captureExitSent so the next exit can be announced.
					if(!captureEnterSent && !alliesInArea) {
						if(PhotonNetwork.isMasterClient && PhotonNetwork.connected) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, true);
							captureEnterSent = true;
							captureExitSent = false;	
						}else if (!PhotonNetwork.connected){
							_Game.CapturePointWarning(red, true);
							captureEnterSent = true;
							captureExitSent = false;
						}
					}
				} else if (numberOfRedInArea != 0 && numberOfBlueInArea == 0  && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
					// Health refills by frame time, so going from 20 back to 40 takes about 20
					// seconds with only owners inside; the clamp below caps it at baseHealth.
					health += Time.deltaTime;
					isBeingCaptured = false;
					
					if(captureTextSent) {
						if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
							_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
							captureTextSent = false;
						} else if(!PhotonNetwork.connected) {
							_Game.CaptureToggle(red, false, health);
							captureTextSent = false;
						}
					}
					
					if(!captureExitSent && !enemiesInArea) {
						if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, false);
							captureEnterSent = false;
							captureExitSent = true;
						} else if(!PhotonNetwork.connected) {
							_Game.CapturePointWarning(red, false);
							captureEnterSent = false;
							captureExitSent = true;
						}
					}
				}
				
				// Runs every frame whoever is inside, so any drop to zero or below flips ownership
				// at once.
				if(health <= 0) {
					if(captureTextSent) {
						if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
							_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
							captureTextSent = false;
						} else if(!PhotonNetwork.connected) {
							_Game.CaptureToggle(red, false, health);
							captureTextSent = false;
						}
					}
					// After the flip, players who were counted as enemies now count as owners on
					// the next frame.
					red = red ? false : true; //Capture point captured by other team
					health = baseHealth;
					isBeingCaptured = false;
				} else if (health >= baseHealth) {
					health = baseHealth;
				}
			}
		}
	}
	/// <summary>
	/// Uses the same counting, messaging and ownership flip as UpdateTeamBattle; the mode differs
	/// only in the 60-second health and grey colour set by Initialise.
	/// </summary>
	private void UpdateKingOfTheHill() {
		int numberOfRedInArea = 0;
		int numberOfBlueInArea = 0;
		
		if(_Game != null) {
			if (!_Game.win && _Game.players != null) {
				for(int i = 0; i < _Game.players.Count; ++i) {
					if(_Game.players[i] != null) {
						if(_Game.players[i].alive) {
							if(Vector3.SqrMagnitude(_Game.players[i].position - this.position) <= m_radius * m_radius) {
								if(_Game.players[i].red == red) {
									numberOfRedInArea++;
								} else {
									numberOfBlueInArea++;
								}
							}
						}
					}
				}
			}
			alliesInArea = (numberOfRedInArea != 0);
			enemiesInArea = (numberOfBlueInArea != 0);

		}

		if (_Game.kingOfTheHill) {
			if(numberOfRedInArea == 0 && numberOfBlueInArea == 0) {
				isBeingCaptured = false;
				
				if(!PhotonNetwork.connected) {
					if(captureTextSent){
						_Game.CaptureToggle(red, false, health);
						captureTextSent = false;
					}
					
					if(!captureExitSent && !enemiesInArea) {
						_Game.CapturePointWarning(red, false);
						captureEnterSent = false;
						captureExitSent = true;
					}
				}
				
				if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
					if(captureTextSent) {
						_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
						captureTextSent = false;
					}
					
					if(!captureExitSent && !enemiesInArea) {
						_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, false);
						captureEnterSent = false;
						captureExitSent = true;
					}
				}
			}
			if (numberOfRedInArea == 0 && numberOfBlueInArea != 0  && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
				isBeingCaptured = true;
				
				if(!captureTextSent) {
					if(PhotonNetwork.isMasterClient && PhotonNetwork.connected) {
						_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, true, health);
						captureTextSent = true;
					}else if (!PhotonNetwork.connected){
						_Game.CaptureToggle(red, true, health);
						captureTextSent = true;
					}
				}
				
				if(!captureEnterSent && !alliesInArea) {
					if(PhotonNetwork.isMasterClient && PhotonNetwork.connected) {
						_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, true);
						captureEnterSent = true;
						captureExitSent = false;	
					}else if (!PhotonNetwork.connected){
						_Game.CapturePointWarning(red, true);
						captureEnterSent = true;
						captureExitSent = false;
					}
				}
			} else if (numberOfRedInArea != 0 && numberOfBlueInArea == 0  && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
				health += Time.deltaTime;
				isBeingCaptured = false;
				
				if(captureTextSent) {
					if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
						_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
						captureTextSent = false;
					} else if(!PhotonNetwork.connected) {
						_Game.CaptureToggle(red, false, health);
						captureTextSent = false;
					}
				}
				
				if(!captureExitSent && !enemiesInArea) {
					if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
						_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, false);
						captureEnterSent = false;
						captureExitSent = true;
					} else if(!PhotonNetwork.connected) {
						_Game.CapturePointWarning(red, false);
						captureEnterSent = false;
						captureExitSent = true;
					}
				}
			}
			
			if(health <= 0) {
				if(captureTextSent) {
					if(PhotonNetwork.connected && PhotonNetwork.isMasterClient) {
						_Game.photonView.RPC("CaptureToggle", PhotonTargets.All, red, false, health);
						captureTextSent = false;
					} else if(!PhotonNetwork.connected) {
						_Game.CaptureToggle(red, false, health);
						captureTextSent = false;
					}
				}
				red = red ? false : true; //Capture point captured by other team
				health = baseHealth;
				isBeingCaptured = false;
			} else if (health >= baseHealth) {
				health = baseHealth;
			}
		}
	}
	
	/// <summary>
	/// Gives ownership back to the team recorded in Start, not the team holding the point now.
	/// </summary>
	public void ResetHealth() {
		//Resets the capture point, called when player respawns
		health = baseHealth;
		isBeingCaptured = false;
		red = baseRed;
	}
	
	/// <summary>
	/// Sends the enter warning as soon as the physics trigger fires, before Update's distance
	/// check. It sets the same captureEnterSent flag, so Update does not send the warning again.
	/// </summary>
	private void OnTriggerEnter(Collider otherCollider) {
		if(_Game != null) {
			if(!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
				if(_Game.teamBattle && otherCollider.transform.root.gameObject.CompareTag("Player")) {
					
					// The player's team is read from the Shared component on the collider's root
					// object, and alliesInArea comes from the most recent Update.
					if(otherCollider.transform.root.GetComponent<Shared>().red != red && !captureEnterSent && !alliesInArea && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
						
						if(PhotonNetwork.connected) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, true);
						} else {
							_Game.CapturePointWarning(red, true);
						}
						captureEnterSent = true;
						captureExitSent = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Repeats the enter check on every physics step so the warning still goes out if its
	/// conditions become true while an opposing player is already inside.
	/// </summary>
	private void OnTriggerStay(Collider otherCollider) {
		if(_Game != null) {
			if(!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
				if(_Game.teamBattle && otherCollider.transform.root.gameObject.CompareTag("Player")) {
					if(otherCollider.transform.root.GetComponent<Shared>().red != red && !captureEnterSent && !alliesInArea && _Game.playersCount > 1 && !_Game.win && _Game.redPlayerCount != 0 && _Game.bluePlayerCount != 0) {
						
						if(PhotonNetwork.connected) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, true);
						} else {
							_Game.CapturePointWarning(red, true);
						}
						captureEnterSent = true;
						captureExitSent = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Sends the exit warning when an opposing player leaves and the last Update found no enemies
	/// remaining. Unlike enter, it does not require both teams to have players.
	/// </summary>
	private void OnTriggerExit(Collider otherCollider) {
		if(_Game != null) {
			if(!PhotonNetwork.connected || (PhotonNetwork.connected && PhotonNetwork.isMasterClient)) {
				if(_Game.teamBattle && otherCollider.transform.root.gameObject.CompareTag("Player")) {
					if(otherCollider.transform.root.GetComponent<Shared>().red != red && !captureExitSent && !enemiesInArea && !_Game.win) {
						
						if(PhotonNetwork.connected) {
							_Game.photonView.RPC("CapturePointWarning", PhotonTargets.All, red, false);
						} else {
							_Game.CapturePointWarning(red, false);
						}
						captureExitSent = true;
						captureEnterSent = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Writes one colour to all four shader colour properties so the whole material shows the
	/// owner's tint.
	/// </summary>
	public void ChangeColor(Color color) {
		renderer.material.SetColor("_Color", color);
		renderer.material.SetColor("_SpecColor", color);
		renderer.material.SetColor("_Emission", color);
		renderer.material.SetColor("_ReflectColor", color);
	}
	
	/// <summary>
	/// Called from the first Update where _Game is present, because the mode flags are needed. King
	/// of the hill turns the point grey with 60 health; team battle resets to 40 and uses the
	/// owner's colour. If neither mode is set, no colour changes but the point still counts as
	/// initialised.
	/// </summary>
	private void Initialise() {
		if(_Game.kingOfTheHill) {
			ChangeColor(UnityEngine.Color.gray);
			health = baseHealth = 60;
		} else if(_Game.teamBattle) {
			health = baseHealth = 40;
			if(red) {
				ChangeColor(redColor);
			} else {
				ChangeColor(blueColor);
			}
		}
		
		initialised = true;
	}
}
