/*
 * Runs a tutorial enemy tank. Start reads its stats from the Tank component, then skins and hides
 * the model. FixedUpdate moves it between drive points or, for a practice enemy, toward and around
 * the player, while Update aims and fires. A bot stays still and invisible until some other code
 * sets active and turns its renderers back on. Objects tagged CardBoardTank skip all model and
 * stat setup and get one point of life.
 */
using UnityEngine;

public class TutorialBot : Shared {
	public bool firstTarget;
	public bool moveBackAndForth;
	public bool practiceEnemy;
	public bool active;
	public Transform[] drivePoints;
	public Shared enemy;
	private bool randomizeCircle;
	private int circleDir;
	
	private float circleTimer;
	
	public Transform tutorialPlane;
	public Rigidbody rigidbody;
	private Vector3 targetPos = Vector3.zero;
	
	void Start () 
	{
		rigidbody = GetComponent<Rigidbody>();
		active = false;
		alive = true;
		spotted = spotFade = false;
		spottedTimer = 0f;
		model = gameObject;
		
		// Every entry of the inherited transforms array is moved to the Player layer.
		for (int i = transforms.Length - 1; i >= 0; i--)
		{
			transforms[i].gameObject.layer = LayerMask.NameToLayer("Player");
		}
		
		renderers = model.GetComponentsInChildren<Renderer>();
		if (this.gameObject.tag != "CardBoardTank") {
			for (int i = 0; i < renderers.Length; i++) {
				// Tracks, their LOD copies, the shadow, the plane and pointing-arrow renderers
				// keep their own materials; every other renderer takes the account's selected
				// skin.
				if (!renderers[i].name.Equals ("Lefttrack") && !renderers[i].name.Equals ("Righttrack") && !renderers[i].name.Equals ("LefttrackLOD") && !renderers[i].name.Equals ("RighttrackLOD") && !renderers[i].name.Equals ("TankShadow") && !renderers[i].name.Equals ("Plane") && renderers[i].tag != "PointingArrow")
					renderers[i].material = Account.Instance.skins[Account.Instance.skinId];
			}
		}
		rand = Random.value;
		if (this.gameObject.tag != "CardBoardTank") {
			firePoint = Find("Firepoint");
			turret = Find("turret");
			turretLod1 = Find("turretLOD1");
			// Parenting the LOD pieces makes them follow the main turret and cannon when those
			// rotate.
			turretLod1.parent = turret;
			turretLod2 = Find("turretLOD2");
			turretLod2.parent = turret;
			cannon = Find("cannon");
			cannonLod1 = Find("cannonLOD1");
			cannonLod1.parent = cannon;
			cannonLod2 = Find("cannonLOD2");
			cannonLod2.parent = cannon;
			leftTrack = Find("Lefttrack").GetComponent<MoveTrack>(); 
			rightTrack = Find("Righttrack").GetComponent<MoveTrack>(); 
			leftTrackLod = Find("LefttrackLOD").GetComponent<MoveTrack>(); 
			rightTrackLod = Find("RighttrackLOD").GetComponent<MoveTrack>(); 
			
			damage = model.GetComponent<Tank>().FireDamage;
			// MaxSpeed 80 gives a maxVel of 16, so maxVel is one fifth of the stat.
			maxVel = model.GetComponent<Tank>().MaxSpeed / 80f * 16;
			force = model.GetComponent<Tank>().Power;
			life = initialHealth = model.GetComponent<Tank>().Armor;
			rigidbody.mass = model.GetComponent<Tank>().Weight;
			fireSpeed = model.GetComponent<Tank>().FireSpeed;
			fireRate = model.GetComponent<Tank>().FireRate * 1.5f; // bot shots a little bit slower
			fireRange = model.GetComponent<Tank>().FireRange;
			// Each track starts at half the armor, so their sum equals initialHealth and the
			// damage ratios used in FixedUpdate start at 1.
			leftTrackArmor = life * 0.5f;
			rightTrackArmor = life * 0.5f;
			
			classType = model.GetComponent<Tank>().ClassType;
			
			tankName = model.GetComponent<Tank>().TankName;
			tankName = tankName.Substring(0, tankName.Length);
			velMinThreshold = 0.05f;
			velMaxThreshold = maxVel / 6f;
			red = false;
		} else {
			life = 1f;
		}

		if (drivePoints.Length > 0) {
			targetPos = drivePoints [0].position;
		}

		randomizeCircle = true;
		
		circleTimer = 0f;
		
		if (this.gameObject.tag != "CardBoardTank") {
			for (int i = 0; i < renderers.Length; i++)
				renderers[i].enabled = false;
		}
		botName = name;
	}
	
	
	void Update () 
	{
		if (active) {
			if (tutorialPlane != null && _Game != null && _Player != null) {
				tutorialPlane.renderer.material.color = Color.red;
				tutorialPlane.LookAt (_Player.camera.transform);
			}
			base.Update ();
			
			if (practiceEnemy && alive) {
				UpdateShoot();
			}
		}
	}
	
