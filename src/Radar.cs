/*
 * Draws a circular minimap in a Unity scene: a terrain texture window that scrolls and turns with
 * the local player, plus one marker sprite per player placed relative to that player. Start picks
 * the map material by loaded level name and finds the terrain. Update runs a throttled pass that
 * finds the Game, terrain and local player if missing, then adds, moves, hides, re-skins and
 * destroys markers. CleanRadar ends each pass by pruning expired or departed markers. The marker
 * dictionary keyed by player name and the list of dead names are shared by all of these steps.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

[System.Serializable]
public class Radar : MonoBehaviour {
    public UIAtlas radarAtlas;
    public Material radarMaterial;
    public UITexture radarTexture;
    public Texture currentMapTexture;

    // world data
    private Terrain terrain;
    private TerrainData terrainData;
    private T4MObjSC T4MTerrain;

    // radar dots
    public GameObject radarPanel;
    public GameObject radarSpritePrefab;
    private float updateTimer;
    /// <summary>
    /// Seconds between radar passes. Update resets its timer to zero rather than subtracting, so
    /// 0.04 gives at most about 25 passes a second, and any overshoot past 0.04 is dropped instead
    /// of carried into the next pass.
    /// </summary>
    private float maxUpdateFrequency = 0.04f; //The bigger the slower the radar updates the positions
    /* Player Data */
    private Shared myPlayer;
    /// <summary>
    /// Player count seen on the last join scan; Update repeats that scan only when the current
    /// count differs from this value.
    /// </summary>
    private int lastPlayerCount;
    private bool deathMatch;
    private bool onRedTeam;
    /// <summary>
    /// World-unit radius around the local player inside which markers are shown. Start overwrites
    /// any Inspector value with 120, and both the marker scaling in FindRadarPosition and the
    /// texture window in CalculateTextureRect are derived from it.
    /// </summary>
    public float radarWorldRange; //This is the maximum disctance of visibility of our map to the center

    // maps
    public Material desertMaterial;
    public Material hillsideMaterial;
    public Material earlyfrostMaterial;
    public Material tutorialMaterial;
    public Material ravineMaterial;

    /// <summary>
    /// Maps each player name to its marker component. Wherever this code destroys a marker's
    /// GameObject, it also removes the key in the same step.
    /// </summary>
    private Dictionary<string, Radarpoint> radarID; // dictionary for id lookup
    /// <summary>
    /// Names of players whose markers stay pinned where they died. While a name is listed, its
    /// marker survives the stale-marker sweep in Update until its death timer runs out or the
    /// player is alive again.
    /// </summary>
    private List<string> deadPlayerNames;
    private Game game;

    #region Radar Show/Hide Methods

    /// <summary>
    /// Instantiates a marker under the radar panel with unit scale at the panel origin and
    /// registers it by name. Dictionary.Add throws on a duplicate key, so each caller first checks
    /// ContainsKey. Team 1 gets the red sprite and team 0 the blue one; any other value, such as
    /// the -1 passed in death match, also gets red. Update can later swap this sprite for a friend,
    /// enemy, own-player or death sprite.
    /// </summary>
    public void AddRadarPoint(string userName, int team) {
        GameObject rp = (GameObject) Instantiate(radarSpritePrefab, Vector3.zero, Quaternion.identity);
        rp.transform.parent = radarPanel.transform;
        rp.transform.localScale = Vector3.one;
        rp.transform.localPosition = Vector3.zero;
        radarID.Add(userName, rp.GetComponent<Radarpoint>());

        if (team == 1)
        {
            radarID[userName].SetTexture("RadarRedPlayer");
        }
        else if (team == 0)
        {
            radarID[userName].SetTexture("RadarBluePlayer");
        }
        else
        {
            radarID[userName].SetTexture("RadarRedPlayer");
        }

    }

    #endregion

    #region Radar Set Up

    // Use this for initialization
    private void Start() {
        // Sets the material on the atlas referenced by the prefab's sprite, so markers
        // instantiated later, which refer to that same atlas, draw with the radar material.
        radarSpritePrefab.GetComponent<UISprite>().atlas.spriteMaterial = this.radarMaterial;

        //Check to see what terrain is being used
        this.terrain = (Terrain) FindObjectOfType(typeof (Terrain));

        // if terrain exists, get its data
        if (this.terrain != null) {
            this.terrainData = this.terrain.terrainData;
        }
        // Both terrain kinds are looked up; when a T4M object exists, CalculateTextureRect prefers
        // it over TerrainData.
        this.T4MTerrain = (T4MObjSC) FindObjectOfType(typeof (T4MObjSC));

        this.radarID = new Dictionary<string, Radarpoint>();
        this.deadPlayerNames = new List<string>();
        this.lastPlayerCount = 0;
        // Replaces whatever range was set in the Inspector.
        this.radarWorldRange = 120;

        // Level names are tested with Contains in this order, and the first match wins. A level
        // matching none keeps the texture's existing material. The tutorial level deactivates this
        // whole object, which stops Update from running there.
        if (Application.loadedLevelName.Contains("TB_HillSide")) {
            this.radarTexture.material = this.hillsideMaterial;
            this.radarTexture.mainTexture = this.hillsideMaterial.mainTexture;
        } else if (Application.loadedLevelName.Contains("TB_DesertSquare")) {
            this.radarTexture.material = this.desertMaterial;
            this.radarTexture.mainTexture = this.desertMaterial.mainTexture;
        } else if (Application.loadedLevelName.Contains("TB_EarlyFrost")) {
            this.radarTexture.material = this.earlyfrostMaterial;
            this.radarTexture.mainTexture = this.earlyfrostMaterial.mainTexture;
        }
		else if (Application.loadedLevelName.Contains("TutorialMission")) {
            this.gameObject.SetActive(false);
        }
		else if (Application.loadedLevelName.Contains("Ravine")) {
            this.radarTexture.material = this.ravineMaterial;
            this.radarTexture.mainTexture = this.ravineMaterial.mainTexture;
        }

        this.onRedTeam = false;
        this.game = (Game) FindObjectOfType(typeof (Game));

        if (this.game != null) {
            deathMatch = this.game.deathMatch;
        } else {
            deathMatch = false;
        }

        // Fallback for when no Terrain component was found; terrainData stays null unless
        // FindObjectOfType returns a loaded TerrainData.
        if(this.terrainData == null) {
			this.terrainData = (TerrainData) FindObjectOfType(typeof (TerrainData));
        }
    }

    #endregion

    #region Main Radar Loop

    /// <summary>
    /// The throttled main pass. Missing references are retried on each pass because the Game,
    /// terrain and local player may only appear after Start. Without a Game the pass stops early,
    /// and tutorial games skip all marker work.
    /// </summary>
    private void Update() {
        updateTimer += Time.deltaTime;
        if (updateTimer >= maxUpdateFrequency) {
            updateTimer = 0;
            // get game object if missing
            if(this.game == null) {
                this.game = (Game) FindObjectOfType(typeof (Game));
                if (this.game != null) {
                    deathMatch = this.game.deathMatch;
                } else {
                    Debug.Log("Game was null");
                    // Returning here skips all marker updates until a Game exists. The timer has
                    // already been reset, so the next attempt comes one interval later.
                    return;
                }
            }



            // get world data if missing
            if(this.terrain == null && this.T4MTerrain == null) {
                this.terrain = (Terrain) FindObjectOfType(typeof (Terrain));
                if (this.terrain != null) {
                    this.terrainData = this.terrain.terrainData;
                }
                this.T4MTerrain = (T4MObjSC) FindObjectOfType(typeof (T4MObjSC));
            }

            // get our own player if missing
            if(this.myPlayer == null && this.game != null) {
                this.myPlayer = this.game.player;
                if(this.myPlayer != null) {
                    this.onRedTeam = this.myPlayer.red;
                }
            }

            // update map material to match our position
            if((this.terrainData != null || this.T4MTerrain != null) && this.myPlayer != null) {
                // Scrolls and turns the map texture on each pass. This is skipped until some
                // terrain and the local player are known, because the texture window is centred on
                // the player's position.
                this.CalculateTextureRect();
            }

            if(this.game != null && !this.game.tutorial) {
                // try to set our own player if it wasn't ready last update
                if(this.game != null && myPlayer == null && this.game.player != null && this.game.player.gameObject.activeSelf) {
                    this.myPlayer = this.game.player;
                    if(this.myPlayer != null) {
                        this.onRedTeam = this.myPlayer.red;
                    }
                }

                // remove players from radar
                if (this.myPlayer == null && radarID != null) {
                    // With no local player there is no centre to place markers around, so the
                    // marker of every listed player is destroyed. The join scan and spot checks
                    // recreate markers later.
                    for(int i = this.game.players.Count-1; i >= 0; --i) {

                        if(this.game.players[i].GetPlayerName() != null && radarID.ContainsKey(this.game.players[i].GetPlayerName())) {
                            Destroy(radarID[this.game.players[i].GetPlayerName()].gameObject);
                            radarID.Remove(this.game.players[i].GetPlayerName());
                        }

                    }
                }

                // check for new players
				if(this.game != null && this.game.players.Count != this.lastPlayerCount) {
                    for(int i = 0; i < this.game.players.Count; ++i) {
                        if (game.deathMatch) {
                            if(this.game.players[i].GetPlayerName() != null && !this.radarID.ContainsKey(this.game.players[i].GetPlayerName())) {
                                this.AddRadarPoint(this.game.players[i].GetPlayerName(), -1);
                            }
                        } else {
                            int teamID = 0;
                            if (this.game.players[i].red) {
                                teamID = 1;
                            } else {
                                teamID = 0;
                            }
                            if(this.game.players[i] != null && this.game.players[i].GetPlayerName() != null && this.game.players[i].GetPlayerName() != null && !this.radarID.ContainsKey(this.game.players[i].GetPlayerName())) {
                                this.AddRadarPoint(this.game.players[i].GetPlayerName(), teamID);
                            }
                        }
                    }
                    // When more markers exist than the previous count, some may belong to players
                    // who left. The keys are copied into a new list because removing from a
                    // dictionary while enumerating its keys throws. Example: last count 2 with
                    // players A and C; now players A, B and D join the scan, giving markers A, B,
                    // C, D. Since 2 is less than 4, the sweep runs, and C, which is neither listed
                    // nor dead, is destroyed.
                    if(this.lastPlayerCount < this.radarID.Count) {
                        // Markers of players that are gone (and not fading out as dead) are removed.
                        foreach(string markerName in new List<string>(this.radarID.Keys)) {
                            if(!this.game.players.Exists(p => p != null && p.GetPlayerName() == markerName) && !this.deadPlayerNames.Contains(markerName)) {
                                Destroy(this.radarID[markerName].gameObject);
                                this.radarID.Remove(markerName);
                            }
                        }
                    }
                    this.lastPlayerCount = this.game.players.Count;
                  
                }

                // update each player position
                if (this.radarID != null)
                {
                    // Runs the per-player steps from last player to first: range check and
                    // placement, spot visibility, sprite choice, and removal of expired death
                    // markers.
                    for(int i = this.game.players.Count-1; i >= 0; --i)
                    {
                        /* Is on Range */
                        if(this.IsOnRange(this.game.players[i].transform.position))
                        {
                            /* Position Setting */
                            if(this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName())) {
                                
                                // For a living player, the marker is turned by the player's cannon
                                // heading relative to the local camera, rounded to whole degrees,
                                // and placed at the player's current position on z -2.1. A name
                                // still in the dead list is taken off it once the player is alive
                                // again.
                                if(this.game.players[i].life > 0)
                                {
                                    float angleInDegrees = Mathf.RoundToInt(this.GetRotationAngle(this.game.players[i].cannon.forward));
                                    Quaternion rotation = Quaternion.AngleAxis(angleInDegrees, Vector3.forward);
                                    this.radarID[this.game.players[i].GetPlayerName()].transform.rotation = rotation;

                                    Vector2 newPos = this.FindRadarPosition(this.game.players[i].position);

                                    this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition = new Vector3(newPos.x, newPos.y, -2.1f);

                                    if( this.deadPlayerNames.Contains(this.game.players[i].GetPlayerName()) ) {
                                        this.deadPlayerNames.Remove(this.game.players[i].GetPlayerName());
                                    }
                                } else {
                                    // For a dead player, the marker is levelled and pinned. The
                                    // last position is captured only once, guarded by
                                    // GetLastPosSet, and the name joins the dead list at that same
                                    // moment, so it is added once per marker.
                                    float angleInDegrees = 0;
                                    Quaternion rotation = Quaternion.AngleAxis(angleInDegrees, Vector3.forward);
                                    this.radarID[this.game.players[i].GetPlayerName()].transform.rotation = rotation;

                                    if(!this.radarID[this.game.players[i].GetPlayerName()].GetLastPosSet()) {
                                        this.radarID[this.game.players[i].GetPlayerName()].SetLastPosition(this.game.players[i].position);
                                        this.deadPlayerNames.Add(this.game.players[i].GetPlayerName());
                                    }

                                    /*
                                     * If the plane is out of the world and the positions set
                                     * Then use the last position for this plane
                                     */
                                    Vector2 newPos = this.FindRadarPosition(this.radarID[this.game.players[i].GetPlayerName()].GetLastPosition()); 

                                    this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition = new Vector3(newPos.x, newPos.y, -2.1f);
                                }

                                // Re-places every pinned dead marker from its stored world
                                // position. The result depends on the local player's current
                                // position and camera, so it must be recomputed as they move. This
                                // loop runs once for each in-range player that has a marker.
                                for(int k = 0; k < this.deadPlayerNames.Count; ++k) {
                                    if(this.radarID.ContainsKey(this.deadPlayerNames[k])) {
                                        float angleInDegrees = 0;
                                        Quaternion rotation = Quaternion.AngleAxis(angleInDegrees, Vector3.forward);
                                        this.radarID[this.deadPlayerNames[k]].transform.rotation = rotation;

                                        Vector2 newPos = this.FindRadarPosition(this.radarID[this.deadPlayerNames[k]].GetLastPosition());

                                        this.radarID[this.deadPlayerNames[k]].transform.localPosition = new Vector3(newPos.x, newPos.y, -2.1f);
                                    }    
                                }
                            }

                            /* Add Player Spot*/
                            if((this.game.players[i].red == this.onRedTeam || ((this.game.players[i].red != this.onRedTeam) && (this.game.players[i].spotted) || ( this.myPlayer.GetPlayerName() == this.game.players[i].GetPlayerName() ))))
                            {
                                /* Add Player Dot */
                                if(this.game.players[i].GetPlayerName() != null && !this.radarID.ContainsKey(this.game.players[i].GetPlayerName())) {
                                    // Reached when the player shares the local team flag, is
                                    // spotted, or is the local player (&& binds tighter than ||).
                                    // A name without a marker gets one here, red for team 1 and
                                    // blue otherwise, and a hidden marker is re-enabled just
                                    // below.
                                    int teamId = 0;
                                    if (this.game.players[i].red) {
                                        teamId = 1;
                                    } else {
                                        teamId = 0;
                                    }
                                    this.AddRadarPoint(this.game.players[i].GetPlayerName(), teamId);
                                }

                                /* Enable Radar Dot*/
                                if(this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && !this.radarID[this.game.players[i].GetPlayerName()].gameObject.activeSelf) {
                                    this.radarID[this.game.players[i].GetPlayerName()].gameObject.SetActive(true);
                                }
                            }

                            /* See if the spot is fading now*/
                            if(this.game.players[i].GetSpotFade())
                            {
                                // While a spot fades, the marker is hidden once the player's plane
                                // colour alpha reaches zero or below. The local player's own
                                // marker is never hidden this way. The marker is deactivated
                                // rather than destroyed, so the spot check above can show it
                                // again.
                                if(this.game.players[i].plane.color.a <= 0 && this.myPlayer.GetPlayerName() != this.game.players[i].GetPlayerName() && ( this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && this.radarID[this.game.players[i].GetPlayerName()].gameObject.activeSelf)) {
                                    this.radarID[this.game.players[i].GetPlayerName()].gameObject.SetActive(false);
                                }
                            }

                        /* On Far Off Range */
                        } else {
                            if(this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && this.radarID[this.game.players[i].GetPlayerName()].gameObject.activeSelf) {
                                // Beyond radarWorldRange, markers are deactivated but kept in the
                                // dictionary with their sprite and death state.
                                this.radarID[this.game.players[i].GetPlayerName()].gameObject.SetActive(false);
                            }
                        }

                        /* Update Player Textures*/
                        if( this.game.players[i].life <= 0 && this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName())
                                && !this.radarID[this.game.players[i].GetPlayerName()].GetDeath() )
                        {
                            // The death is marked once per marker, guarded by GetDeath. Timers are
                            // then set for every dead marker that lacks one: online from each
                            // lobby player's last spawn timer plus 2, offline from each bot
                            // dummy's. A timer is set only where the user name or bot name matches
                            // a marker key.
                            this.radarID[this.game.players[i].GetPlayerName()].SetDeath();
                            if(PhotonNetwork.connected) {
                                for(int u = 0; u < this.game.lobbyPlayers.Count; ++u) {
                                    if(this.radarID.ContainsKey(this.game.lobbyPlayers[u].GetUserName())
                                        && this.radarID[this.game.lobbyPlayers[u].GetUserName()].GetDeath()
                                        && !this.radarID[this.game.lobbyPlayers[u].GetUserName()].GetTimerSet()) {
                                        this.radarID[this.game.lobbyPlayers[u].GetUserName()].SetDeathTimer(this.game.lobbyPlayers[u].GetLastSpawnTimer() + 2);
                                    }
                                }
                            } else {
                                for(int b = 0; b < this.game.botDummys.Count; ++b) {
                                    if(this.radarID.ContainsKey(this.game.botDummys[b].GetName())
                                        && this.radarID[this.game.botDummys[b].GetName()].GetDeath()
                                        && !this.radarID[this.game.botDummys[b].GetName()].GetTimerSet()) {
                                        this.radarID[this.game.botDummys[b].GetName()].SetDeathTimer(this.game.botDummys[b].GetLastSpawnTimer() + 2);
                                    }
                                }
                            }

                            /* Set Texture to Death */
                            if(this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && !this.radarID[this.game.players[i].GetPlayerName()].GetTextureSet()) {
                                // The death sprite is applied only while GetTextureSet reports
                                // false. The marker is moved to z -2.15 and given depth 5, against
                                // -2.16 with depth 6 for other players and -2.2 with depth 7 for
                                // the local player below.
                                this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarDeath");

                                //Keep The z Position but push above other dots
                                this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition = new Vector3(this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.x, this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.y,-2.15f); //Everything is on -2.1;
                                this.radarID[this.game.players[i].GetPlayerName()].SetDepth(5);
                            }
                        } else if(this.myPlayer != null && this.game.players[i] != null && this.myPlayer.GetPlayerName() == this.game.players[i].GetPlayerName()) {
                            /* Change the Main Player Texture Arro */
                            if(this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && !this.radarID[this.game.players[i].GetPlayerName()].GetTextureSet()) {
                                // The local player's marker gets its own team colour and depth 7,
                                // the highest of the three depths set in this block.
                                if(this.game.players[i].red) {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarRedPlayer");
                                } else {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarBluePlayer");
                                }

                                //Keep The z Position but push below other dots
                                this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition = new Vector3(this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.x, this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.y,-2.2f); //Everything is on -2.1;
                                this.radarID[this.game.players[i].GetPlayerName()].SetDepth(7);
                            }
                        } else if(this.myPlayer != null && this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && !this.radarID[this.game.players[i].GetPlayerName()].GetTextureSet()) {
                            // Other players get the friend sprite when their team flag equals the
                            // local player's, otherwise the enemy sprite. Either sprite is
                            // coloured by that player's own team.
                            if(this.myPlayer.red == this.game.players[i].red) {
                                if (this.game.players[i].red) {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarRedFriend");
                                } else {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarBlueFriend");
                                }
                            } else {
                                if (this.game.players[i].red) {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarRedEnemy");
                                } else {
                                    this.radarID[this.game.players[i].GetPlayerName()].SetTexture("RadarBlueEnemy");
                                }
                            }

                            //Keep The z Position but push below other dots
                            this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition = new Vector3(this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.x, this.radarID[this.game.players[i].GetPlayerName()].transform.localPosition.y,-2.16f); //Everything is on -2.1; 
                            this.radarID[this.game.players[i].GetPlayerName()].SetDepth(6);
                        }

                        /* Remove Old Radar Dots for dead players*/
                        if( this.game.players[i].GetPlayerName() != null && this.radarID.ContainsKey(this.game.players[i].GetPlayerName()) && this.radarID[this.game.players[i].GetPlayerName()].GetDeath() 
                            && this.radarID[this.game.players[i].GetPlayerName()].GetDeathTimer() <= 0) {
                            // A dead marker whose timer is at or below zero is destroyed and
                            // unregistered here. Its name is left in deadPlayerNames, where
                            // CleanRadar skips it because the key is gone.
                            Destroy(this.radarID[this.game.players[i].GetPlayerName()].gameObject);
                            this.radarID.Remove(this.game.players[i].GetPlayerName());
                        }
                    }
                }
            
                /* Remove Any Redundant or Left Players */
                this.CleanRadar();
            }
        }
    }

    #endregion

    #region Utility Methods

    /// <summary>
    /// Runs two sweeps. The first drops dead markers whose death timer has run out, removing them
    /// from the dictionary and the dead list. The second runs only while Photon is connected and
    /// the lobby count differs from the marker count. It destroys each marker whose name matches no
    /// lobby player's Photon owner name.
    /// </summary>
    private void CleanRadar() {
        for(int i = 0; i < this.deadPlayerNames.Count; ++i) {
            if(this.radarID.ContainsKey(this.deadPlayerNames[i])) {
                if((this.radarID[this.deadPlayerNames[i]].GetDeath() && this.radarID[this.deadPlayerNames[i]].GetDeathTimer() <= 0) || this.radarID[this.deadPlayerNames[i]] == null) {
                    Destroy(this.radarID[this.deadPlayerNames[i]].gameObject);
                    this.radarID.Remove(this.deadPlayerNames[i]);
                    this.deadPlayerNames.RemoveAt(i);
                }
            }
        }

        if (this.game.lobbyPlayers.Count != this.radarID.Count && PhotonNetwork.connected) {
            // Despite its name, stayingPlayers starts as all marker names, and each name matched
            // in the lobby is removed from it. What remains are the markers to destroy. Example:
            // markers A, B and C with lobby owners A and C leave B, whose marker is destroyed.
            List<string> stayingPlayers = new List<string>(this.radarID.Keys);
            List<string> radarClean = new List<string>();

            for (int i = 0; i < game.lobbyPlayers.Count; i++) {
                if(game.lobbyPlayers[i] != null && game.lobbyPlayers[i].photonView != null && game.lobbyPlayers[i].photonView.owner != null && this.radarID.ContainsKey(game.lobbyPlayers[i].photonView.owner.name)) {
                    radarClean.Add(this.game.lobbyPlayers[i].photonView.owner.name);
                }
            }

            for (int i = radarClean.Count - 1; i >= 0; --i)
            {
                for(int k = stayingPlayers.Count -1; k>= 0; --k)
                {
                    if (stayingPlayers[k] == radarClean[i])
                        stayingPlayers.RemoveAt(k);
                }
            }

            for (int i = stayingPlayers.Count -1; i >= 0; --i)
            {
                if(this.radarID.ContainsKey(stayingPlayers[i])) {
                    Destroy(this.radarID[stayingPlayers[i]].gameObject);
                    this.radarID.Remove(stayingPlayers[i]);
                    stayingPlayers.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// True when the point is closer than radarWorldRange to the local player on the horizontal
    /// plane; height is ignored. With no local player, everything counts as out of range. Example:
    /// local player at x 0, z 0 and another at x 90, z 100 gives a distance of about 134.5, which
    /// is out of range at 120.
    /// </summary>
    private bool IsOnRange(Vector3 position)
    {
        if(this.myPlayer != null)
        {
            Vector2 mapCenter = new Vector2( this.myPlayer.position.x, this.myPlayer.position.z );
            Vector2 pos = new Vector2( position.x, position.z );
            if( Vector2.Distance(mapCenter, pos) < this.radarWorldRange )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Bearing of a point from the local player, measured from the camera's horizontal forward, in
    /// degrees from 0 to 360. Vector2.Angle alone gives only 0 to 180, so the sign of the cross
    /// product's z picks the side; the Vector2 arguments become Vector3 with z 0. Example: forward
    /// (0,1) and offset (1,0) give cross z -1, so 90 becomes 270; offset (-1,0) gives +1 and stays
    /// 90.
    /// </summary>
    private float GetAngle(Vector3 position)
    {
        if(this.myPlayer != null)
        {
            Vector2 m = new Vector2( this.myPlayer.camera.transform.forward.x, this.myPlayer.camera.transform.forward.z );
            Vector2 mapCenter = new Vector2( this.myPlayer.position.x, this.myPlayer.position.z );
            Vector2 otherPlayerPos = new Vector2( position.x, position.z );
            float angleBetweenPlayer = Vector2.Angle( m, (otherPlayerPos - mapCenter) );

            // distinguish left from right
            Vector3 angleCross = Vector3.Cross( m, (otherPlayerPos - mapCenter) );
            if(angleCross.z < 0)
            {
                angleBetweenPlayer = 360 - angleBetweenPlayer;
            }
            return angleBetweenPlayer;
        }
        return 0;
    }

    private Vector2 FindRadarPosition(Vector3 position)
    {
        if(this.myPlayer != null)
        {
            // Adding 90 degrees makes bearing 0, straight ahead of the camera, point up the
            // radar's +y axis. Continuing the GetAngle example, 270 plus 90 gives 360, so a target
            // on the right lands at +x, and 90 plus 90 puts a target on the left at -x.
            float angleInRadians = this.GetAngle(position) * Mathf.Deg2Rad + Mathf.PI / 2;
            float radarRadius = this.radarTexture.width / 2;

            // find out how far away the player is
            float distanceToPlayer = Vector2.Distance( new Vector2( this.myPlayer.position.x, this.myPlayer.position.z ), new Vector2( position.x, position.z ) );
            // Scales world distance into panel units. Example: a texture width of 200 gives radius
            // 100, so a player 60 units away lands 60 × (100 / 120) / 2 = 25 units from the
            // centre, and one at the full 120 range lands at 50.
            float distance = distanceToPlayer * ( radarRadius / (this.radarWorldRange) ) / 2;
            Vector2 newPos = new Vector2( Mathf.Cos(angleInRadians) * distance, Mathf.Sin(angleInRadians) * distance );
            return newPos;
        }
        return Vector2.zero;
    }

    /// <summary>
    /// Gives the same side-resolved angle as GetAngle, but between the camera's horizontal forward
    /// and another direction rather than a position offset. A direction matching the camera heading
    /// gives 0, and a missing player or camera also returns 0.
    /// </summary>
    private float GetRotationAngle(Vector3 otherForward)
    {
        if(this.myPlayer != null && this.myPlayer.camera != null)
        {
            Vector2 m = new Vector2( this.myPlayer.camera.transform.forward.x, this.myPlayer.camera.transform.forward.z );
            Vector2 mapCenter = new Vector2( otherForward.x, otherForward.z );
            float angleBetweenPlayer = Vector2.Angle( m, mapCenter );

            // distinguish left from right
            Vector3 angleCross = Vector3.Cross( m, mapCenter);
            if(angleCross.z < 0)
            {
                angleBetweenPlayer = 360 - angleBetweenPlayer;
            }

            return angleBetweenPlayer;
        }
        return 0;
    }

    /// <summary>
    /// Builds the texture window in normalized map coordinates: a square 2 × radarWorldRange world
    /// units wide, centred on the local player and shifted by the terrain origin. Example: a 1000 ×
    /// 1000 world at origin 0, with the player at (500, 500) and range 120, gives xMin = 0.5 - 0.12
    /// - 0 = 0.38 and width 0.24, which covers world x 380 to 620.
    /// </summary>
    private Rect CalculateTextureRect() {
        Vector2 worldSize = Vector2.zero, worldItemExtends = Vector2.zero;

        // For T4M, world size is the distance from the object's position to its collider bounds'
        // max corner, and the object's position is the origin offset.
        if(this.T4MTerrain != null) {
            Vector3 edge = this.T4MTerrain.collider.bounds.max - this.T4MTerrain.transform.position;
            worldSize = new Vector2( edge.x, edge.z );
            worldItemExtends = new Vector2(this.T4MTerrain.transform.position.x, this.T4MTerrain.transform.position.z);
        } else if (this.terrainData != null) {
            worldSize = new Vector2( this.terrainData.size.x, this.terrainData.size.z );
            worldItemExtends = new Vector2(this.terrain.transform.position.x, this.terrain.transform.position.z);
        }

        Vector2 playerPos = new Vector2( this.myPlayer.position.x, this.myPlayer.position.z );

        Rect textureRect = new Rect( playerPos.x / worldSize.x - this.radarWorldRange * 2 / worldSize.x / 2 - worldItemExtends.x / worldSize.x,
        playerPos.y /worldSize.y - this.radarWorldRange * 2 / worldSize.y / 2 - worldItemExtends.y / worldSize.y,
        this.radarWorldRange * 2 / worldSize.x,
        this.radarWorldRange * 2 / worldSize.y );

        // Shader values are set only once the texture has a draw call with a dynamic material. The
        // rotation is the camera heading relative to world +z, in radians, about the texture
        // centre (0.5, 0.5). Offset and scale select the window computed above.
        if(this.radarTexture.drawCall && this.radarTexture.drawCall.dynamicMaterial) {
            this.radarTexture.drawCall.dynamicMaterial.SetFloat("_RotationAngle", this.GetRotationAngle(Vector3.forward) * Mathf.Deg2Rad);
            this.radarTexture.drawCall.dynamicMaterial.SetVector("_RotationCenter", new Vector4(0.5f, 0.5f, 0.0f, 0.0f));
            this.radarTexture.drawCall.dynamicMaterial.mainTextureOffset = new Vector2(textureRect.xMin, textureRect.yMin);
            this.radarTexture.drawCall.dynamicMaterial.mainTextureScale = new Vector2(textureRect.width, textureRect.height);
        }

        return textureRect;
    }

    #endregion
}
