using UnityEngine;

/// <summary>
/// Adds nothing to ResizableGrid beyond being its own component type.
/// </summary>
public class LevelSelectGrid : ResizableGrid {

}
