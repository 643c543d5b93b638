/*
 * Puts the second material in skins on the body meshes of the first Tank found in the scene. It
 * skips the track and shadow renderers by their object names.
 */
using UnityEngine;

public class ChangeSkin : MonoBehaviour
{
    public Material[] skins;
    Tank selectedTank;
    Renderer[] renderers;

    /// <summary>
    /// skins needs at least two entries, because index 1 is read.
    /// </summary>
    void Awake()
    {
        selectedTank = (Tank)FindObjectOfType(typeof(Tank));
        renderers = selectedTank.GetComponentsInChildren<MeshRenderer>();

        for(int i = 0; i < renderers.Length; i++)
        {
            if(!renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") && 
                !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") && 
                !renderers[i].name.Equals("TankShadow"))
            {
                renderers[i].material = skins[1];
            }
        }
    }

    /// <summary>
    /// Repeats the Awake pass every frame, so a Tank that appears or changes after Awake also gets
    /// the skin.
    /// </summary>
    void Update()
    {
        selectedTank = (Tank)FindObjectOfType(typeof(Tank));
        renderers = selectedTank.GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < renderers.Length; i++)
        {
            if (!renderers[i].name.Equals("Lefttrack") && !renderers[i].name.Equals("Righttrack") &&
                !renderers[i].name.Equals("LefttrackLOD") && !renderers[i].name.Equals("RighttrackLOD") &&
                !renderers[i].name.Equals("TankShadow"))
            {
                renderers[i].material = skins[1];
            }
        }
    }
}
