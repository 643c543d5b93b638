// Stands in for NGUI's NGUIMath: pivot offsets and resizing a widget (moving its sides and, for an
// anchored widget, its anchors with it).
using UnityEngine;

public static class NGUIMath
{
	/// <summary>Unclamped linear interpolation (anchors may lie outside their target).</summary>
	public static float Lerp (float from, float to, float factor) { return from * (1f - factor) + to * factor; }

	/// <summary>Pivot as a fraction of the size: (0,0) bottom-left to (1,1) top-right.</summary>
	public static Vector2 GetPivotOffset (UIWidget.Pivot pv)
	{
		Vector2 v = Vector2.zero;

		if (pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Bottom) v.x = 0.5f;
		else if (pv == UIWidget.Pivot.TopRight || pv == UIWidget.Pivot.Right || pv == UIWidget.Pivot.BottomRight) v.x = 1f;
		else v.x = 0f;

		if (pv == UIWidget.Pivot.Left || pv == UIWidget.Pivot.Center || pv == UIWidget.Pivot.Right) v.y = 0.5f;
		else if (pv == UIWidget.Pivot.TopLeft || pv == UIWidget.Pivot.Top || pv == UIWidget.Pivot.TopRight) v.y = 1f;
		else v.y = 0f;

		return v;
	}