	void FixedUpdate () 
	{

		// && binds tighter than ||, so moveBackAndForth on its own enables waypoint driving
		// whatever the tag or active state.
		if (this.gameObject.tag != "CardBoardTank" && firstTarget && active && this.gameObject.tag != "PointingArrow" || moveBackAndForth) {
			Vector3 t = (targetPos - position).normalized;
			// Force drops from full to two thirds as track armor is lost. With force 300 and the
			// tracks at half armor: 200 + 100 * 0.5 = 250. The speed cap below drops from full to
			// half in the same way.
			float currentForce = force * 2f / 3f + (force / 3f) * ((leftTrackArmor + rightTrackArmor) / initialHealth);
			rigidbody.AddForce(t * currentForce);
			
			float currentMaxVel = maxVel / 2f + (maxVel / 2f) * ((leftTrackArmor + rightTrackArmor) / initialHealth);
			Vector3 inVel = Vector3.Project(rigidbody.velocity, t);
			// Velocity is clamped and then bent 10% toward its component along the travel
			// direction, which reduces sideways drift. The vertical component is left to physics.
			inVel = Vector3.Slerp(Vector3.ClampMagnitude(rigidbody.velocity, currentMaxVel), inVel, 0.1f);
			rigidbody.velocity = new Vector3(inVel.x, rigidbody.velocity.y, inVel.z);
			velocity = rigidbody.velocity;
			Stabilize();
			
			
			// Within 5 units of the target, the first drive point at a different position becomes
			// the new target. The bot therefore shuttles between the first two distinct points.
			if ((targetPos - position).sqrMagnitude < 25f) {
				for (int i = 0; i < drivePoints.Length; i++) 
					if (drivePoints[i].position != targetPos) {
					targetPos = drivePoints[i].position;
					break;
				}
			}
		}
		if (this.gameObject.tag != "CardBoardTank" && practiceEnemy && active) {
			enemy = _Player;
			targetPos = _Player.position;
			Vector3 t = (targetPos - position).normalized;
			float currentForce = force * 2f / 3f + (force / 3f) * ((leftTrackArmor + rightTrackArmor) / initialHealth);
			
			//make them less speeder diving bombers if they need to be, because you can't outrun shells
			Vector3 upwardTilt = transform.eulerAngles;
			float upwardTiltX = Mathf.Abs(upwardTilt.x);
			float upwardTiltZ = Mathf.Abs(upwardTilt.z);
			if (upwardTiltX > 180) { upwardTiltX = 360 - upwardTiltX; }
			if (upwardTiltZ > 180) { upwardTiltZ = 360 - upwardTiltZ; }
			// Average tilt in degrees, folded into the range 0 to 180. Above 55 it is set to 100,
			// so the factor 1 - tilt/100 becomes zero and no drive force is applied. At 20 degrees
			// the force is scaled by 0.8.
			float upwardTiltMax = (upwardTiltZ + upwardTiltX) / 2;
			
			
			if (upwardTiltMax > 55) { upwardTiltMax = 100; }
			upwardTiltMax /= 100f;
			
			// The squared distance is compared with 3 fireRange², so the bot drives straight in
			// beyond about 1.73 fireRange and circles the player when closer.
			if (rigidbody != null && !rigidbody.isKinematic && (targetPos - position).sqrMagnitude > (fireRange * fireRange * 3f)) {
					
				rigidbody.AddForce(t * currentForce * (1f - upwardTiltMax));
			} else {
				if (randomizeCircle) {
					circleDir = Random.Range(0, 100) % 2;
					
					if (circleDir == 0)
						circleDir = -1;
					else
						circleDir = 1;
					
					
					
					randomizeCircle = false;
				}
				
				t = Vector3.Cross(t, this.transform.up);
				t *= circleDir;
				rigidbody.AddForce(t * currentForce * (1f - upwardTiltMax));
				
				circleTimer += Time.fixedDeltaTime;
				
				// Subtracting 5 instead of resetting leaves the timer near -1. After the first 4
				// seconds, the direction is redrawn about every 5 seconds of circling.
				if (circleTimer > 4f) {
					randomizeCircle = true;
					
					circleTimer -= 5f;
				}
				
				
			}
			
			float currentMaxVel = maxVel / 2f + (maxVel / 2f) * ((leftTrackArmor + rightTrackArmor) / initialHealth);
			Vector3 inVel = Vector3.Project(rigidbody.velocity, t);
			inVel = Vector3.Slerp(Vector3.ClampMagnitude(rigidbody.velocity, currentMaxVel), inVel, 0.1f);
			rigidbody.velocity = new Vector3(inVel.x, rigidbody.velocity.y, inVel.z);
			velocity = rigidbody.velocity;
			Stabilize();
			float targetAngle = 0;
			Vector3 euler = this.rot.eulerAngles;
			// Turns the yaw by a deltaTime fraction of the shortest difference toward t. For
			// example, current yaw 90, desired 30 and a step of 0.02 give a turn of -1.2 degrees.
			targetAngle = -Mathf.DeltaAngle(0f, Mathf.LerpAngle(0f, euler.y - (Quaternion.LookRotation (t).eulerAngles).y, Time.deltaTime * 1f));
			transform.Rotate(0f, targetAngle, 0f);
		}
	}
	
