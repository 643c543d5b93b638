using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Attribute just declares what you want. Two lists of gameobjects the GUI will 
/// enable and disable and we can even decide what page shows up behind that will
/// be solid. We also just decide which page will go back 
/// to if back is pressed
/// </summary>
public class Attributes : MonoBehaviour
{
    /// <summary>
    /// List of items we want kept active behind what we want enabled
    /// </summary>
    public List<GameObject> solidList;

    /// <summary>
    /// List of items we want enabled
    /// </summary>
    public List<GameObject> enableList;

    /// <summary>
    /// List of items we want disabled
    /// </summary>
    public List<GameObject> disableList;

    /// <summary>
    /// What previous page do we want to when we hit back
    /// </summary>
    public Attributes previous;
}
