/*
 * Moves a camera along a closed chain of node transforms, one leg at a time, with SmoothStep-eased
 * Slerp from the previous node to `to`. Init must run first. It appends the camera's current pose
 * as a last node and builds keys parallel to nodes. On arrival at a node that has a SplineKeyNode,
 * Update can send that node's message and waits waitForASeconds before the next leg. At the last
 * node without loop, it snaps the camera there, resets its state and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class SplineHandler : MonoBehaviour {

	Transform from;

	public Camera playerCamera;
	
	public float defaultDuration = 3.0f;
	public float duration = 5.0f;
	public Transform to;
	public float timer;
	public float timer2;
	public float t;
	public int currentID;
	public List<Transform> nodes = new List<Transform>();


    public bool useSplineKeyNodes = true;
    public List<SplineKeyNode> keys = new List<SplineKeyNode>();
	public bool callWhenFinished = true;
	public GameObject eventReceiver;
	public string callFunction = string.Empty;
	
	public bool useNodesDurations = true;

	public bool init = false;
	public bool arrived = false;
	public bool loop = false;

    public void Reset()
    {
        init = false;
        timer = 0.0f;
        timer2 = 0.0f;
        t = 0.0f;
        currentID = 0;
        init = false;
        arrived = false;
        keys.Clear();
        nodes.Clear();
    }

	public void Init () {
		
		if(playerCamera == null)
		{
			playerCamera = GetComponent<Camera>();
		}
		
		if(playerCamera != null)
		{
			from = playerCamera.transform;
		}

        // The first leg starts from this pose, because fromID wraps to the last index, and a run
        // without loop ends back here.
        var playerCameraStart = new GameObject("playerCameraStart");
        playerCameraStart.transform.rotation = from.transform.rotation;
        playerCameraStart.transform.position = from.transform.position;
        nodes.Add(playerCameraStart.transform);

		
		if(nodes.Count != 0)
		{
			to = nodes[0];
		}
		
		if(useSplineKeyNodes)
		{
			// keys[i] matches nodes[i], with null where a node has no SplineKeyNode.
			for(int i = 0;i < nodes.Count; ++i)
			{
				if(nodes[i].GetComponent<SplineKeyNode>() != null)
				{
					keys.Add(nodes[i].GetComponent<SplineKeyNode>());
				}
				else
				{
					keys.Add(null);
				}
			}
		}
		
		if(useSplineKeyNodes && useNodesDurations)
		{
			if(keys[currentID] != null)
			{
				duration = keys[currentID].arriveInSeconds;
			}
			else
			{
				duration = defaultDuration;
			}
			
		}
		
		init = true;
	}
	
	void Update () {
		if(!init)
		{
			return;
		}
		
		if(nodes.Count == 0)
		{
			return;
		}
		
		if(!arrived)
		{
			timer += Time.deltaTime;
			if(timer >= duration)
			{
				timer = 0.0f;
				arrived = true;
			}
		}
		
		// With loop on, this repeats every frame the last node waits. Without loop, the next block
		// ends the run in the same frame.
		if(currentID == nodes.Count - 1 && arrived)
		{
			if(callWhenFinished)
			{
				if(eventReceiver != null && callFunction != string.Empty)
				{
					eventReceiver.SendMessage(callFunction);
				}
			}
		}
		
		if(currentID == nodes.Count - 1 && arrived && !loop)
		{
			playerCamera.transform.position = to.position;
			playerCamera.transform.rotation = to.rotation;
			
			timer = 0.0f;
			timer2 = 0.0f;
			t = 0.0f;
            currentID = 0;
			init = false;
			arrived = false;
			
			this.enabled = false;
			return;
		}
		
		if(arrived && useSplineKeyNodes)
		{
			if(keys[currentID] != null)
			{
				
				// timer2 is zero only on the first waiting frame, so the message is sent once per
				// arrival.
				if(timer2 == 0.0f)
				{
					if(keys[currentID].callWhenArrived)
					{
						keys[currentID].eventReceiver.SendMessage(keys[currentID].functionName);
						keys[currentID].TutorialOpenTextMessage();
					}
				}
					
				timer2 += Time.deltaTime;
				if(timer2 >= keys[currentID].waitForASeconds)
				{
					timer2 = 0.0f;
					currentID += 1;
					if(currentID >= nodes.Count)
					{
						currentID = 0;
					}	
					to = nodes[currentID];
					arrived = false;
					
					
					if(useNodesDurations)
					{
						
						if(keys[currentID] != null)
						{
							duration = keys[currentID].arriveInSeconds;
						}
						else
						{
							duration = defaultDuration;
						}
					}

                    // Counts this frame toward the new leg, since timer was reset on arrival.
                    timer += Time.deltaTime;
				}	
				else
				{
					return;
				}
				
				
					
			}
					
		}
		// A node without a key node is passed on at once, as when key nodes are off.
		if(arrived && (!useSplineKeyNodes || keys[currentID] == null))
		{
			currentID += 1;
			if(currentID >= nodes.Count)
			{
				currentID = 0;
			}
			to = nodes[currentID];
			arrived = false;
			if(useSplineKeyNodes && useNodesDurations)
			{
				duration = keys[currentID] != null ? keys[currentID].arriveInSeconds : defaultDuration;
			}
				
		}
		
		
		// For example, timer 1.5 with duration 3 gives t 0.5. SmoothStep keeps 0.5 there and eases
		// both ends.
		t = timer / duration;
		
		// Node 0's leg starts from the last node, which closes the loop.
		int fromID = 0;
		if(currentID == 0)
		{ 
			fromID = nodes.Count - 1;
		}
		else 
		{
			fromID = currentID - 1;
		}
		
		playerCamera.transform.position = Vector3.Slerp(nodes[fromID].position, to.position, Mathf.SmoothStep(0.0f, 1.0f, t));
        playerCamera.transform.rotation = Quaternion.Slerp(nodes[fromID].rotation, to.rotation, Mathf.SmoothStep(0.0f, 1.0f, t));
	}
}
