/*
 * Empty component deriving from Bs; it declares no members of its own.
 */
using UnityEngine;

public class MasterClientManager : Bs {
	
	
}
