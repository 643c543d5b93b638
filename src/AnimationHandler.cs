/*
 * Plays a legacy Animation forwards or backwards. Start fetches the component and applies the
 * stored speed, but only when none was assigned. Pressing J reapplies that speed and plays the
 * clip.
 */
using UnityEngine;

// Animation class for UI Elements
public class AnimationHandler : MonoBehaviour
{
	#region variables
	public Animation anim;
	public string clip = "Take 001";
	public float speed = 1.0f;
	#endregion
	
	#region startup
	void Start() {
		if (anim == null) {
			anim = GetComponent<Animation>();
			UpdateAnimationSpeed(speed);
		}
	}
	#endregion
	
	#region animation handler
	public void UpdateAnimationSpeed(float speed) {
		foreach(AnimationState state in anim) {
			state.speed = speed;
			// A negative speed runs the clip backwards, so each clip is rewound to its end rather
			// than to zero.
			if (speed < 0)
				state.time = state.length;
			else
				state.time = 0;
		}
		this.speed = speed;
	}
	public void Play() { anim.Play(); }
	#endregion
	
	#region test
	void Update() {
		if (Input.GetKeyDown(KeyCode.J)) {
			UpdateAnimationSpeed(speed);
			anim.Play();
		}
	}
	#endregion
}
