// Stands in for T4M's T4MObjSC, the terrain-shader component of the T4M terrain tool. The game
// only finds it and reads its collider and transform; it keeps nothing and draws nothing.
using UnityEngine;

public class T4MObjSC : MonoBehaviour
{
}
