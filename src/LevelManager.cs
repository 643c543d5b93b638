/*
 * Runs the level-select screen. Start builds a record for each map tile under mapGrid, then
 * restores the last mode for single or multiplayer and tints the maps that mode lacks. Mode
 * buttons and map toggles keep gameMode and selectedMaps current through ChangeGameMode and
 * ModifyMap. StartGame then loads one random selected map locally or passes the whole selection to
 * the multiplayer lobby. The mode is saved to PlayerPrefs under a key for the current play type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Record per map built in LevelManager.Start: the tile's sprite, toggle, select-toggle object and
/// collider, and which of the three modes the map supports.
/// </summary>
public class MapSelection
{
    public UISprite m_sprite;
    public BoxCollider m_toggleCollider;
    public GameObject m_toggleObject;
    public UIToggle m_toggle;
    public bool m_KingOfTheHill;
    public bool m_TeamBattle;
    public bool m_DeathMatch;

    public MapSelection(
        bool koth = false,
        bool tb = false,
        bool dm = false,
        UISprite sprite = null,
        UIToggle toggle = null,
        GameObject toggleObject = null,
        BoxCollider toggleCollider = null)
    {
        m_sprite = sprite;
        m_toggleCollider = toggleCollider;
        m_toggleObject = toggleObject;
        m_toggle = toggle;
        m_KingOfTheHill = koth;
        m_TeamBattle = tb;
        m_DeathMatch = dm;
    }
}

public class LevelManager : MonoBehaviour
{
    public MultiplayerLobby multiplayerLobby;
    public PanelManager panelManager;
    public GameObject mapGrid;
    public string gameMode;
    public UIToggle dm, tb, kh, adm, atb;

    public Color unavailableColor;

    /// <summary>
    /// allMaps sets the order CheckSupportedMaps walks, selectedMaps is what StartGame picks from,
    /// and maps links each name to its record.
    /// </summary>
    private List<string> allMaps = new List<string>();
    public List<string> selectedMaps = new List<string>();
    public Dictionary<string, MapSelection> maps = new Dictionary<string, MapSelection>();
    /// <summary>
    /// This map is tinted and disabled in Start and never added to maps, and ModifyMap and
    /// MapSelectionState return early for it.
    /// </summary>
    private String comingSoonMap = "CP_CountryTown";

    void Start()
    {
        allMaps.Clear();
        selectedMaps.Clear();
        maps.Clear();

        // Only children with a LevelSelectAttribute become maps; other children are ignored.
        for (int i = 0; i < mapGrid.transform.childCount; i++)
        {
            if (mapGrid.transform.GetChild(i).GetComponent<LevelSelectAttribute>() != null)
            {
                LevelSelectAttribute levelAttribute = mapGrid.transform.GetChild(i).GetComponent<LevelSelectAttribute>();

                if (levelAttribute.levelName == comingSoonMap)
                {
                    levelAttribute.GetComponent<UISprite>().color = unavailableColor;
                    levelAttribute.GetComponent<BoxCollider>().enabled = false;
                    continue;
                }

                // Every available map starts out selected.
                selectedMaps.Add(levelAttribute.levelName);
                allMaps.Add(levelAttribute.levelName);

                // maps.Add throws on a repeated levelName, and each tile needs a child named
                // SelectToggle, since Transform.FindChild returns null when it finds none and the
                // result is dereferenced.
                maps.Add(
                    levelAttribute.levelName,
                    new MapSelection(
                        levelAttribute.supportKingOfTheHill,
                        levelAttribute.supportTeamBattle,
                        levelAttribute.supportDeathMatch,
                        levelAttribute.GetComponent<UISprite>(),
                        levelAttribute.GetComponent<UIToggle>(),
                        levelAttribute.transform.FindChild("SelectToggle").gameObject,
                        levelAttribute.GetComponent<BoxCollider>()));
            }
        }
        // This must follow the loop because it ends in CheckSupportedMaps, which looks each map up
        // in maps.
        LoadGameLastGameMode();
        // In multiplayer, a failed connection check shows a popup but the screen still sets up.
        if(Account.Instance.GetSinglePlayer() == false && PanelManager.CheckForInternetConnection(true) == false)
		{
			Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"),string.Empty,true);
		}
    }

    void OnEnable()
    {
        // Repeats Start's connection check each time the screen is enabled.
        if (Account.Instance.GetSinglePlayer() == false && PanelManager.CheckForInternetConnection(true) == false)
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorConnection4"), string.Empty, true);
        }
    }

    /// <summary>
    /// Reads the stored mode for the current play type, with DeathMatch as the default, then
    /// registers it with Account and sets the mode toggles. An unknown stored string checks dm
    /// through the default branch, but gameMode keeps that string, so CheckSupportedMaps matches no
    /// case and leaves the tiles as they were.
    /// </summary>
    public void LoadGameLastGameMode()
    {
        if (Account.Instance.GetSinglePlayer() == true)
        {
            gameMode = UnityEngine.PlayerPrefs.GetString("SingleplayerGameMode", "DeathMatch");
        }
        else
        {
            gameMode = UnityEngine.PlayerPrefs.GetString("MultiplayerGameMode", "DeathMatch");
        }

        Account.Instance.SetGameMode(gameMode);

        switch (gameMode)
        {
            default:
                dm.StartAsChecked();
                tb.StartAsUnChecked();
                kh.StartAsUnChecked();
                break;
            case "TeamBattle":
                tb.StartAsChecked();
                dm.StartAsUnChecked();
                kh.StartAsUnChecked();
                break;
            case "KingOfTheHill":
                kh.StartAsChecked();
                tb.StartAsUnChecked();
                dm.StartAsUnChecked();
                break;
        }

        CheckSupportedMaps();
    }

    /// <summary>
    /// Saves the mode under the key for the current play type so LoadGameLastGameMode can restore
    /// it; Save writes the preferences at once.
    /// </summary>
    void OnDisable()
    {
        switch (Account.Instance.GetSinglePlayer())
        {
            case true:
                UnityEngine.PlayerPrefs.SetString("SingleplayerGameMode", gameMode);
                break;
            case false:
                UnityEngine.PlayerPrefs.SetString("MultiplayerGameMode", gameMode);
                break;
        }
        UnityEngine.PlayerPrefs.Save();
    }

    public void ChangeGameMode()
    {
        // UIButton.current is the button whose click is being handled; buttons without a
        // GameModeAttribute are ignored.
        if (UIButton.current != null)
        {
            if (UIButton.current.GetComponent<GameModeAttribute>() != null)
            {
                gameMode = UIButton.current.GetComponent<GameModeAttribute>().gameMode;
                Account.Instance.SetGameMode(gameMode);
                CheckSupportedMaps();
            }
        }
    }

    // This function is called by all UIToggle
    public void ModifyMap()
    {
        // Called by a map tile's toggle. Its value adds or removes the level in selectedMaps and
        // records the choice with PlayerPrefsX under the level name. The Contains checks keep each
        // name in the list once, so a repeated event with the same value changes nothing.
        if (UIToggle.current != null)
        {
            if (UIToggle.current.GetComponent<LevelSelectAttribute>() != null)
            {
                var levelName = UIToggle.current.GetComponent<LevelSelectAttribute>().levelName;

                if (levelName == comingSoonMap) return;

                if (UIToggle.current.value == true)
                {
                    if (!selectedMaps.Contains(levelName))
                    {
                        selectedMaps.Add(levelName);
                        PlayerPrefsX.SetBool(levelName, true);
                    }
                }
                else
                {
                    if (selectedMaps.Contains(levelName))
                    {
                        selectedMaps.Remove(levelName);
                        PlayerPrefsX.SetBool(levelName, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows or hides a map's select toggle and collider, then checks it with a white sprite or
    /// unchecks it with unavailableColor. levelname must be a key of maps, or the lookup throws.
    /// </summary>
    public void MapSelectionState(bool state, string levelname)
    {
        if (levelname == comingSoonMap) return;

        this.maps[levelname].m_toggleObject.SetActive(state);
        this.maps[levelname].m_toggleCollider.enabled = state;

        if (state)
        {
            this.maps[levelname].m_toggle.StartAsChecked();
            this.maps[levelname].m_sprite.color = Color.white;
        }
        else
        {
            this.maps[levelname].m_toggle.StartAsUnChecked();
            this.maps[levelname].m_sprite.color = unavailableColor;
        }
    }

    public void CheckSupportedMaps()
    {
        // Applies the current mode's support flag to each map. For example, in TeamBattle a map
        // with supportTeamBattle false loses its toggle and collider and is tinted.
        switch (gameMode)
        {
            case "KingOfTheHill":
                for (int i = 0; i < allMaps.Count; i++)
                {
                    MapSelectionState(maps[allMaps[i]].m_KingOfTheHill, allMaps[i]);
                }
                break;
            case "TeamBattle":
                for (int i = 0; i < allMaps.Count; i++)
                {
                    MapSelectionState(maps[allMaps[i]].m_TeamBattle, allMaps[i]);
                }
                break;
            case "DeathMatch":
                for (int i = 0; i < allMaps.Count; i++)
                {
                    MapSelectionState(maps[allMaps[i]].m_DeathMatch, allMaps[i]);
                }
                break;
        }
    }

    /// <summary>
    /// Starts again with the same selection and mode.
    /// </summary>
    public void PlayAgain()
    {
        StartGame();
    }

    public void StartGame()
    {
        // An empty selection shows an error instead of starting.
        if (selectedMaps.Count == 0)
        {
            Account.Instance.CreateErrorPopUp(Localization.Get("ErrorLevelSelect1"), string.Empty, true);
			return;
        }
        if (Account.Instance.GetSinglePlayer())
        {
            // The upper bound of integer Range is excluded, so with 3 selected maps the index is
            // 0, 1 or 2.
            var index = UnityEngine.Random.Range(0, selectedMaps.Count);

            Dictionary<string, string> assignValues = new Dictionary<string, string>();
            assignValues.Add("Game Type", "Singleplayer");
            assignValues.Add("Maps selected", selectedMaps.Count.ToString());
            for (int i = 0; i < selectedMaps.Count; i++)
            {
                // Each map gets its own key, so a repeated name in selectedMaps would make Add
                // throw.
                assignValues.Add("Selected Map" + selectedMaps[i], gameMode);
            }

            AnalyticsManager.LogEvent("Game Started", assignValues);

            switch (selectedMaps.Count > 0)
            {
                case true:
                    UnityEngine.PlayerPrefs.SetString("SingleplayerGameMode", gameMode);
                    UnityEngine.PlayerPrefs.Save();
                    panelManager.LoadSinglePlayerLevelAsync(selectedMaps[index], gameMode);
                    break;
            }
        }
        else
        {
            switch (selectedMaps.Count > 0)
            {
                case true:
                    Dictionary<string, string> assignValues = new Dictionary<string, string>();
                    assignValues.Add("Game Type", "Multiplayer");
                    assignValues.Add("Maps selected", selectedMaps.Count.ToString());
                    for (int i = 0; i < selectedMaps.Count; i++)
                    {
                        assignValues.Add("Selected Map" + selectedMaps[i], gameMode);
                    }

                    AnalyticsManager.LogEvent("Game Started", assignValues);

                    panelManager.CloseLevelSelectScreen();
                    panelManager.LoadingScreenPanel.SetActive(true);
                    // The lobby gets the map names and mode before its Awake is called directly.
                    multiplayerLobby.SetMapNames(selectedMaps.ToArray());
                    multiplayerLobby.enabled = true;
                    multiplayerLobby.SetGameMode(gameMode);
                    UnityEngine.PlayerPrefs.SetString("MultiplayerGameMode", gameMode);
                    UnityEngine.PlayerPrefs.Save();
                    multiplayerLobby.Awake();
                    break;
            }
        }
    }
}
