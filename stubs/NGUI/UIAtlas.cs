// Stands in for NGUI's UIAtlas: the material its sprites are cut from. Holds no sprite data.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	[HideInInspector][SerializeField] Material material;

	public Material spriteMaterial
	{
		get { return material; }
		set { material = value; }
	}

	public Texture texture { get { return material != null ? material.mainTexture : null; } }
}
