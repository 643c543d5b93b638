/*
 * Rotates the player's third-person pivot from a stored start rotation back to identity over about
 * one second after StartCentering is called, and turns off Hud looking while it runs.
 * SetStartingRotation replaces the start rotation for the next pass.
 */
using UnityEngine;

public class CenterCamera : MonoBehaviour {

	// Use this for initialization
    private bool done = true;
    private float fraction;
    private Quaternion originalRotation;
    private float originalRotationY;
    private bool currentRotationSet;
    private Player player;
    private Hud hud;

    void Start()
    {
        player = (Player)FindObjectOfType(typeof(Player));
        originalRotation = player.camT.GetChild(0).transform.localRotation;
        originalRotationY = player.camT.GetChild(0).transform.localRotation.eulerAngles.y;
        hud = (Hud)FindObjectOfType(typeof(Hud));
	}
	
	// Update is called once per frame
	void Update () 
    {
        // The reset runs at the start of the frame after fraction reaches 1, so the last lerp step
        // uses a value of 1 or more, which Quaternion.Lerp clamps to the end rotation.
        if (fraction >= 1.0f)
        {
            done = true;
            fraction = 0;
            currentRotationSet = false;
            hud.lookingEnabled = true;
        }
        if (!currentRotationSet && !done)
        {
            currentRotationSet = true;
        }
        if (!done && currentRotationSet)
        {
            if(hud.lookingEnabled){
                hud.lookingEnabled = false;
            }

            fraction += Time.deltaTime;
            player.thirdRotPoint.parent.transform.rotation = Quaternion.Lerp(originalRotation, Quaternion.Euler(new Vector3(0, 0, 0)),fraction);
            // Copies the pivot's local yaw into the camera rotation, keeping its x and z.
            player.SetCamRot(new Vector3(player.GetCamRot().x, player.thirdRotPoint.parent.transform.localRotation.eulerAngles.y, player.GetCamRot().z));
        }
	}

    public void StartCentering()
    {
        done = false;
    }

    public void SetStartingRotation(Quaternion startingRotation)
    {
        originalRotation = startingRotation;
        currentRotationSet = true;
    }
}