	/// <summary>
	/// Predicts where the up axis will point after turning by a tenth of the angular speed in
	/// degrees. It then applies torque of 25 times that axis crossed with world up, which pulls the
	/// tank upright.
	/// </summary>
	void Stabilize() {
		//stabilize Everything 
		float stabilityRatio = 0.5f;
		float stabilitydamping = 5f;
		Vector3 up = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stabilityRatio / stabilitydamping, rigidbody.angularVelocity) * transform.up;
		Vector3 overshootAdjust = Vector3.Cross(up, Vector3.up);
		rigidbody.AddTorque(overshootAdjust * stabilitydamping * stabilitydamping);
	}
	
	void UpdateShoot() {
		
		if (!rigidbody.isKinematic &&  this.gameObject.tag != "CardBoardTank" && enemy != null) {
			float parabolicInc = 0f;
			// Leads the target on the assumption that shells travel at a third of fireSpeed.
			// Jitter is added only when a shot is due; its radius is 3.7 at exactly fireRange and
			// grows with distance.
			Vector3 predictedEnemyPosition = enemy.position + enemy.velocity * (enemy.position - position).magnitude / (fireSpeed / 3f);
			if (Time.time - lastTimeShoot > fireRate) {
				predictedEnemyPosition += (Random.insideUnitSphere * (3.7f * (((enemy.position - position)).magnitude / fireRange)));
			}
			// Beyond fireRange the aim point is raised by 2.15·p²·s², where p is the distance past
			// fireRange as a fraction of fireRange, and s is the x scale (1.2 is used when the
			// scale is above 1.1). Example: fireRange 100, distance 150 and scale 1 give p = 0.5
			// and a rise of 0.5375.
			if ((enemy.position - position).magnitude > fireRange) {
				float distanceFromFireRange = (enemy.position - position).magnitude - fireRange;
				float percentageFromFireRange = distanceFromFireRange / (fireRange);
				if (transform.localScale.x <= 1.1f) {
					percentageFromFireRange = percentageFromFireRange * (4.3f * ((percentageFromFireRange / 2f) * (transform.localScale.x) * (transform.localScale.x)));
				} else {
					percentageFromFireRange = percentageFromFireRange * (4.3f * ((percentageFromFireRange / 2f) * (1.2f) * (1.2f)));
				}
				parabolicInc = percentageFromFireRange;
			}
			
			float angleOfParabolicInc = Vector3.Angle((predictedEnemyPosition - cannon.position).normalized, (predictedEnemyPosition - cannon.position).normalized * (cannon.position - firePoint.position).magnitude + (Vector3.up) * parabolicInc);
			
			float requiredIncreaseInAngle = Mathf.Tan(angleOfParabolicInc * Mathf.Deg2Rad) * (predictedEnemyPosition - cannon.position).magnitude;
			
			
			turret.Rotate(0f, AngleSigned(turret.forward, (predictedEnemyPosition - turret.position), turret.up), 0f);
			cannon.LookAt(predictedEnemyPosition + (Vector3.up) * parabolicInc);
			
			
			
			// Shots are allowed out to five times fireRange. A blocked line skips both the shot
			// and the spotted report.
			if (Time.time - lastTimeShoot > fireRate && (enemy.position - position).magnitude <= (fireRange * 5)) {
				// Fires only when nothing on LevelMask lies on the line between the points 3 units
				// above the bot and the player.
				if (!Physics.Raycast(position + Vector3.up * 3f, (enemy.position - position), Mathf.Max(1f, (enemy.position - position).magnitude - 2f), LevelMask)) {
					Shoot();
					PlayerSpotted(GetBotID(), true);
					// The next shot waits fireRate plus a random delay of up to a second.
					lastTimeShoot = Time.time + Random.Range(0f, 1f);
				}
			}
			else
				PlayerSpotted(GetBotID(), false);
		}
	}
}
