/*
 * Fades a hit indicator sprite out over two seconds and then destroys it and this object, while
 * holding a starting position that other code can set and read.
 */
using UnityEngine;

public class HitIndicator : MonoBehaviour {
	public UISprite hitIndicator;
	private float lifeTime;
	private float maxTime;
	private Vector3 startingPos;
	
	// Use this for initialization
	void Start () {
		this.lifeTime = 2;
		this.maxTime = this.lifeTime;
	
	}
	
	// Update is called once per frame
	void Update () {
		
		this.lifeTime -= Time.deltaTime;
		if (this.lifeTime <= 0)
		{
			Destroy(this.hitIndicator.gameObject);
			Destroy(this.gameObject);
		}
		
		if (this.hitIndicator != null)
		{
			// For example, after 1 s the alpha is 1/2 = 0.5.
			this.hitIndicator.alpha = this.lifeTime / this.maxTime;
		}
	}
	
	public void SetStartingPosition(Vector3 startingPos)
	{
		this.startingPos = startingPos;
	}
	
	public Vector3 GetStartingPosition()
	{
		return this.startingPos;
	}
}
