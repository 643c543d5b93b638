// Stands in for NGUI's UIDrawCall. Nothing is drawn, so no draw call is ever made: widgets answer
// null for drawCall. Holds the clipping kinds panels use.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	public enum Clipping { None = 0, SoftClip = 3, ConstrainButDontClip = 4 }

	public Material dynamicMaterial;
}
