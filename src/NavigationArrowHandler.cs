/*
 * Turns the player's view toward tutorial targets by measuring, every frame, the angle on the
 * ground plane between a camera transform and a destination, and showing TutorialHud widgets based
 * on it. Nothing runs until SetTutorialLookingHandling is called, and refTutorialHud must already
 * be set through SetReferenceToTutorialHud by then. In normal mode it shows a left or right arrow
 * until the target is in view. In tutorial mode it waits for the player to face targetRight and
 * then targetLeft, and marks each success once.
 */
using UnityEngine;

public class NavigationArrowHandler : MonoBehaviour {

	public Transform destination;
	public Transform mTrans;
	public bool showArrow;

	public TutorialHud refTutorialHud;

	public float viewAngle = 30f;
	public float tutorialViewAngle = 10f;

	public bool normalMode;

	public bool initTutorial;
	public bool lookingFinished;

	public bool lookRight = true;

	public Transform targetLeft;
	public Transform targetRight;


	public void SetReferenceToTutorialHud (TutorialHud tHud)
	{
		refTutorialHud = tHud;
	}
	// Set the target from which the player went
	public void SetPlayerCamera(Transform from)
	{
		mTrans = from;
	}
	
	public void SetTarget(Transform to)
	{
		destination = to;
	}

	/// <summary>
	/// Starts the two-step look exercise at the right-hand target. Every destination used here must
	/// carry a TutorialObject, because Update fetches one when a look succeeds.
	/// </summary>
	public void SetTutorialLookingHandling()
	{
		lookRight = true;
		refTutorialHud.ShowSweepThumbRight();
		destination = targetRight;
		initTutorial = true;
		refTutorialHud.ShowLeftDarkLayout();
	}
	
	void Start () 
	{
		// Self init
		if (mTrans == null) {
			mTrans = transform;
		}
	}
	void Update () 
	{	
		if (!initTutorial) return;

		if (destination != null) {
			if (normalMode)
			{
				float angle = GetAngle (destination.position);
				
				// The view cone wraps around zero: with viewAngle 30, angles from 330 to 360 and
				// from 0 to 30 both count as facing the target.
				if (angle >= 360 - viewAngle && angle <= 360 || angle >= 0 && angle <= viewAngle) {
					
					refTutorialHud.CloseNavigation();
				} 
				else {
					if (angle > 0 && angle < 180) {
						refTutorialHud.ShowNavigationArrowLeft();
						
					} 
					else {
						refTutorialHud.ShowNavigationArrowRight();
					}
				}				
			}
			else {
				float angle = GetAngle (destination.position);
				if (angle >= 360 - tutorialViewAngle && angle <= 360 || angle >= 0 && angle <= tutorialViewAngle) {
					if (lookRight)
					{
						// The first hit switches to the left target. The second hit sets
						// lookingFinished, and after that further hits do nothing.
						lookRight = false;
						refTutorialHud.ShowSuccessMark();
						refTutorialHud.ShowSweepThumbLeft();
						destination.GetComponent<TutorialObject>().DisablePointingArrow();
						destination = targetLeft;
						refTutorialHud.ShowRightDarkLayout();
					}
					else if (!lookingFinished)
					{
						refTutorialHud.ShowSuccessMark();
						refTutorialHud.ActivateSweepThumbs(false);
						destination.GetComponent<TutorialObject>().DisablePointingArrow();
						lookingFinished = true;
						refTutorialHud.ActivateDarkLayout(false);
					}
				} 
			}
		}
	}
	
	/// <summary>
	/// Returns 0 to 360 degrees measured counterclockwise, seen from above, and ignores height. For
	/// example, facing +Z with the target toward -X gives a cross z of 1, so the angle stays 90 and
	/// the left arrow shows. A target toward +X gives 270.
	/// </summary>
	private float GetAngle (Vector3 target)
	{
		Vector2 camForwardV2 = new Vector2(mTrans.forward.x, mTrans.forward.z);
		Vector2 camPositionV2 = new Vector2(mTrans.position.x, mTrans.position.z);
		Vector2 targetV2 = new Vector2(target.x, target.z);
		
		float angle = Vector2.Angle(camForwardV2, targetV2 - camPositionV2);

		Vector3 cross = Vector3.Cross(camForwardV2, targetV2 - camPositionV2);

		if (cross.z < 0)
			angle = 360 - angle;

		return angle;
	}

	void OnDisable()
	{
		refTutorialHud.CloseNavigation();
	}
}
