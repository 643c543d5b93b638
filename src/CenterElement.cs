/*
 * Shifts this object's local position once, so it sits on a chosen edge or corner of a background
 * transform and is pulled back inward by an offset. The first Update reads the background's scale,
 * multiplied by a second transform's scale if one is set, and takes half of that size along the
 * chosen direction. It then applies the offset and sets init, so later frames do nothing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class CenterElement : MonoBehaviour
{
    public enum Direction
    {
        TOPLEFT,
        TOP,
        TOPRIGHT,
        LEFT,
        RIGHT,
        BOTTOMLEFT,
        BOTTOM,
        BOTTOMRIGHT
    }

    /// <summary>
    /// Guards the one-time shift. The shift is added to localPosition rather than assigned, so
    /// without this flag the object would drift further every frame. Setting it true beforehand
    /// skips the shift entirely.
    /// </summary>
    public bool init;

    public Transform targetBG;
    public Transform targetScale = null;
    public Direction fixDirection = Direction.LEFT;
    public Vector2 offset = Vector2.zero;

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
	    if (!init)
	    {
            // Switch between the centers that we have - then if targetscalse is > 0 take
            // account of this aswell.
	        var transformation = Vector3.zero;
	        float width, height;
	        // Width and height come from local scales only, so any scaling on the background's
	        // parents is not counted.
	        if (targetScale != null)
	        {
                width = targetBG.localScale.x * targetScale.localScale.x;
                height = targetBG.localScale.y * targetScale.localScale.y;
            }
	        else
	        {
                width = targetBG.localScale.x;
                height = targetBG.localScale.y;
            }
                

	        // Example: width 4, height 2 and TOPLEFT give (-2, 1). With offset (0.5, 0.25), the
	        // steps below turn this into (-1.5, 0.75).
	        switch (fixDirection)
	        {
                case Direction.TOPLEFT:
                    transformation = new Vector2(-width / 2.0f, height / 2.0f);
			        break;
                case Direction.TOP:
                    transformation = new Vector2(0, height / 2.0f);
                    break;
                case Direction.TOPRIGHT:
                    transformation = new Vector2(width / 2.0f, height / 2.0f);
                    break;
                case Direction.LEFT:
                    transformation = new Vector2(-width / 2.0f, 0f);
                    break;
                case Direction.RIGHT:
                    transformation = new Vector2(width / 2.0f, 0f);
                    break;
                case Direction.BOTTOMLEFT:
                    transformation = new Vector2(-width / 2.0f, -height / 2.0f);
                    break;
                case Direction.BOTTOM:
                    transformation = new Vector2(0f, -height / 2.0f);
                    break;
                case Direction.BOTTOMRIGHT:
                    transformation = new Vector2(width / 2.0f, -height / 2.0f);
                    break;
	        }

            offset = new Vector2(Mathf.Abs(offset.x), Mathf.Abs(offset.y)); // Math abs since we don't want a negative offset.

            // Each axis moves toward zero by the offset. A zero component takes the else branch,
            // so TOP and BOTTOM still shift x by minus offset.x.
            if (transformation.x < 0)
                transformation.x += offset.x;
            else
                transformation.x -= offset.x;
            if (transformation.y < 0)
                transformation.y += offset.y;
            else
                transformation.y -= offset.y;

	        transform.localPosition = transform.localPosition + new Vector3(transformation.x, transformation.y, 0);
	        init = true;
	    }
	}
}
