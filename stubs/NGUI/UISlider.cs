// Stands in for NGUI's UISlider: a progress bar the player can drag (dragging is not simulated;
// the host sets value).
using UnityEngine;

public class UISlider : UIProgressBar
{
	/// <summary>Old name of value.</summary>
	public float sliderValue { get { return value; } set { this.value = value; } }
}
