/*
 * Assigns the chosen texture to the GUITexture once, at start.
 */
using UnityEngine;

public class FullScreenGUITexture : MonoBehaviour {
	public	GUITexture	GUITex;
	public	Texture		texture;
	
	void Start () {
		GUITex.texture	=	texture;
	}
	
	void Update () 
	{
		
	}
}
