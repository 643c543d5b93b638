using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// History of the menu's panel changes, for the back key. Each step shows its current panels and
/// hides the previous ones; going back hides the current panels and shows again the previous ones
/// the step hid. A step that hid none of them (it was made from a screen outside the history, like
/// the reward screen) shows them all.
/// </summary>
public class UndoManager : MonoBehaviour
{
	private class Step
	{
		public List<GameObject> current;
		public List<GameObject> previous;
		public List<GameObject> hidden;
	}

	private List<Step> steps = new List<Step>();

	/// <summary>
	/// Hides the previous panels, shows the current ones and remembers the step.
	/// </summary>
	public void Set(List<GameObject> current, List<GameObject> previous)
	{
		Step step = new Step();
		step.current = current;
		step.previous = previous;
		step.hidden = new List<GameObject>();
		for (int i = 0; i < previous.Count; i++)
		{
			if (previous[i] != null && previous[i].activeSelf)
			{
				step.hidden.Add(previous[i]);
			}
		}
		steps.Add(step);

		SetActive(previous, false);
		SetActive(current, true);
	}

	/// <summary>
	/// Undoes the last step; does nothing when there is none.
	/// </summary>
	public void Back()
	{
		if (steps.Count == 0)
		{
			return;
		}

		Step step = steps[steps.Count - 1];
		steps.RemoveAt(steps.Count - 1);

		SetActive(step.current, false);
		SetActive(step.hidden.Count > 0 ? step.hidden : step.previous, true);
	}

	/// <summary>
	/// Goes back at once from code that leaves a panel and goes on (RegisterPanel.Login).
	/// </summary>
	public void BackImmediate()
	{
		Back();
	}

	/// <summary>
	/// Forgets every step, for a panel that starts a new history.
	/// </summary>
	public void Reset()
	{
		steps.Clear();
	}

	private void SetActive(List<GameObject> panels, bool state)
	{
		for (int i = 0; i < panels.Count; i++)
		{
			if (panels[i] != null)
			{
				panels[i].SetActive(state);
			}
		}
	}
}
