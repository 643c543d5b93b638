/*
 * Declares a ResizableGrid subtype that adds no members of its own.
 */
using UnityEngine;

public class SkinGrid : ResizableGrid
{
}