	/// <summary>With the Center pivot, x and y are the new size, shared equally by both sides; with
	/// another pivot they are the offset of that side or corner.</summary>
	public static void ResizeWidget (UIWidget w, UIWidget.Pivot pivot, float x, float y, int minWidth, int minHeight, int maxWidth, int maxHeight)
	{
		if (pivot == UIWidget.Pivot.Center)
		{
			int diffX = Mathf.RoundToInt(x - w.width);
			int diffY = Mathf.RoundToInt(y - w.height);
			diffX = diffX - (diffX & 1);
			diffY = diffY - (diffY & 1);

			if ((diffX | diffY) != 0)
			{
				diffX >>= 1;
				diffY >>= 1;
				AdjustWidget(w, -diffX, -diffY, diffX, diffY, minWidth, minHeight, maxWidth, maxHeight);
			}
			return;
		}

		Vector3 offset = new Vector3(x, y, 0f);
		offset = Quaternion.Inverse(w.cachedTransform.localRotation) * offset;

		switch (pivot)
		{
			case UIWidget.Pivot.BottomLeft: AdjustWidget(w, offset.x, offset.y, 0, 0, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.Left: AdjustWidget(w, offset.x, 0, 0, 0, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.TopLeft: AdjustWidget(w, offset.x, 0, 0, offset.y, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.Top: AdjustWidget(w, 0, 0, 0, offset.y, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.TopRight: AdjustWidget(w, 0, 0, offset.x, offset.y, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.Right: AdjustWidget(w, 0, 0, offset.x, 0, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.BottomRight: AdjustWidget(w, 0, offset.y, offset.x, 0, minWidth, minHeight, maxWidth, maxHeight); break;
			case UIWidget.Pivot.Bottom: AdjustWidget(w, 0, offset.y, 0, 0, minWidth, minHeight, maxWidth, maxHeight); break;
		}
	}

	public static void AdjustWidget (UIWidget w, float left, float bottom, float right, float top)
	{
		AdjustWidget(w, left, bottom, right, top, 2, 2, 100000, 100000);
	}

	/// <summary>Moves each side of the widget by the given amount, keeping the size within the
	/// limits, and moves the anchors of an anchored widget to match.</summary>
	public static void AdjustWidget (UIWidget w, float left, float bottom, float right, float top, int minWidth, int minHeight, int maxWidth, int maxHeight)
	{
		Vector2 piv = w.pivotOffset;
		Transform t = w.cachedTransform;
		Quaternion rot = t.localRotation;

		int iLeft = Mathf.FloorToInt(left + 0.5f);
		int iBottom = Mathf.FloorToInt(bottom + 0.5f);
		int iRight = Mathf.FloorToInt(right + 0.5f);
		int iTop = Mathf.FloorToInt(top + 0.5f);

		// A centred pivot needs even adjustments
		if (piv.x == 0.5f && (iLeft == 0 || iRight == 0))
		{
			iLeft = ((iLeft >> 1) << 1);
			iRight = ((iRight >> 1) << 1);
		}

		if (piv.y == 0.5f && (iBottom == 0 || iTop == 0))
		{
			iBottom = ((iBottom >> 1) << 1);
			iTop = ((iTop >> 1) << 1);
		}

		Vector3 rotatedTL = rot * new Vector3(iLeft, iTop);
		Vector3 rotatedTR = rot * new Vector3(iRight, iTop);
		Vector3 rotatedBL = rot * new Vector3(iLeft, iBottom);
		Vector3 rotatedBR = rot * new Vector3(iRight, iBottom);
		Vector3 rotatedL = rot * new Vector3(iLeft, 0f);
		Vector3 rotatedR = rot * new Vector3(iRight, 0f);
		Vector3 rotatedT = rot * new Vector3(0f, iTop);
		Vector3 rotatedB = rot * new Vector3(0f, iBottom);

		Vector3 offset = Vector3.zero;

		if (piv.x == 0f && piv.y == 1f)
		{
			offset.x = rotatedTL.x;
			offset.y = rotatedTL.y;
		}
		else if (piv.x == 1f && piv.y == 0f)
		{
			offset.x = rotatedBR.x;
			offset.y = rotatedBR.y;
		}
		else if (piv.x == 0f && piv.y == 0f)
		{
			offset.x = rotatedBL.x;
			offset.y = rotatedBL.y;
		}
		else if (piv.x == 1f && piv.y == 1f)
		{
			offset.x = rotatedTR.x;
			offset.y = rotatedTR.y;
		}
		else if (piv.x == 0f && piv.y == 0.5f)
		{
			offset.x = rotatedL.x + (rotatedT.x + rotatedB.x) * 0.5f;
			offset.y = rotatedL.y + (rotatedT.y + rotatedB.y) * 0.5f;
		}
		else if (piv.x == 1f && piv.y == 0.5f)
		{
			offset.x = rotatedR.x + (rotatedT.x + rotatedB.x) * 0.5f;
			offset.y = rotatedR.y + (rotatedT.y + rotatedB.y) * 0.5f;
		}
		else if (piv.x == 0.5f && piv.y == 1f)
		{
			offset.x = rotatedT.x + (rotatedL.x + rotatedR.x) * 0.5f;
			offset.y = rotatedT.y + (rotatedL.y + rotatedR.y) * 0.5f;
		}
		else if (piv.x == 0.5f && piv.y == 0f)
		{
			offset.x = rotatedB.x + (rotatedL.x + rotatedR.x) * 0.5f;
			offset.y = rotatedB.y + (rotatedL.y + rotatedR.y) * 0.5f;
		}
		else if (piv.x == 0.5f && piv.y == 0.5f)
		{
			offset.x = (rotatedL.x + rotatedR.x + rotatedT.x + rotatedB.x) * 0.5f;
			offset.y = (rotatedT.y + rotatedB.y + rotatedL.y + rotatedR.y) * 0.5f;
		}

		minWidth = Mathf.Max(minWidth, w.minWidth);
		minHeight = Mathf.Max(minHeight, w.minHeight);

		int finalWidth = w.width + iRight - iLeft;
		int finalHeight = w.height + iTop - iBottom;

		// Keep the size within the limits, moving the side that was adjusted
		Vector3 constraint = Vector3.zero;

		int limitWidth = finalWidth;
		if (finalWidth < minWidth) limitWidth = minWidth;
		else if (finalWidth > maxWidth) limitWidth = maxWidth;

		if (finalWidth != limitWidth)
		{
			if (iLeft != 0) constraint.x -= Mathf.Lerp(limitWidth - finalWidth, 0f, piv.x);
			else constraint.x += Mathf.Lerp(0f, limitWidth - finalWidth, piv.x);
			finalWidth = limitWidth;
		}

		int limitHeight = finalHeight;
		if (finalHeight < minHeight) limitHeight = minHeight;
		else if (finalHeight > maxHeight) limitHeight = maxHeight;

		if (finalHeight != limitHeight)
		{
			if (iBottom != 0) constraint.y -= Mathf.Lerp(limitHeight - finalHeight, 0f, piv.y);
			else constraint.y += Mathf.Lerp(0f, limitHeight - finalHeight, piv.y);
			finalHeight = limitHeight;
		}

		if (piv.x == 0.5f) finalWidth = ((finalWidth >> 1) << 1);
		if (piv.y == 0.5f) finalHeight = ((finalHeight >> 1) << 1);

		Vector3 pos = t.localPosition + offset + rot * constraint;
		t.localPosition = pos;
		w.SetDimensions(finalWidth, finalHeight);

		// The anchors follow, so the next anchor update keeps the new placement
		if (w.isAnchored)
		{
			t = t.parent;
			float x = pos.x - piv.x * finalWidth;
			float y = pos.y - piv.y * finalHeight;

			if (w.leftAnchor.target) w.leftAnchor.SetHorizontal(t, x);
			if (w.rightAnchor.target) w.rightAnchor.SetHorizontal(t, x + finalWidth);
			if (w.bottomAnchor.target) w.bottomAnchor.SetVertical(t, y);
			if (w.topAnchor.target) w.topAnchor.SetVertical(t, y + finalHeight);
		}
	}

	/// <summary>Bounds of the widgets under content, in relativeTo's space.</summary>
	public static Bounds CalculateRelativeWidgetBounds (Transform relativeTo, Transform content)
	{
		UIWidget[] widgets = content.GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);

		bool first = true;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in widgets)
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.worldCorners)
			{
				Vector3 v = relativeTo.InverseTransformPoint(c);
				if (first) { b = new Bounds(v, Vector3.zero); first = false; }
				else b.Encapsulate(v);
			}
		}
		return b;
	}
}
