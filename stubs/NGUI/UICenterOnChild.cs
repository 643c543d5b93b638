// Stands in for NGUI's UICenterOnChild: centres the scroll view above it on the child nearest to
// the panel's centre (Recenter) or on a chosen child (CenterOn). The move is made at once, then
// onFinished runs.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback (GameObject centeredObject);
	public delegate void OnFinished ();

	/// <summary>
	/// Ignored in this stub; NGUI uses it as the strength of the spring that eases the panel onto
	/// the child.
	/// </summary>
	public float springStrength = 8f;
	/// <summary>
	/// Also ignored here, since no dragging is simulated; in NGUI a drag past this distance moves
	/// on to the next child.
	/// </summary>
	public float nextPageThreshold = 0f;
	public OnFinished onFinished;
	public OnCenterCallback onCenter;

	UIScrollView mScrollView;
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	void OnEnable () { Recenter(); }

	/// <summary>Centres on the active child nearest to the panel's centre.</summary>
	public void Recenter ()
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView == null || mScrollView.panel == null) return;

		Vector3[] corners = mScrollView.panel.worldCorners;
		Vector3 panelCenter = (corners[2] + corners[0]) * 0.5f;

		float min = float.MaxValue;
		Transform closest = null;
		Transform trans = transform;

		for (int i = 0, imax = trans.childCount; i < imax; ++i)
		{
			Transform t = trans.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float sqrDist = Vector3.SqrMagnitude(t.position - panelCenter);

			if (sqrDist < min)
			{
				min = sqrDist;
				closest = t;
			}
		}
		CenterOn(closest, panelCenter);
	}

	public void CenterOn (Transform target)
	{
		if (mScrollView == null) mScrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (mScrollView != null && mScrollView.panel != null)
		{
			Vector3[] corners = mScrollView.panel.worldCorners;
			CenterOn(target, (corners[2] + corners[0]) * 0.5f);
		}
	}

	void CenterOn (Transform target, Vector3 panelCenter)
	{
		if (target != null && mScrollView != null && mScrollView.panel != null)
		{
			Transform panelTrans = mScrollView.panel.cachedTransform;
			mCenteredObject = target.gameObject;

			Vector3 cp = panelTrans.InverseTransformPoint(target.position);
			Vector3 cc = panelTrans.InverseTransformPoint(panelCenter);
			Vector3 localOffset = cp - cc;

			if (!mScrollView.canMoveHorizontally) localOffset.x = 0f;
			if (!mScrollView.canMoveVertically) localOffset.y = 0f;
			localOffset.z = 0f;

			mScrollView.MoveRelative(-localOffset);
			if (onFinished != null) onFinished();
		}
		else mCenteredObject = null;

		if (onCenter != null) onCenter(mCenteredObject);
	}
}
