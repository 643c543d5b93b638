/*
 * Keeps one owner's list of Ball projectiles, which are fired by reactivating an existing object
 * rather than spawning a new one. After SetPlayer supplies an owner, Update calls Initialize.
 * While connected to Photon, Initialize network-spawns projectileCount Balls off-screen; Balls
 * enter the list through AddProjectile. ShootProjectile first drops destroyed entries and then
 * fires the Ball whose PhotonView id matches the requested one. CleanProjectileList strips dead
 * entries.
 */
using UnityEngine;
using System.Collections.Generic;  

public class ProjectilePooling : MonoBehaviour {


    Player myPlayer;
    bool initialized = false;
    
    public List<Ball> projectiles = new List<Ball>();

    /// <summary>
    /// Number of Balls spawned per owner, also reported by GetProjectileCountPerPlayer.
    /// </summary>
    int projectileCount = 3;

    void Start()
    {   
    }

    public int GetProjectileCountPerPlayer()
    {
        return projectileCount;
    }

    public int GetProjectileCount()
    {
        return projectiles.Count;
    }

    void Initialize()
    {
        if (!initialized)
        {
            if (PhotonNetwork.connected)
            {
                for (int i = 0; i < projectileCount; i++)
                {
                    // Spawned far below the play area at y = -1000 so the Ball is out of view
                    // until ShootProjectile moves it.
                    Ball bullet = (PhotonNetwork.Instantiate("Ball", new Vector3(0, -1000, 0), Quaternion.identity, 0)).GetComponent<Ball>();
                }
                        initialized = true;
            } else {
                for (int i = 0; i < projectileCount; i++)
                {
                }
            }
        }
    }


    


    void Update()
    {
        // Initialization waits for an owner. When offline, initialized stays false, so Update
        // retries each frame until a connection exists.
        if (myPlayer != null && !initialized)
        {
            Initialize();
        }
    }

    public void AddProjectile(Ball projectile)
    {
        projectiles.Add(projectile);
    }

    public void SetPlayer(Player player)
    {
        myPlayer = player;
    }

    public Player GetPlayer()
    {
        return myPlayer;
    }

    public List<Ball> GetProjectiles()
    {
        return projectiles;
    }

    public void ShootProjectile(Vector3 position, Quaternion rotation, float speed, float range, int viewID)
    {

        // A destroyed Ball compares equal to null in Unity. Removing those entries first lets the
        // next loop dereference every remaining entry.
        for (int i = projectiles.Count - 1; i >= 0; --i)
        {
            if (projectiles[i] == null)
            {
                projectiles.RemoveAt(i);
            }
        }

        // Walks backwards so RemoveAt never shifts an index that is still to be visited. Only the
        // entry whose PhotonView id equals viewID is enabled, given range and speed, and placed.
        // Entries without a photonView are network-destroyed and removed.
        for (int i = projectiles.Count - 1; i >= 0; i--)
        {
            if (projectiles[i].gameObject != null && projectiles[i].photonView != null)
            {
                if (projectiles[i].photonView.viewID == viewID)
                {
                    projectiles[i].EnableProjectile(position, rotation);
                    projectiles[i].SetRange(range);
                    projectiles[i].SetSpeed(speed);
                    projectiles[i].gameObject.transform.position = position;
                    projectiles[i].gameObject.transform.rotation = rotation;
                }
            }
            else
            {
                if (projectiles[i].gameObject != null)
                {
                    PhotonNetwork.Destroy(projectiles[i].gameObject);
                }
                projectiles.RemoveAt(i);
            }
        }
    }

    public void CleanProjectileList()
    {
        bool cleaned = false;
        // Removes at most one entry per scan, then recurses to rescan from the start until a scan
        // removes nothing. For example, two null entries take three calls.
        for (int i = 0; i < projectiles.Count; i++)
        {
            if (projectiles[i] != null)
            {
                if (projectiles[i].gameObject == null)
                {
                    Destroy(projectiles[i].gameObject);
                    projectiles.RemoveAt(i);
                    cleaned = true;
                    break;
                }
            }
            else
            {
                projectiles.RemoveAt(i);
                cleaned = true;
                break;
            }
        }
        if (cleaned)
        {
            CleanProjectileList();
        }
    
    }
}
