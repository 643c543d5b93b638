/*
 * Provides the shared prefab instantiation for UI builders and a base for pop-ups. While a pop-up
 * is enabled, it places an input blocker under the UI root, and clicking the blocker closes the
 * pop-up by disabling it.
 */
using UnityEngine;

public abstract class ICreateUIElement : MonoBehaviour
{
	/// <summary>
	/// Creates the prefab under the parent, then resets local position, scale and rotation, because
	/// reparenting keeps the world values.
	/// </summary>
	protected GameObject CreateUIElement(GameObject prefab, Transform parent)
	{
		var go = (GameObject)Instantiate(prefab, Vector3.zero, Quaternion.identity);

		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		go.transform.localRotation = Quaternion.identity;

		return go;
	}
}

public abstract class IPopUp<T> : ICreateUIElement 
{
	[SerializeField]
	private GameObject prefab_inputBlocker;
	private InputBlocker m_inputBlocker;

	protected Transform m_transTarget;

	#region MonoBehaviour
	protected virtual void Awake()
	{
		// The blocker's parent is the first UIRoot found in the scene.
		m_transTarget = ((UIRoot)GameObject.FindObjectOfType(typeof(UIRoot))).transform;
	}

	protected virtual void OnEnable()
	{
		if(m_transTarget != null)
			CreateInputBlocker(m_transTarget);
	}
	#region Creator
	private void CreateInputBlocker(Transform parent)
	{
		// A pop-up has at most one blocker, so enabling again while one exists adds no second
		// blocker.
		if(m_inputBlocker == null)
		{
			var go = (GameObject)Instantiate(prefab_inputBlocker, Vector3.zero, Quaternion.identity);
			
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			go.transform.localRotation = Quaternion.identity;
			
			m_inputBlocker = go.GetComponent<InputBlocker>();
			// A blocker click calls ClosePopUp by name, and the resulting OnDisable destroys the
			// blocker.
			m_inputBlocker.ClickArea.onClick.Add(new EventDelegate(this, "ClosePopUp"));
		}
	}
	protected virtual void CreatePopUp(ref T data)
	{
	}
	#endregion Creator

	protected virtual void OnDisable()
	{
		// No blocker without a UI root, and none once the root is unloaded with it.
		if(m_inputBlocker != null)
			NGUITools.DestroyImmediate(m_inputBlocker.gameObject);
		m_inputBlocker = null;
	}
	#endregion MonoBehaviour

	#region Disabler
	public virtual void ClosePopUp(GameObject go = null)
	{
		enabled = false;
	}

	#endregion Disabler
}
