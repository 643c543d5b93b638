using UnityEngine;

/// <summary>
/// Per-map settings read by LevelManager. levelName is the key in its maps dictionary and in
/// PlayerPrefsX.
/// </summary>
public class LevelSelectAttribute : MonoBehaviour
{
    public string levelName;
    public bool supportKingOfTheHill;
    public bool supportTeamBattle;
    public bool supportDeathMatch;
}
