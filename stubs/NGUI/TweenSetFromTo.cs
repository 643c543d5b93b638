// Stands in for TweenSetFromTo, a helper the game keeps beside its NGUI tweens (the tutorial's
// move-pad thumb uses it with a TweenPosition). While enabled it points the position tween on its
// object from one transform to another every frame, so the tween follows those objects wherever
// the layout puts them. An unset end is left as it is.
using UnityEngine;

public class TweenSetFromTo : MonoBehaviour
{
	public TweenPosition tween;
	public Transform from;
	public Transform to;

	void OnEnable () { Apply(); }

	void Update () { Apply(); }

	public void Apply ()
	{
		if (tween == null) tween = GetComponent<TweenPosition>();
		if (tween == null) return;

		if (from != null) tween.from = ToTweenSpace(from.position);
		if (to != null) tween.to = ToTweenSpace(to.position);
	}

	Vector3 ToTweenSpace (Vector3 world)
	{
		Transform parent = tween.transform.parent;
		return parent != null ? parent.InverseTransformPoint(world) : world;
	}
}
