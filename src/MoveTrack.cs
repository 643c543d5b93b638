using UnityEngine;

/// <summary>
/// Cycles track texture frames: GearStatus 0 stops, 1 steps forward, 2 steps backward through
/// _Game.trackTextures.
/// </summary>
public class MoveTrack : Bs {
	public int currentTTIdx = 0, GearStatus = 0;
	public static class GearState { public const int STEADY = 0, TRACK = 1; }	// GearStatus values Bot sets: stop, forward
	public float speed = 40.0f, moveTick = 0.1f;
	
	void Update () {
		switch(GearStatus) {
		case GearState.STEADY: //stop
			break;
		case GearState.TRACK: //foward
			// A speed below 1 is tripled every frame until it reaches at least 1.
			if (speed<1) { //this is a cheat, I dont know why speed is low on Network Client
				speed = speed * 3;
			}
			
			if (Time.time>moveTick && _Game.trackTextures.Length>0) {
				currentTTIdx++;
				if (currentTTIdx>=_Game.trackTextures.Length) {
					currentTTIdx = 0;
				}
				if (renderer != null) {
					renderer.material.mainTexture = _Game.trackTextures[currentTTIdx];
				}
				
				// The frame interval is 0.3 / speed, capped at 0.8 s; at speed 40 it is 0.0075 s,
				// so at most one frame advances per Update.
				float tt = 0.3f/speed;
				if (tt>0.8f) {
					tt = 0.8f;
				}
				moveTick = Time.time+tt;
			}
			break;
		case 2: //backward
			if (speed<1) { //this is a cheat, I dont know why speed is low on Network Client
				speed = speed * 3;
			}
			
			if (Time.time>moveTick && _Game.trackTextures.Length>0) {
				currentTTIdx--;
				// Stepping backward from the first frame wraps to the last.
				if (currentTTIdx<0) {
					currentTTIdx = _Game.trackTextures.Length-1;
				}
				if (renderer != null) {
					renderer.material.mainTexture = _Game.trackTextures[currentTTIdx];
				}
				float tt = 0.3f/speed;
				if (tt>0.8f) {
					tt = 0.8f;
				}
				moveTick = Time.time+tt;
			}
			break;
		}
    }	
}
