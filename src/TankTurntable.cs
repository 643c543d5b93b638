using UnityEngine;

/// <summary>
/// Shows one tank model on the garage turntable, turning slowly, in the skin the player picks.
/// </summary>
public class TankTurntable : MonoBehaviour
{
	// Degrees a second the model turns.
	public float rotationSpeed = 20f;

	private GameObject model;

	/// <summary>
	/// Replaces the shown model by the tank prefab of that name.
	/// </summary>
	public void Display(string tankName)
	{
		Remove();

		Object prefab = Resources.Load(tankName);
		if (prefab == null)
		{
			return;
		}

		model = (GameObject)Instantiate(prefab, transform.position, transform.rotation);
		model.transform.parent = transform;
		model.name = tankName;
	}

	/// <summary>
	/// Puts skin id of Account.Instance.skins on the model; tracks and shadow keep their own materials.
	/// </summary>
	public void ChangeSkin(int id)
	{
		if (model == null)
		{
			return;
		}

		MeshRenderer[] renderers = model.GetComponentsInChildren<MeshRenderer>();
		for (int i = 0; i < renderers.Length; i++)
		{
			string part = renderers[i].name;
			if (!part.Equals("Lefttrack") && !part.Equals("Righttrack") && !part.Equals("LefttrackLOD") && !part.Equals("RighttrackLOD") && !part.Equals("TankShadow"))
			{
				renderers[i].material = Account.Instance.skins[id];
			}
		}
	}

	/// <summary>
	/// Takes the shown model away.
	/// </summary>
	public void Remove()
	{
		if (model != null)
		{
			Destroy(model);
			model = null;
		}
	}

	void Update()
	{
		if (model != null)
		{
			model.transform.Rotate(0f, rotationSpeed * Time.deltaTime, 0f);
		}
	}
}
