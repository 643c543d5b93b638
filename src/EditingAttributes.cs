/*
 * When usePercents is set, Start turns the fractional minSize and maxSize into pixel bounds from
 * the current screen size, e.g. 0.25 × 1280 = 320 wide.
 */
using UnityEngine;

public class EditingAttributes : MonoBehaviour {

	public bool usePercents;
	public Vector2 minSize, maxSize;
	public UIWidget parentWidget;
	public bool InGame;
	public editButtons button;
	
	public int minWidth, minHeight, maxWidth, maxHeight;
	
	public void Start(){
		if(usePercents){
			minWidth = (int)(Screen.width * minSize.x);
			minHeight = (int)(Screen.height * minSize.y);
			
			maxWidth = (int)(Screen.width * maxSize.x);
			maxHeight = (int)(Screen.height * maxSize.y);
		}
	}
	
}
