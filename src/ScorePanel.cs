/*
 * Builds and refreshes a scoreboard of PlayerLine rows: either two team columns (red and blue
 * grids) or one deathmatch grid. Rows come from the Game's lobby players in multiplayer or from
 * its bot dummies in single player. Setup runs in the first LateUpdate, or later from Start and
 * OnEnable once updateFirstTime is cleared. It finds the Game, hides the row prefabs, gives stats2
 * one list per column and starts UpdateRoutine. Every second that coroutine rebuilds all rows when
 * needed or refreshes them, then UpdateScores rewrites each row from a freshly sorted roster.
 * OnDisable destroys the rows and resets state so the next enable starts over.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScorePanel : MonoBehaviour {

    public GameObject teamBattleContainer;
    public GameObject deathMatchContainer;
    public GameObject redGrid;
    public GameObject blueGrid;
    public GameObject deathMatchGrid;

    public bool initialized = false;

    /// <summary>
    /// Rows per column. Index 0 holds red, or the single deathmatch column; index 1 holds blue and
    /// exists only in team play.
    /// </summary>
    List<System.Collections.Generic.List<PlayerLine>> stats2 = new List<System.Collections.Generic.List<PlayerLine>>();
    /// <summary>
    /// True until stats2 has its column lists; OnDisable sets it again.
    /// </summary>
    bool initStats2 = true;
    Game game;

    /// <summary>
    /// Rows whose source changed team since they were built, filled during a refresh pass of
    /// UpdateStats.
    /// </summary>
    List<PlayerLine> switchToRed = new List<PlayerLine>();
    List<PlayerLine> switchToBlue = new List<PlayerLine>();

    /// <summary>
    /// When true, the next UpdateStats builds every row from scratch; CleanUp and OnDisable set it.
    /// </summary>
    bool init = true;
    /// <summary>
    /// Requests a forced CleanUp on the next UpdateRoutine pass.
    /// </summary>
    bool clean = false;
    bool deathMatch = false;

    /// <summary>
    /// Setup and UpdateRoutine point these at the Game's own lists, so the in-place sorts in
    /// UpdateScores reorder those shared lists.
    /// </summary>
    public List<LobbyPlayer> players = new List<LobbyPlayer>();
    public List<BotDummy> bots = new List<BotDummy>();

    /// <summary>
    /// Rows whose lobby player has left. Any entry makes CleanUp(false) destroy every row so the
    /// roster is rebuilt.
    /// </summary>
    List<PlayerLine> toRemove = new List<PlayerLine>();

    // Prefabs
    public GameObject leftLine;
    public GameObject rightLine;
    /// <summary>
    /// Deathmatch rows use dLeftLine for the first maxSide slots and dRightLine after that.
    /// </summary>
    public GameObject dLeftLine;
    public GameObject dRightLine;

    /// <summary>
    /// Rows in the left deathmatch column before rows move to the right column.
    /// </summary>
    int maxSide = 5;
    int maxTotal = 12;

    /// <summary>
    /// Next free slot in each column. AssignToTeam uses a counter and then increments it; CleanUp
    /// and OnDisable reset the counters to zero.
    /// </summary>
    int leftCount;
    int rightCount;
    int dCount;

    /// <summary>
    /// Lobby players counted in the last full build. UpdateRoutine rebuilds when the roster size
    /// differs from it.
    /// </summary>
    public int photonPlayerCount = 0;
    /// <summary>
    /// Gap in pixels added for each row above, when stacking rows.
    /// </summary>
    public int pixelBetweenElements = 4;

    /// <summary>
    /// Its height divided by 6 is the height of every row.
    /// </summary>
    public UIWidget areaContainer;

    public bool courotineDone = false;

    /// <summary>
    /// While true, Start and OnEnable return at once and the first LateUpdate performs setup
    /// instead.
    /// </summary>
    public bool updateFirstTime = true;

    public void RecreateList()
    {
        
    }

    void OnDisable()
    {
        // Stops the refresh loop before its rows are destroyed. DestroyImmediate removes them now
        // rather than at frame end, and the resets below make the next enable rebuild from
        // nothing.
        StopCoroutine("UpdateRoutine");
        for (int i = stats2.Count - 1; i >= 0; --i)
        {
            for (int j = stats2[i].Count - 1; j >= 0; --j)
            {
                DestroyImmediate(stats2[i][j].gameObject);
            }
            stats2[i].Clear();
        }
        stats2.Clear();
        stats2 = new List<List<PlayerLine>>();
        initialized = false;



        switchToRed.Clear();
        switchToBlue.Clear();
        toRemove.Clear();
        leftCount = 0;
        rightCount = 0;
        dCount = 0;
        init = true;
        clean = false;
        initStats2 = true;
        photonPlayerCount = 0;
    }

    void OnEnable()
    {
        // On the very first enable, setup is left to LateUpdate.
        if (updateFirstTime) {
            return;
        }
        // Hides the scene prefabs. Clones of an inactive object start inactive, which is why
        // AssignToTeam activates each row.
        leftLine.SetActive(false);
        rightLine.SetActive(false);
        dLeftLine.SetActive(false);
        dRightLine.SetActive(false);
        // game is dereferenced below outside the null check, so a Game object must be present
        // whenever setup runs.
        game = (FindObjectOfType(typeof(Game)) as Game);

        if (game != null)
        {
            if (game.botDummys != null) {
                bots = game.botDummys;
            }
            if (game.lobbyPlayers != null)
            {
                players = game.lobbyPlayers;
            }
        }
        
        // Column lists are created once per enable cycle: two lists for team play, one for
        // deathmatch.
        if (initStats2)
        {
            if (!game.deathMatch)
            {
                stats2.Clear();
                stats2.Add(new List<PlayerLine>());
                stats2.Add(new List<PlayerLine>());

            }
            else
            {
                stats2.Clear();
                stats2.Add(new List<PlayerLine>());
            }

            initStats2 = false;
        }

        // Shows only the container for the current mode and caches the mode for DetermineTeam.
        if (game.deathMatch)
        {
            deathMatchContainer.SetActive(true);
            teamBattleContainer.SetActive(false);
            deathMatch = true;
        }
        else {
            deathMatchContainer.SetActive(false);
            teamBattleContainer.SetActive(true);
            deathMatch = false;
        }
        
        StartCoroutine("UpdateRoutine");
    }

    /// <summary>
    /// Performs the same setup as OnEnable. It is skipped while updateFirstTime is still true.
    /// </summary>
    void Start() 
    {
        if (updateFirstTime) {
            return;
        }
        
        leftLine.SetActive(false);
        rightLine.SetActive(false);
        dLeftLine.SetActive(false);
        dRightLine.SetActive(false);
        game = (FindObjectOfType(typeof(Game)) as Game);

        if (game != null)
        {
            if (game.botDummys != null) {
                bots = game.botDummys;
            }
            if (game.lobbyPlayers != null)
            {
                players = game.lobbyPlayers;
            }
        }

        if (initStats2)
        {
            if (!game.deathMatch)
            {
                stats2.Clear();
                stats2.Add(new List<PlayerLine>());
                stats2.Add(new List<PlayerLine>());

            }
            else
            {
                stats2.Clear();
                stats2.Add(new List<PlayerLine>());
            }

            initStats2 = false;
        }

        if (game.deathMatch)
        {
            deathMatchContainer.SetActive(true);
            teamBattleContainer.SetActive(false);
            deathMatch = true;
        }
        else
        {
            deathMatchContainer.SetActive(false);
            teamBattleContainer.SetActive(true);
            deathMatch = false;
        }

        StartCoroutine("UpdateRoutine");
    }

    /// <summary>
    /// Performs the one-time deferred setup at the end of the first frame. Here the coroutine
    /// starts inside the initStats2 block, so it starts only if the column lists had not been made
    /// yet.
    /// </summary>
    void LateUpdate()
    {
        if (updateFirstTime) 
        {
            updateFirstTime = false;
            leftLine.SetActive(false);
            rightLine.SetActive(false);
            dLeftLine.SetActive(false);
            dRightLine.SetActive(false);
            game = (FindObjectOfType(typeof(Game)) as Game);

            if (game != null)
            {
                if (game.botDummys != null) {
                    bots = game.botDummys;
                }
                if (game.lobbyPlayers != null)
                {
                    players = game.lobbyPlayers;
                }
            }

            if (initStats2)
            {
                if (!game.deathMatch)
                {
                    stats2.Clear();
                    stats2.Add(new List<PlayerLine>());
                    stats2.Add(new List<PlayerLine>());

                }
                else
                {
                    stats2.Clear();
                    stats2.Add(new List<PlayerLine>());
                }

                initStats2 = false;

                if (game.deathMatch)
                {
                    deathMatchContainer.SetActive(true);
                    teamBattleContainer.SetActive(false);
                    deathMatch = true;
                }
                else
                {
                    deathMatchContainer.SetActive(false);
                    teamBattleContainer.SetActive(true);
                    deathMatch = false;
                }

                StartCoroutine("UpdateRoutine");
            }
        }   
    }

    /// <summary>
    /// With init set, builds one row per bot (single player) or lobby player, choosing the prefab
    /// by team, appending the row to stats2 and placing it with AssignToTeam. Otherwise it compares
    /// each row's stored team with its source's current team and refreshes the rows that match.
    /// Rows whose player has left are queued in toRemove, so CleanUp can force a rebuild.
    /// </summary>
    void UpdateStats()
    {
        if (init)
        {
            init = false;
            // Single player shows bots only, multiplayer shows lobby players only.
            if (Account.Instance.GetSinglePlayer())
            {
                foreach (BotDummy bot in bots)
                {
                    // Returns 1 for a red bot, 2 for a blue bot, or -1 in deathmatch whatever the
                    // flag.
                    int tempTeam = DetermineTeam(bot.red);
                    GameObject obj = null;
                    if (tempTeam == 1)
                    {
                       obj = (GameObject)Instantiate(leftLine);
                    }
                    else if (tempTeam == 2)
                    {
                        obj = (GameObject)Instantiate(rightLine);
                    }
                    else
                    {
                        // dCount is the number of deathmatch rows placed so far. With maxSide 5
                        // the sixth row (dCount 5) gets dRightLine.
                        if (dCount < maxSide)
                        {
                            obj = (GameObject)Instantiate(dLeftLine);
                        }
                        else 
                        {
                            obj = (GameObject)Instantiate(dRightLine);
                        }

                    }
                    // Non-local styling for now; UpdateScores later marks the local player's row.
                    PlayerLine pl = obj.GetComponent<PlayerLine>();
                    pl.Setup(bot.GetName(), bot.GetKills(), bot.GetDeaths(), tempTeam, false);
                    pl.petBot = bot;
                    if (!game.deathMatch)
                    {
                        if (tempTeam == 1)
                        {
                            stats2[0].Add(pl);
                        }
                        else if (tempTeam == 2)
                        {
                            stats2[1].Add(pl);
                        }
                    }
                    else
                    {
                        stats2[0].Add(pl);
                    }
                    if (obj == null)
                    {
                        Debug.Log("For some reason bot's stats gameobject is null");
                    }
                    // AssignToTeam writes the id through the last element of the column list, so
                    // the row must be appended first, as above.
                    AssignToTeam(obj, tempTeam);
                }
            }
            else
            {
                foreach (LobbyPlayer player in players)
                {
                    // Counted per built row so UpdateRoutine can detect a change in roster size.
                    photonPlayerCount++;
                    int tempTeam = DetermineTeam(player.GetTeam());
                    GameObject obj = null;
                    if (tempTeam == 1)
                    {
                        obj = (GameObject)Instantiate(leftLine);
                    }
                    else if (tempTeam == 2)
                    {
                        obj = (GameObject)Instantiate(rightLine);
                    }
                    else
                    {
                        if (dCount < maxSide)
                        {
                            obj = (GameObject)Instantiate(dLeftLine);
                        }
                        else 
                        {
                            obj = (GameObject)Instantiate(dRightLine);
                        }
                    }
                    PlayerLine pl = obj.GetComponent<PlayerLine>();
                    pl.Setup(player.GetUserName(), player.GetKills(), player.GetDeaths(), tempTeam, false);
                    // The back-link lets later refresh passes re-read this player's team and
                    // stats.
                    pl.petPlayer = player;
                    if (!game.deathMatch)
                    {
                        if (tempTeam == 1)
                        {
                            stats2[0].Add(pl);
                        }
                        else if (tempTeam == 2)
                        {
                            stats2[1].Add(pl);
                        }
                    }
                    else 
                    {
                        stats2[0].Add(pl);
                    }
                    
                    AssignToTeam(obj, tempTeam);

                }
            }
        }
        else
        {
            switchToRed.Clear();
            switchToBlue.Clear();
            int teamCount = 0;
            // Refresh pass over every existing row in every column.
            for (int i = 0; i < stats2.Count; i++)
            {
                teamCount = 0;
                foreach (PlayerLine pl in stats2[i])
                {
                    if (Account.Instance.GetSinglePlayer())
                    {
                        BotDummy bot = pl.petBot;
                        // Recomputes the team from the bot's current flag to detect a switch.
                        int currentTeam = DetermineTeam(bot.red);
                        if (currentTeam != pl.team)
                        {
                            if (currentTeam == 1)
                            {
                                switchToRed.Add(pl);
                            }
                            else 
                            {
                                switchToBlue.Add(pl);
                            }
                        }
                        else 
                        {
                            teamCount++;
                            pl.Setup((bot.GetName()), bot.GetKills(), bot.GetDeaths(), currentTeam, false);
                        }
                    }
                    else
                    {
                        LobbyPlayer player = pl.petPlayer;
                        // A row whose player is no longer in the roster is only queued here;
                        // CleanUp then destroys every row.
                        if (!players.Contains(player))
                        {
                            toRemove.Add(pl);
                        }
                        else
                        {
                            int currentTeam = DetermineTeam(player.GetTeam());
                            if (currentTeam != pl.team)
                            {
                                if (currentTeam == 1)
                                {
                                    switchToRed.Add(pl);
                                }
                                else
                                {
                                    switchToBlue.Add(pl);
                                }
                            }
                            else
                            {
                                
                                pl.Setup((player.GetUserName()), player.GetKills(), player.GetDeaths(), currentTeam, false);
                                
                            }
                        }
                    }
                }
            }

            // CleanUp(false) acts only if toRemove has entries. In that case it sets init, so the
            // following tick rebuilds the whole board.
            CleanUp(false);
            ReconfigureTeams();
        }
    }

    /// <summary>
    /// Runs once per second until OnDisable stops it. Each pass re-reads the roster list and forces
    /// a full CleanUp when the lobby size differs from photonPlayerCount or clean was requested. It
    /// then builds or refreshes rows and rewrites the scores. For example, with 4 lobby players and
    /// photonPlayerCount 3, CleanUp resets the count to 0 and sets init, and UpdateStats in the
    /// same pass builds 4 rows and counts back to 4.
    /// </summary>
    IEnumerator UpdateRoutine()
    {
        while (true)
        {
            if (Account.Instance.GetSinglePlayer()) {
                bots = game.botDummys;
            }
            else
            {
                players = game.lobbyPlayers;
                if (players.Count != photonPlayerCount)
                {
                    CleanUp(true);
                }
            }
            if (clean)
            {
                CleanUp(true);
                clean = false;
            }
            UpdateStats();
            UpdateScores();
            // Real-time delay, so the board updates about once a second, not every frame.
            yield return new WaitForSeconds(1.0f);

        }
    }

    // Determines if the player is on the red or blue team.
    int DetermineTeam(bool red)
    {

        // Deathmatch overrides the flag, so every row gets -1, which AssignToTeam treats as the
        // single grid. Otherwise 1 maps to red (stats2[0]) and 2 to blue (stats2[1]).
        if (deathMatch)
        {

            return -1;    
        }
        if (red) { 
            return 1;
        }
        return 2;
    }

    /// <summary>
    /// Empties both switch lists when either has entries, so they hold only the latest refresh
    /// pass.
    /// </summary>
    void ReconfigureTeams()
    {
        if (switchToBlue.Count == 0 && switchToRed.Count == 0) {
            return;
        }

        switchToRed.Clear();
        switchToBlue.Clear();
    }

    /// <summary>
    /// With skipToRemoveList false, this returns unless toRemove has entries; with true, it always
    /// runs. It destroys every row (Destroy takes effect at frame end) and empties each column list
    /// but keeps the columns themselves. It then resets the counters and sets init so the next
    /// UpdateStats rebuilds.
    /// </summary>
    void CleanUp(bool skipToRemoveList = false)
    {
        if (!skipToRemoveList && toRemove.Count == 0)
        {
            return;
        }
        photonPlayerCount = 0;
        init = true;
        leftCount = 0;
        rightCount = 0;
        dCount = 0;
        for (int i = 0; i < stats2.Count; i++)
        {
            for (int j = 0; j < stats2[i].Count; j++)
            {
                Destroy(stats2[i][j].gameObject);
            }
            stats2[i].Clear();
        }
        toRemove.Clear();
    }
    
    /// <summary>
    /// Parents the row to its column grid, sets its width to the prefab's width and its height to a
    /// sixth of areaContainer, and offsets both anchors downward by slot. Example: height 600,
    /// pixelBetweenElements 4 and slot 2 give a row height of 100 and an offset of -(200 + 2*4) =
    /// -208. The caller must have just appended the row to its stats2 column.
    /// </summary>
    void AssignToTeam(GameObject go, int team) {
        
        if (team == -1)
        {
            if (dCount < maxSide)
            {
                go.transform.parent = deathMatchGrid.transform;
                go.GetComponent<UIWidget>().SetDimensions((int)(dLeftLine.GetComponent<UIWidget>().localSize.x), areaContainer.height / 6);
                int calculatedAbsolute = dCount * (areaContainer.height / 6);
                go.GetComponent<UIWidget>().bottomAnchor.absolute = -(calculatedAbsolute + dCount * pixelBetweenElements);
                go.GetComponent<UIWidget>().topAnchor.absolute = -(calculatedAbsolute + dCount * pixelBetweenElements);
            }
            else 
            {
                go.transform.parent = deathMatchGrid.transform;
                go.GetComponent<UIWidget>().SetDimensions((int)(dRightLine.GetComponent<UIWidget>().localSize.x), areaContainer.height / 6);
                // The right deathmatch column restarts at slot 0: dCount 7 with maxSide 5 gives
                // slot 2, an offset of -(2 * rowHeight + 2 * gap).
                int calculatedAbsolute = (dCount - maxSide) * (areaContainer.height / 6);
                go.GetComponent<UIWidget>().bottomAnchor.absolute = -(calculatedAbsolute + (dCount - maxSide) * pixelBetweenElements);
                go.GetComponent<UIWidget>().topAnchor.absolute = -(calculatedAbsolute + (dCount - maxSide) * pixelBetweenElements);
            }
            // In deathmatch, id counts across both columns, not the slot within one column.
            stats2[0][stats2[0].Count-1].id = dCount;
            dCount++;
        }
        else if (team == 1)
        {
            go.transform.parent = redGrid.transform;
            go.GetComponent<UIWidget>().SetDimensions((int)(leftLine.GetComponent<UIWidget>().localSize.x), areaContainer.height / 6);
            int calculatedAbsolute = leftCount * (areaContainer.height / 6);
            go.GetComponent<UIWidget>().bottomAnchor.absolute = -(calculatedAbsolute + leftCount * pixelBetweenElements);
            go.GetComponent<UIWidget>().topAnchor.absolute = -(calculatedAbsolute + leftCount * pixelBetweenElements);
            
            // Red rows take their id from the red counter before it advances, so ids run 0, 1, 2
            // down the column.
            stats2[0][stats2[0].Count-1].id = leftCount;
            leftCount++;
        }
        else 
        {
            go.transform.parent = blueGrid.transform;
            go.GetComponent<UIWidget>().SetDimensions((int)(rightLine.GetComponent<UIWidget>().localSize.x), areaContainer.height / 6);
            int calculatedAbsolute = rightCount * (areaContainer.height / 6);
            go.GetComponent<UIWidget>().bottomAnchor.absolute = -(calculatedAbsolute + rightCount * pixelBetweenElements);
            go.GetComponent<UIWidget>().topAnchor.absolute = -(calculatedAbsolute + rightCount * pixelBetweenElements);
            
            // Blue rows live in stats2[1], so their id is set through that list's last element.
            stats2[1][stats2[1].Count-1].id = rightCount;
            rightCount++;
        }

        // Scale is reset after reparenting. Activation is needed because the clones inherit the
        // prefabs' inactive state.
        go.transform.localScale = Vector3.one;
        go.gameObject.SetActive(true);
    }

    




    /// <summary>
    /// Orders rows by kills, highest first, by negating the ascending comparison.
    /// </summary>
    public static int SortByAttribute(PlayerLine a, PlayerLine b)
    {
        return -a.kills.CompareTo(b.kills);
    }

    
    /// <summary>
    /// Orders rows by kills, lowest first.
    /// </summary>
    private static int SortByKills(PlayerLine o1, PlayerLine o2)
    {
        return o1.kills.CompareTo(o2.kills);
    }

    
    //
    // Do not call the grid.reposition or sort because it resets the anchors for the items.
    //
    void UpdateScores()
    {

        // Lobby players take precedence; bots are ranked only when the lobby list is empty. Rows
        // keep their slots and anchors. Each pass writes the nth ranked entry into the nth row of
        // its column, so ranking shows through the content, not by moving rows.
        if (game.lobbyPlayers.Count != 0)
        {
            int redCounter = 0;
            int blueCounter = 0;
            int dutyCounter = 0;
            bool firstTime = true;
  
            if (!game.deathMatch && (stats2[0].Count != 0 || stats2[1].Count != 0))
            {
                List<LobbyPlayer> sortedPlayers = game.lobbyPlayers;
                // Sorts the Game's list in place, in ascending order. After Reverse the order is
                // best first: more kills, then fewer deaths, then a larger last-kill time, then
                // the alphabetically earlier name. Example: A with 5 kills and 2 deaths ranks
                // above B with 5 kills and 3 deaths.
                sortedPlayers.Sort((LobbyPlayer a, LobbyPlayer b) =>
                {
                    int result0 = a.GetKills().CompareTo(b.GetKills());
                    if (result0 != 0)
                    {
                        return result0;
                    }
                    else
                    {
                        int result1 = (b.GetDeaths()).CompareTo(a.GetDeaths());
                        if (result1 != 0)
                        {
                            return result1;
                        }
                    }
                    int result2 = a.GetLastKillTime().CompareTo(b.GetLastKillTime());
                    if (result2 != 0) {
                        return result2;
                    }
                    return (b.GetUserName()).CompareTo(a.GetUserName());
                });
                sortedPlayers.Reverse();
                for (int i = 0; i < sortedPlayers.Count; i++)
                {
                    // GetTeam true means red and fills stats2[0]; false fills stats2[1]. Each
                    // counter walks its column from the top slot.
                    if (sortedPlayers[i].GetTeam())
                    {
                        // firstTime limits the green highlight to the first entry whose name
                        // equals the account's user name.
                        if (firstTime && sortedPlayers[i].GetUserName() == Account.Instance.userName)
                        {
                            stats2[0][redCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 1, true);
                            firstTime = false;
                        }
                        else
                        {
                            stats2[0][redCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 1, false);
                        }
                        // Relinks the row to whoever now holds this rank, so the next refresh pass
                        // reads the right source.
                        stats2[0][redCounter].petPlayer = sortedPlayers[i];
                        redCounter++;
                    }
                    else
                    {
                        if (firstTime && sortedPlayers[i].GetUserName() == Account.Instance.userName)
                        {
                            stats2[1][blueCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 2, true);
                            firstTime = false;
                        }
                        else
                        {
                            stats2[1][blueCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 2, false);
                        }
                        stats2[1][blueCounter].petPlayer = sortedPlayers[i];
                        blueCounter++;
                    }
                }
            }
            else if (stats2[0].Count != 0)
            {
                
                // Single-column ranking: every entry, whatever its team, fills stats2[0] in rank
                // order with team code -1.
                List<LobbyPlayer> sortedPlayers = game.lobbyPlayers;
                sortedPlayers.Sort((LobbyPlayer a, LobbyPlayer b) =>
                {
                    int result0 = a.GetKills().CompareTo(b.GetKills());
                    if (result0 != 0)
                    {
                        return result0;
                    }
                    else
                    {
                        int result1 = (b.GetDeaths()).CompareTo(a.GetDeaths());
                        if (result1 != 0)
                        {
                            return result1;
                        }
                    }
                    int result2 = a.GetLastKillTime().CompareTo(b.GetLastKillTime());
                    if (result2 != 0)
                    {
                        return result2;
                    }
                    return (b.GetUserName()).CompareTo(a.GetUserName());
                });
                sortedPlayers.Reverse();
                for (int i = 0; i < sortedPlayers.Count; i++)
                {
                    if (firstTime && sortedPlayers[i].GetUserName() == Account.Instance.userName)
                    {
                        stats2[0][dutyCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), -1, true);
                        firstTime = false;
                    }
                    else
                    {
                        stats2[0][dutyCounter].Setup(sortedPlayers[i].GetUserName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), -1, false);
                    }
                    // The row at this rank now points at this player for later refresh passes.
                    stats2[0][dutyCounter].petPlayer = sortedPlayers[i];
                    dutyCounter++;
                }
            }
        }
        else if(game.botDummys.Count != 0)
        {
            // The bot ranking mirrors the lobby ranking. The red flag chooses the column, and the
            // bot named "Player" is treated as the local player's row.
            int redCounter = 0;
            int blueCounter = 0;
            int dutyCounter = 0;
            bool firstTime = true;

            if (!game.deathMatch && (stats2[0].Count != 0 || stats2[1].Count != 0))
            {
                // Same ordering rules as the lobby sort, applied in place to the Game's bot list.
                List<BotDummy> sortedPlayers = game.botDummys;
                sortedPlayers.Sort((BotDummy a, BotDummy b) =>
                {
                    int result0 = a.GetKills().CompareTo(b.GetKills());
                    if (result0 != 0)
                    {
                        return result0;
                    }
                    else
                    {
                        int result1 = (b.GetDeaths()).CompareTo(a.GetDeaths());
                        if (result1 != 0)
                        {
                            return result1;
                        }
                    }
                    int result2 = a.GetLastKillTime().CompareTo(b.GetLastKillTime());
                    if (result2 != 0) {
                        return result2;
                    }
                    return (b.GetName()).CompareTo(a.GetName());
                });
                sortedPlayers.Reverse();
                for (int i = 0; i < sortedPlayers.Count; i++)
                {
                    if (sortedPlayers[i].red)
                    {
                        if (firstTime && sortedPlayers[i].GetName() == "Player")
                        {
                            stats2[0][redCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 1, true);
                            firstTime = false;
                        }
                        else
                        {
                            stats2[0][redCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 1, false);
                        }
                        // Relinks the row to the bot now holding this rank, which the
                        // single-player refresh pass reads.
                        stats2[0][redCounter].petBot = sortedPlayers[i];
                        redCounter++;
                    }
                    else
                    {
                        if (firstTime && sortedPlayers[i].GetName() == "Player")
                        {
                            stats2[1][blueCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 2, true);
                            firstTime = false;
                        }
                        else
                        {
                            stats2[1][blueCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), 2, false);
                        }
                        stats2[1][blueCounter].petBot = sortedPlayers[i];
                        blueCounter++;
                    }
                }
            }
            else if (stats2[0].Count != 0)
            {

                // Deathmatch bot ranking into the single column, in the same order as above.
                List<BotDummy> sortedPlayers = game.botDummys;
                sortedPlayers.Sort((BotDummy a, BotDummy b) =>
                {
                    int result0 = a.GetKills().CompareTo(b.GetKills());
                    if (result0 != 0)
                    {
                        return result0;
                    }
                    else
                    {
                        int result1 = (b.GetDeaths()).CompareTo(a.GetDeaths());
                        if (result1 != 0)
                        {
                            return result1;
                        }
                    }
                    int result2 = a.GetLastKillTime().CompareTo(b.GetLastKillTime());
                    if (result2 != 0)
                    {
                        return result2;
                    }
                    return (b.GetName()).CompareTo(a.GetName());
                });
                sortedPlayers.Reverse();
                // Each ranked bot overwrites the row at its rank in stats2[0], from the top slot
                // down.
                for (int i = 0; i < sortedPlayers.Count; i++)
                {
                    if (firstTime && sortedPlayers[i].GetName() == "Player")
                    {
                        stats2[0][dutyCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), -1, true);
                        firstTime = false;
                    }
                    else
                    {
                        stats2[0][dutyCounter].Setup(sortedPlayers[i].GetName(), sortedPlayers[i].GetKills(), sortedPlayers[i].GetDeaths(), -1, false);
                    }
                    stats2[0][dutyCounter].petBot = sortedPlayers[i];
                    dutyCounter++;
                }
            }

           
        }
    }
}
