using UnityEngine;

/// <summary>
/// Spawn point of a map (tagged spawn, or DeathMatchSpawn). Game reserves it for a tank through
/// spawnerId and keeps it closed until SpawnResetTimer has run down.
/// </summary>
public class Spawn : Photon.MonoBehaviour
{
	// Team of the spawn in the team modes.
	public bool red;

	// The player (photon view id, or bot id offline) the spawn is reserved for; -1 while free.
	public int spawnerId = -1;

	// Seconds until the spawn may be used again.
	public float SpawnResetTimer = 0f;

	void Update()
	{
		if (SpawnResetTimer > 0f)
		{
			SpawnResetTimer -= Time.deltaTime;
		}
	}

	// The master client keeps the spawns; the others get its values, so a new master goes on with them.
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
			stream.SendNext(red);
			stream.SendNext(spawnerId);
			stream.SendNext(SpawnResetTimer);
		}
		else
		{
			red = (bool) stream.ReceiveNext();
			spawnerId = (int) stream.ReceiveNext();
			SpawnResetTimer = (float) stream.ReceiveNext();
		}
	}
}
