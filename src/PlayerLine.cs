/*
 * Displays one scoreboard row. Setup stores the name, kill and death counts and team code, then
 * writes them to three labels, colouring all three green for the local player's row and white
 * otherwise. ScorePanel uses the back-link fields to tie the row to its lobby player or bot.
 */
using UnityEngine;

public class PlayerLine : MonoBehaviour {

    public UILabel nameLabel;
    public UILabel killLabel;
    public UILabel deathLabel;

    public int kills;
    public int deaths;

    /// <summary>
    /// Slot index in the row's column, written by ScorePanel.AssignToTeam; team uses 1 for red, 2
    /// for blue and -1 for deathmatch.
    /// </summary>
    public int id;
    public int team;

    public string playerName;

    // Pet objects back links.
    public LobbyPlayer petPlayer;
    public BotDummy petBot;
    
    // Initialization.
    public void Setup(string name, int kills, int deaths, int team, bool isPlayer)
    {
        transform.localScale = Vector3.one;
        playerName = name;
        this.kills = kills;
        this.deaths = deaths;
        this.team = team;
        if (isPlayer) {
            nameLabel.color = new Color(0.0f, 1.0f, 0);
            killLabel.color = new Color(0.0f, 1.0f, 0);
            deathLabel.color = new Color(0.0f, 1.0f, 0);
        } else {
            nameLabel.color = new Color(1.0f, 1.0f, 1.0f);
            killLabel.color = new Color(1.0f, 1.0f, 1.0f);
            deathLabel.color = new Color(1.0f, 1.0f, 1.0f);
        }
        nameLabel.text = playerName;
        killLabel.text = kills.ToString();
        deathLabel.text = deaths.ToString();
    }
}
