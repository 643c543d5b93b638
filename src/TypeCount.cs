/*
 * IsMax compares entry 0 with entry 1 of the red array when team is true, otherwise of the blue
 * array.
 */
using UnityEngine;

public class TypeCount {
	
	int[] red;
	int[] blue;
	
	public TypeCount(int[] _red, int[] _blue)
	{
		red = _red;
		blue = _blue;
	}

	public bool IsMax(bool team)
	{
		if(team)
		{
			return (red[0] == red[1]);
		}
		return (blue[0] == blue[1]);
	}
}
