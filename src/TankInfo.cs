/*
 * Keeps a tank model's skin in step with its chosen skin index and its locked and bought flags,
 * and saves the index per user in PlayerPrefs outside single-player. Start loads the saved index,
 * or 0 in single-player, and Update repaints the child meshes whenever the state differs from what
 * was last painted.
 */
using UnityEngine;

public class TankInfo : MonoBehaviour
{
	private Tank tank;
	public bool buy;
	public bool locked;
	public int upgradeCount;
	public int sortID;
	public int currentId;

    public Transform mTrans;
	/// <summary>
	/// Starts at -1, which never equals a valid index, so the first active Update always repaints.
	/// </summary>
	private int lastId = -1;
	private bool lastLocked, lastBuy;

    // Tank properties
    public Tank Tank { get { return tank; } set { tank = value; } }
    public bool Buy { get { return buy; } set { buy = value; } }
    public bool Locked { get { return locked; } set { locked = value; } }
    public int UpgradeCount { get { return upgradeCount; } set { upgradeCount = value; } }
    public int SortID { get { return sortID; } set { sortID = value; } }

	void Start () 
	{
		lastId = -1;
		if(Account.Instance.GetSinglePlayer()) currentId = 0;
		else currentId = PlayerPrefs.GetInt(Account.Instance.userName+name+"skin06axc34bId", 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Repaints when the skin index or the locked or buyable state changes. While the object is
		// inactive, the last values stay behind, so the repaint runs once it becomes active.
		if((currentId!=lastId || locked!=lastLocked || buy!=lastBuy) && gameObject.activeSelf)
		{
			// In multiplayer, locked and not bought gives blackSkin and locked and bought gives
			// greySkin; otherwise skins[currentId] is used, so currentId must be within skins.
			// Track, track LOD and shadow renderers keep their material.
			MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer>();
			for (int i = 0; i < renderers.Length ; i++)
			{

				if(!Account.Instance.GetSinglePlayer() && Locked && !Buy && !renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") && !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") && !renderers[i].name.Equals("TankShadow"))
				{renderers[i].material = Account.Instance.blackSkin;}
				else if (!Account.Instance.GetSinglePlayer() && Locked && Buy && !renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") && !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") && !renderers[i].name.Equals("TankShadow"))
				{renderers[i].material = Account.Instance.greySkin;}
				else if(!renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") && !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") && !renderers[i].name.Equals("TankShadow"))
				{renderers[i].material = Account.Instance.skins[currentId];}


			}
			if(!Account.Instance.GetSinglePlayer()){
				// The index is only written after a repaint, so it is saved only when the state
				// changed.
				PlayerPrefs.SetInt(Account.Instance.userName+name+"skin06axc34bId", currentId);
			}
			
			// Recording the painted state stops further repaints until a value changes again.
			lastId = currentId;
			lastLocked = locked;
			lastBuy = buy;
		}
	}
    


}
