/*
 * Seconds a text row has been shown; handlers advance and check it.
 */
using UnityEngine;

public class KillTextItem : MonoBehaviour {

    public float timer;

}
