/*
 * Grid for score rows, adding nothing to ResizableGrid.
 */
using UnityEngine;

public class ScoreGrid : ResizableGrid {

}
