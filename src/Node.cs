using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waypoint of the bots' path search (the A* of Bot.FindPath): its links to the nodes reachable
/// from it, and the values of the current search.
/// </summary>
public class Node : Bs
{
	// Nodes a tank can drive to from here. Left empty in the level, Start links every node in sight.
	public List<Node> connectedNodes = new List<Node>();

	// Node the current search reached this one from; null on the start node.
	internal Node parentNode;

	// Cost from the search start.
	private int g;

	// Cost from the start plus the estimate to the goal.
	private float f;

	public virtual void Start()
	{
		if (connectedNodes.Count == 0)
		{
			GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
			for (int i = 0; i < nodes.Length; i++)
			{
				Node node = nodes[i].GetComponent<Node>();
				if (node != null && node != this && InSight(node))
				{
					connectedNodes.Add(node);
				}
			}
		}

		Reset();
	}

	// Nothing solid of the level lies between the two nodes, 2 units above them so the ground under
	// them does not count; triggers (capture areas) and the nodes themselves do not block.
	private bool InSight(Node node)
	{
		Vector3 from = position + Vector3.up * 2f;
		Vector3 to = node.position + Vector3.up * 2f;
		RaycastHit[] hits = Physics.RaycastAll(from, to - from, (to - from).magnitude, LevelMask);
		for (int i = 0; i < hits.Length; i++)
		{
			if (!hits[i].collider.isTrigger && hits[i].collider.gameObject != gameObject && hits[i].collider.gameObject != node.gameObject)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Clears the values of the last search.
	/// </summary>
	public void Reset()
	{
		parentNode = null;
		g = 0;
		f = 0f;
	}

	/// <summary>
	/// F is G plus the estimate to the goal at (x, z), measured like the step costs of Bot.FindPath:
	/// the squared distance over the ground, x and z.
	/// </summary>
	public void CalculateF(float x, float z)
	{
		float dx = x - position.x, dz = z - position.z;
		f = g + dx * dx + dz * dz;
	}

	public float GetF()
	{
		return f;
	}

	public int GetG()
	{
		return g;
	}

	public void SetG(int value)
	{
		g = value;
	}
}
