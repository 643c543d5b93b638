using UnityEngine;

/// <summary>
/// Offline stand-in for a LobbyPlayer: one for every tank of a single-player match (the player's
/// is named "Player"). Game spawns a tank for it, Shared counts its kills and deaths.
/// </summary>
public class BotDummy : MonoBehaviour
{
	public bool red;
	public bool isPlayer;
	public bool teamSet;

	// Set while its tank is being spawned, so only one is made.
	public bool spawning;

	public int singlePlayerId;
	public int spectatorCamera = -1;

	// Name of the tank prefab its tank uses.
	public string modelName;

	// Where its tank comes in; zero while no spawn is reserved.
	public Vector3 spawnPoint;
	public Quaternion spawnRotation = Quaternion.identity;

	// Seconds until it may spawn; runs down all the time.
	public float spawnTimer;

	// The respawn time given last, which grows with every death.
	public float lastSpawnTimer;

	public int kills, deaths;

	// Round time left at its last kill.
	private double lastKillTime;

	void Update()
	{
		spawnTimer -= Time.deltaTime;
	}

	public void SetSpawnTimer(float timer)
	{
		spawnTimer = timer;
		lastSpawnTimer = timer;
	}

	public float GetLastSpawnTimer()
	{
		return lastSpawnTimer;
	}

	public void AddKill()
	{
		kills++;
	}

	public void AddDeath()
	{
		deaths++;
	}

	public int GetKills()
	{
		return kills;
	}

	public int GetDeaths()
	{
		return deaths;
	}

	public void SetLastKillTime(double time)
	{
		lastKillTime = time;
	}

	public double GetLastKillTime()
	{
		return lastKillTime;
	}

	public string GetName()
	{
		return name;
	}
}
