/*
 * Declares no members of its own, so it only inherits Photon.MonoBehaviour.
 */
using UnityEngine;

public class SpawnParent : Photon.MonoBehaviour
{

}
