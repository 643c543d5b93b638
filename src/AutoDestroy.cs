/*
 * Destroys its own GameObject once the ParticleSystem found on it in Awake has stopped, checking
 * every frame.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{ 
	public ParticleSystem tmpPtclObj;
	
	private void Awake()
	{
		tmpPtclObj = gameObject.GetComponent<ParticleSystem>();
	}
	
	private void Update()
	{
		if(tmpPtclObj.isStopped)
		{
			Destroy(gameObject);
		}
	}
}
