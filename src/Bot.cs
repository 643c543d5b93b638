using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script that control the bot inteligence
/// </summary>
public class Bot : Shared, IComparer<Bs>
{
    #region VARIABLES STORAGE

    /// <summary>
    /// The current target of this bot
    /// </summary>
    private Bs target = null;

    /// <summary>
    /// Alpha value for same target
    /// </summary>
    private float sameTarget;

    /// <summary>
    /// The actual enemy of this bot
    /// </summary>
    public Shared enemy;

    /// <summary>
    ///	This bot random active frame
    /// </summary>
    private int randFrame = 0;

    /// <summary>
    /// 	Last time passed the turret rotation has recived some radom value
    /// </summary>
    private float LastRotTime = 0.0f;

    /// <summary>
    /// A random rotation amount
    /// </summary>
    private float randomRot = 0.0f;

    /// <summary>
    /// 	List of all players in the game
    /// </summary>
    internal List<Shared> players = null;

    /// <summary>
    /// Variables used for circling movement
    /// </summary>
    private int circleDir = 0;
    private float circleTimer = 0.0f;
    private bool randomizeCircle;

    /// <summary>
    /// Variables used for returning to path
    /// </summary>
    private float stuckTimer = 0f;
    private float circleStuckTimer = 0f;
    private Vector3 oldPos = Vector3.zero;
    private bool realStuck = false;

    /// <summary>
    /// Pathfinding related booleans
    /// </summary>
    private Node startNode;
    private Node endNode;
    public List<Vector3> Route = new List<Vector3>();
    private bool pathFound = false;
    private Vector3 targetPos;
    private bool enemyOnSight = false;

    /// <summary>
    /// Optimization Variables
    /// </summary>
    private float searchTimer = 0f;
    private float losTimer = 0f;
    private float baseTimer = 0f;
    private bool obstacleAhead = false;

    /// <summary>
    /// Game mode dependant variables
    /// </summary>
    private bool captureRouteCalculated = false;
    private bool defenseCall = false;
    private bool defenseCalled = false;

    #endregion

    #region UNITY

    /// <summary>
    /// awake callback from unity 
    /// </summary>
    public void Awake()
    {   
        // TANK SOUND
        InitAudio();

        // Seeds the previous-position record with the spawn position so the first FixedUpdate does
        // not compare against the origin.
        oldPos = position;

        // Destroy Bot`s listener
        GetComponentInChildren<AudioListener>().enabled = false;

        // Registers in the shared player list so other bots' sight search can target this bot;
        // OnDestroy removes it again.
        _Game.players.Add(this);

        // Intialize the circling booleans
        randomizeCircle = true;
        circleTimer = stuckTimer = circleStuckTimer = searchTimer = losTimer = 0.0f;
        // Spreads the search and line-of-sight period over 1.0 to 2.0 seconds per bot, so bots do
        // not all raycast on the same physics step.
        baseTimer = 1.0f + (UnityEngine.Random.Range(0.0f, 100.0f) / 100.0f);
        pathFound = realStuck = false;
        enemyOnSight = obstacleAhead = false;
        velocity = Vector3.zero;
        captureRouteCalculated = false;
        defenseCall = defenseCalled = false;
        spotted = spotFade = false;
        spottedTimer = 0.0f;
        engineStarted = false;
        engineRunning = false;
    }

    /// <summary>
    /// Start callback from unity 
    /// </summary>
    void Start()
    {
        // Random frame for the bot logic - optimaze performance
        randFrame = UnityEngine.Random.Range(0, 40);

        // set the active tank plane (the place where is the name of the player and lifebar)
        plane.transform.gameObject.SetActive(true);

        // reset the node array
        for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
        {
            _Game.Nodes[i].Reset();
        }

        // assign start and end nodes for movement
        startNode = _Game.Nodes[0];
        // The end node is random, so a freshly spawned bot wanders to any waypoint until a capture
        // or defense route replaces it.
        endNode = _Game.Nodes[UnityEngine.Random.Range(0, _Game.Nodes.Count)];

        // Search for the closest node to the bot
        for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
        {
            // Linear scan for the nearest waypoint; it assumes Nodes is non-empty, or index 0
            // throws.
            if ((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude)
                startNode = _Game.Nodes[i];
        }

        // Get the Route to the end
        pathFound = FindPath(startNode, endNode, out Route);

        name = GetBotName();
    }

    /// <summary>
    /// Destroy callback from unity 
    /// </summary>
    public void OnDestroy()
    {
        if (_Game != null)
            _Game.players.Remove(this);
    }

    /// <summary>
    /// Callback that compare the distance to this bot objective
    /// </summary>
    /// <param name="x">Target 1</param>
    /// <param name="y">Target 2</param>
    /// <returns>Which one is preferable</returns>
    public int Compare(Shared x, Shared y)
    {
        // Orders by straight-line distance from this bot, nearest first.
        return (position - x.position).magnitude.CompareTo((position - y.position).magnitude);
    }

    /// <summary>
    /// Callback that compare the direction to this bot objective
    /// </summary>
    /// <param name="x">Target 1</param>
    /// <param name="y">Target 2</param>
    /// <returns>Which one is preferable</returns>
    public int Compare(Bs x, Bs y)
    {
        // Orders by absolute yaw away from the current aim, so targets needing the least turn sort
        // first.
        return CompareTarget(x).CompareTo(CompareTarget(y));
    }

    /// <summary>
    /// Get the shortest angle to the 
    /// </summary>
    /// <param name="x">Target 1</param>
    /// <returns>Angle to the target</returns>
    private float CompareTarget(Bs x)
    {
        // With no target the reference is the hull's forward; the angle is signed about world up,
        // then made absolute.
        return Mathf.Abs(AngleSigned((target == null ? transform.forward : (target.position - position).normalized),
            (x.position - position).normalized, new Vector3(0, 1, 0)));
    }

    /// <summary>
    /// Update callback from unity 
    /// </summary>
    public override void Update()
    {
        base.Update();

        velocityMagn = velocity.magnitude;

        if (_Game.player != null && _Game.player.gameObject.activeSelf && plane != null && _Game.player.camera != null)
        {
            // Turns the name and lifebar plane away from the viewing camera so it faces the viewer
            // like a billboard.
            this.plane.transform.LookAt(plane.transform.position + (plane.transform.position - _Game.player.camera.transform.position));
        }
        else if (_Game != null && _Game.cameraObject != null && plane != null)
        {
            this.plane.transform.LookAt(plane.transform.position + (plane.transform.position - _Game.cameraObject.transform.position));
        }

        losTimer += Time.deltaTime;

        #region ROTATION HARD LIMIT
        // When the plane dips below the tank origin, pitch and roll are dropped from rot, keeping
        // only yaw.
        if (plane.transform.position.y < position.y)
            rot = new Quaternion(0.0f, rot.y, 0.0f, rot.w);
        #endregion

        UpdateAudio();

        if (alive)
        {
            if (_Game.CapturePoints.Count > 1 && this != null)
            {
                if (_Game.teamBattle || _Game.kingOfTheHill)
                {
                    // Defense is called only when exactly one point of this bot's colour is being
                    // captured; if both are under capture, no call is made.
                    if ((_Game.CapturePoints[0].red == red && _Game.CapturePoints[0].isBeingCaptured &&
                        !_Game.CapturePoints[1].isBeingCaptured) ||
                        (_Game.CapturePoints[1].red == red && _Game.CapturePoints[1].isBeingCaptured &&
                        !_Game.CapturePoints[0].isBeingCaptured))
                    {
                        defenseCall = true;
                    }
                }
            }

            // Runs once per capture route, or once per defense call; captureRouteCalculated and
            // defenseCalled stop it repeating every frame until the route is used up.
            if (((_Game.teamBattle || _Game.kingOfTheHill) && (_Game.capturePointsToWin && !captureRouteCalculated)) ||
                defenseCall && !defenseCalled)
            {   
                captureRouteCalculated = true;
                // reset the node array
                for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
                {
                    _Game.Nodes[i].Reset();
                }

                // assign start and end nodes for movement
                startNode = _Game.Nodes[UnityEngine.Random.Range(0, _Game.Nodes.Count)];
                for (int i = 0; i < _Game.CapturePoints.Count; ++i)
                {
                    // The last matching point in the list wins.
                    if (_Game.CapturePoints[i].red != red && !defenseCall)
                        endNode = _Game.CapturePoints[i];
                    else if (_Game.CapturePoints[i].red == red && defenseCall)
                    {
                        endNode = _Game.CapturePoints[i];
                        defenseCalled = true;
                    }
                }

                // Search for the closest node to the bot
                for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
                {
                    if ((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude)
                        startNode = _Game.Nodes[i];
                }

                // Get the Route to the end
                pathFound = FindPath(startNode, endNode, out Route);

                // Cleared so a new call needs a fresh capture event; defenseCalled still blocks a
                // repeat until arrival.
                defenseCall = false;
            }

            // Any route failure or exhausted route falls back to a random wander route on the next
            // frame.
            if (!pathFound)
            {
                // reset the node array
                for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
                {
                    _Game.Nodes[i].Reset();
                }

                // assign start and end nodes for movement
                startNode = _Game.Nodes[0];
                endNode = _Game.Nodes[UnityEngine.Random.Range(0, _Game.Nodes.Count)];

                // Search for the closest node to the bot
                for (int i = _Game.Nodes.Count - 1; i >= 0; --i)
                {
                    if ((_Game.Nodes[i].position - position).magnitude < (startNode.position - position).magnitude)
                        startNode = _Game.Nodes[i];
                }

                // Get the Route to the end
                pathFound = FindPath(startNode, endNode, out Route);
            }

            if (pathFound)
            {
                // Grab the last target position in the list
                targetPos = Route[Route.Count - 1];
                // Distance at which a waypoint counts as reached
                float radius = 10.0f;

                // Grab the next position from the list when we're close (10.0f accuracy)
                if ((targetPos - position).sqrMagnitude < radius * radius)
                {
                    Route.RemoveAt(Route.Count - 1);
                    if (Route.Count == 0)
                    {
                        pathFound = false;
                        // Reaching the end of a capture or defense route re-arms both flags so a
                        // new objective can be chosen.
                        if (captureRouteCalculated)
                        {
                            captureRouteCalculated = false;
                            defenseCall = defenseCalled = false;
                        }
                    }
                }
            }

            // Check if we have an assigned enemy tank
            if (enemy != null)
            {
                // Dead enemies are dropped and pathFound is cleared, forcing a fresh route next
                // frame.
                if (enemy.alive)
                {
                    // Assign it to the movement target
                    targetPos = enemy.position;
                    target = enemy;
                }
                else
                {
                    enemy = null;
                    target = null;
                    enemyOnSight = false;
                    pathFound = false;
                }
            }

            UpdateShoot();

            float speed = rigidbody.velocity.magnitude;

            // Below 1 unit per second the tracks show as idle instead of crawling.
            if (speed > 1)
            {
                leftTrack.speed = speed;
                leftTrack.GearStatus = MoveTrack.GearState.TRACK;
                rightTrack.speed = speed;
                rightTrack.GearStatus = MoveTrack.GearState.TRACK;

                leftTrackLod.speed = speed;
                leftTrackLod.GearStatus = MoveTrack.GearState.TRACK;

                rightTrackLod.speed = speed;
                rightTrackLod.GearStatus = MoveTrack.GearState.TRACK;
            }
            else
            {
                leftTrack.GearStatus = MoveTrack.GearState.STEADY;
                rightTrack.GearStatus = MoveTrack.GearState.STEADY;

                leftTrackLod.GearStatus = MoveTrack.GearState.STEADY;

                rightTrackLod.GearStatus = MoveTrack.GearState.STEADY;
            }
        }
    }

    /// <summary>
    /// FIxedUpdate callback from unity 
    /// </summary>
    public void FixedUpdate()
    {
        if (alive)
        {
            searchTimer += Time.fixedDeltaTime;

            #region SIGHT OF PLAYER SEARCH

            RaycastHit hit;
            // Check if the tank is seeing player
            Shared newTarget = null;
            // Searches only when no enemy is held, at most once per baseTimer; subtracting the
            // period keeps the cadence without drift.
            if (!enemyOnSight && enemy == null && searchTimer >= baseTimer)
            {
                for (int i = _Game.players.Count - 1; i >= 0; --i)
                {
                    bool isEnemy = false;
                    // In team modes only the opposite colour counts; in deathmatch every player
                    // counts, including other bots.
                    if ((_Game.teamBattle || _Game.kingOfTheHill) && _Game.players[i].red != red)
                    {
                        isEnemy = true;
                    }
                    else if (_Game.deathMatch)
                    {
                        // If it is different tank with different number
                        isEnemy = true;
                    }

                    // The eye height is raised by 1 unit at both ends so ground bumps do not block
                    // sight; visibility means the first hit belongs to the target.
                    if (_Game.players[i] != null && _Game.players[i].alive && isEnemy &&
                        /* This linecast checks for the player to be on sight */
                        Physics.Linecast(position + new Vector3(0, 1.0f, 0),
                        _Game.players[i].position + new Vector3(0, 1.0f, 0), out hit))
                    {
                        // Check the player`s colliders to see if we found the tank
                        Collider[] list = _Game.players[i].GetComponentsInChildren<Collider>();
                        for (int j = list.Length - 1; j >= 0; j--)
                        {
                            if (list[j] == hit.collider)
                            {
                                newTarget = _Game.players[i];
                                break;
                            }
                        }

                        // If we have found our target no need to seeach anymore
                        if (newTarget != null)
                            break;
                    }
                }

                // If we have a legit target, update the target position and set the target
                if (newTarget != null)
                {
                    target = newTarget;
                    enemy = newTarget;
                    targetPos = newTarget.position;
                }

                searchTimer -= baseTimer;
            }
            #endregion

            #region LINE OF SIGHT
            // Update the los, so the bot knows if the enemy is visible at all times
            Vector3 targetDirection = (targetPos - position).normalized;

            // losTimer runs from Update while it is consumed here, so sight checks run on a time
            // period, not per physics step.
            if (losTimer >= baseTimer)
            {
                if (enemy != null)
                {
                    losTimer -= baseTimer;
                    // The enemy is on sight only when the line's first hit is one of its colliders;
                    // a hit on anything else, or no hit, sets enemyOnSight false.
                    if (Physics.Linecast(position + new Vector3(0, 1.0f, 0), targetPos + new Vector3(0, 1.0f, 0), out hit))
                    {
                        enemyOnSight = false;
                        // Loop all the colliders to find out if we have a valid target on sight
                        Collider[] list = enemy.GetComponentsInChildren<Collider>();
                        for (int i = list.Length - 1; i >= 0; --i)
                        {
                            if (list[i] == hit.collider)
                            {
                                enemyOnSight = true;
                                realStuck = false;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // no line of sight - enemy got out of sight -  tell to search 
                        enemyOnSight = false;
                    }
                }
            }
            #endregion

            #region MOVEMENT
            // Calculate force according to health, more damage - less speed, visa verca
            var factorForce = 2.0f * force / 3.0f + 1.0f / 3.0f * force * ((leftTrackArmor + rightTrackArmor) / initialHealth);

            // Get the euler angles from the tank
            Vector3 rotation = transform.eulerAngles;
            float x = Mathf.Abs(rotation.x);
            float z = Mathf.Abs(rotation.z);

            // 350 degress is wrong so we calculate the real angle with this
            if (x > 180)
            {
                x = 360 - x;
            }
            if (z > 180)
            {
                z = 360 - z;
            }

            // Calulate the factor according to the angle
            float factor = (z + x) / 2;


            // Above a 55 degree mean tilt, factor becomes 1 after normalising and (1 - factor)
            // removes all drive force.
            if (factor > 55)
            {
                // bot rammed into obstace like wall or barrier thus is endangered of being stuck - tell the tank to move back
                factor = 100;
            }

            // Normalize the factor 0.0-0.5 for force optimization
            factor = factor / 100;

            // Drives toward the target until it is in range and visible; a confirmed stuck state
            // switches to combat handling, which reverses.
            if (((targetPos - position).magnitude > fireRange || !(target is Shared) || !enemyOnSight) && !realStuck) //no clear shot yet, move towards the target
            {
                #region BASIC MOVEMENT

                bool stuckObstacle = false;
                // Just stuck checking  
                if (velocityMagn < 2)
                {
                    //raycast in front of tank, check if there is another tank that is causing the tank to get stuck
                    if (Physics.Linecast(position + Vector3.up / 2,
                        position + transform.forward * 4 + Vector3.up / 2,
                        out hit) &&
                        hit.collider.transform.root.GetComponent<Shared>() != null &&
                        hit.collider.transform.root.GetComponent<Shared>() != this)
                    {
                        stuckObstacle = true;
                    }
                    else
                    {
                        // No tank in front of tank but is stuck, progress stuck timer
                        if (velocityMagn < 1)
                            stuckTimer += Time.fixedDeltaTime;
                        else
                        {
                            stuckTimer = 0f;
                            realStuck = false;
                        }
                    }
                }

                // If the bot didnt moved in 6 seconds, lets go back, else go forward as normal
                if (stuckTimer > 6f && !stuckObstacle)
                {
                    realStuck = true;
                }
                else if (stuckTimer > 3f && !stuckObstacle)
                {
                    rigidbody.AddForce(targetDirection * factorForce * 1.5f * (1 - factor));
                }
                else if (!stuckObstacle)
                {
                    rigidbody.AddForce(targetDirection * factorForce * (1 - factor));
                }
                #endregion
            }
            else
            {
                #region COMBAT MOVEMENT

                if (velocityMagn >= 1.0f)
                {
                    realStuck = false;
                    stuckTimer = 0.0f;
                }

                // When bot is in combat, circulate the enemy
                if (randomizeCircle)
                {
                    // Picks clockwise (+1) or anticlockwise (-1) at random.
                    circleDir = UnityEngine.Random.Range(0, 100) % 2;
                    if (circleDir == 0)
                        circleDir = -1;
                    else
                        circleDir = 1;

                    randomizeCircle = false;
                }

                //Bot is stuck while engaging, back it up so it can re position
                if (realStuck)
                {
                    rigidbody.AddForce(-targetDirection * factorForce * 2.0f * (1 - factor));
                }

                // The cross product with the hull's up axis gives a sideways vector, so the bot
                // strafes round the target.
                targetDirection = Vector3.Cross(targetDirection, transform.up);
                targetDirection *= circleDir;

                rigidbody.AddForce(targetDirection * factorForce * (1 - factor));

                // Check for obstacles like walls and stuck
                if (velocityMagn < 2)
                {
                    //if bot is stuck trying to circle, bot is probably stuck on a wall, reverse circle direction for a few seconds and try to get back on track
                    if (circleStuckTimer > 2f || (Physics.Linecast(position + Vector3.up / 2,
                            position + transform.forward * 4 + Vector3.up / 2,
                            out hit) && hit.collider.transform.root.GetComponent<Shared>() != null &&
                            hit.collider.transform.root.GetComponent<Shared>() != this))
                    {
                        circleDir *= -1;
                        circleTimer = 0.0f;
                        randomizeCircle = false;
                        circleStuckTimer = 0.0f;
                    }
                    else if (velocityMagn < 1)
                        circleStuckTimer += Time.fixedDeltaTime;
                }

                // Foward is random.Use circle direction and sub time
                circleTimer += Time.fixedDeltaTime;
                // Subtracting 5 after passing 4 leaves the timer about -1, so the next re-pick
                // comes about 5 seconds later.
                if (circleTimer > 4.0f)
                {
                    randomizeCircle = true;
                    circleTimer -= 5.0f;
                }

                #endregion
            }
            #endregion

            #region CONTROL

            // Calculate maxVel according to health, more damage - less speed, visa verca - project the Y so we keep our descent
            var maxVelocity = maxVel / 2.0f + maxVel / 2.0f * ((leftTrackArmor + rightTrackArmor) / initialHealth);
            Vector3 vel = Vector3.Project(rigidbody.velocity, targetDirection);

            // Reduce bot velocity - this feels better
            vel = Vector3.Slerp(Vector3.ClampMagnitude(rigidbody.velocity, maxVelocity), vel, 0.1f);

            // Set the new velocity on the bot
            rigidbody.velocity = new Vector3(vel.x, rigidbody.velocity.y, vel.z);
            // Send to Shared the velocity to be recognized by the update function
            velocity = rigidbody.velocity;

            #endregion

            // Stabilization
            Stabilize();

            float yAngle = 0.0f;
            var rotEuler = rot.eulerAngles;
            // Rotation
            yAngle = -Mathf.DeltaAngle(0.0f, Mathf.LerpAngle(0.0f, rotEuler.y - Quaternion.LookRotation(targetDirection).eulerAngles.y, (Time.deltaTime * 1f)));

            this.transform.Rotate(0f, yAngle, 0f);

            // Update back old position - mainly used for circulation
            oldPos = position;
        }
    }

    #endregion

    #region COMBAT and UTILS

    /// <summary>
    /// Stablilize the tank when he has angular velocity, like when hes going down a ramp
    /// </summary>
    void Stabilize()
    {
        // Amplificators
        float rotAmp = 0.5f;
        float horAmp = 5f;

        // Get an angled axis
        Quaternion dq = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * rotAmp * (180.0f / Mathf.PI) / horAmp, rigidbody.angularVelocity);
        Vector3 v2 = dq * transform.up;

        // Get torque from the axis
        Vector3 dt = Vector3.Cross(v2, Vector3.up);
        rigidbody.AddTorque(dt * horAmp * horAmp);
    }

    /// <summary>
    /// Check if the bot shoots or not
    /// </summary>
    private void UpdateShoot()
    {
        // If we have an enemy shoot at it
        if (enemy != null && alive)
        {   
            float alpha = 0.0f;
            // Leads the target by its velocity times the flight time, taking the shell speed as a
            // third of fireSpeed.
            Vector3 targetLocation = enemy.position + enemy.velocity * (enemy.position - position).magnitude / (fireSpeed / 3.0f);
            float yOffset = 0.0f;

            // Add some inaccuracy since the rate reloaded
            if (Time.time - lastTimeShoot > fireRate)
                targetLocation += UnityEngine.Random.insideUnitSphere * 3.2f * ((enemy.position - position).magnitude / fireRange);

            if ((enemy.position - position).magnitude > fireRange)
            {
                float tempDist = (enemy.position - position).magnitude - fireRange;
                // Beyond range the aim is raised quadratically: at twice fireRange with scale 1,
                // yOffset is 1 × 4.3 × 0.5 = 2.15.
                yOffset = tempDist / fireRange;

                // Scale is capped at 1.2 in the drop term, so larger tanks aim as if at scale 1.2.
                if (transform.localScale.x <= 1.1f)
                    yOffset *= 4.3f * (yOffset / 2.0f * transform.localScale.x * transform.localScale.x);
                else
                    yOffset *= 4.3f * (yOffset / 2.0f * 1.2f * 1.2f);
            }

            // Trigonometric
            float angle = Vector3.Angle((targetLocation - cannon.position).normalized,
                (targetLocation - cannon.position).normalized * (cannon.position - firePoint.position).magnitude +
                Vector3.up * yOffset);
            alpha = Mathf.Tan(angle * Mathf.Deg2Rad) * (targetLocation - cannon.position).magnitude;

            // Get the better position and rotation with this trigonometric formula
            turret.Rotate(0, AngleSigned(turret.forward, targetLocation - turret.position, turret.up), 0);
            cannon.LookAt(targetLocation + new Vector3(0, yOffset, 0));

            // Shoot if the enemy is in range and the weapon is ready
            if ((Time.time - lastTimeShoot > fireRate) && (enemy.position - position).magnitude <= (fireRange * 5.0f))
            {
                // Fires only if no level geometry lies between the points 3 units above, checking
                // up to 2 units short of the enemy and at least 1 unit.
                if (!Physics.Raycast(position + new Vector3(0, 3, 0), enemy.position - position,
                    Mathf.Max(1.0f, (enemy.position - position).magnitude - 2.0f), LevelMask))
                {
                    Shoot();
                    PlayerSpotted(GetBotID(), true);
                    // A random delay of up to a second is added to the next reload.
                    lastTimeShoot = Time.time + UnityEngine.Random.Range(0.0f, 1.0f);
                }
            }
            else
                PlayerSpotted(GetBotID(), false);
        }
    }

    /// <summary>
    /// Check the Height between bot and enemy`s positions
    /// </summary>
    /// <param name="a">Bot to check Height against</param>
    /// <returns>Bool Success</returns>
    private bool HeightCheck(Bs a)
    {
        return !Physics.Linecast(GetHeight(position), GetHeight(a.position), LevelMask);
    }

    /// <summary>
    /// Get the Height of position
    /// </summary>
    /// <param name="pos">Check this position</param>
    /// <returns>Returns the Vector of the height</returns>
    private Vector3 GetHeight(Vector3 pos)
    {
        // The probe height is at least 10 units above zero, clearing low cover.
        return ZeroY(pos) + (Mathf.Max((pos.y + 10.0f), 10.0f) * Vector3.up);
    }

    #endregion

    #region PATHFINDING A*

    /// <summary>
    /// Find Path A* Algoritm
    /// </summary>
    /// <param name="start">Start node, were the bot is</param>
    /// <param name="end">End node, where the bot is going</param>
    /// <param name="route">Refered to the array of path</param>
    /// <returns>If the algorith found a path or not</returns>
    bool FindPath(Node start, Node end, out List<Vector3> route)
    {
        // Hashset of all the open nodes, closed nodes
        HashSet<Node> openNodes = new HashSet<Node>();
        HashSet<Node> closedNodes = new HashSet<Node>();

        // Create queue and the new route list
        List<Node> queue = new List<Node>();
        List<Vector3> newRoute = new List<Vector3>();

        // Calculate Start node F
        start.CalculateF(end.position.x, end.position.z);
        openNodes.Add(start);

        // Loop until you have a valid path or no nodes left to test
        while (openNodes.Count != 0)
        {
            Node currentNode = null;
            float minVal = float.MaxValue;

            // Find lowest F value and mark set node as current
            foreach (var currNode in openNodes)
            {
                if (currNode.GetF() < minVal)
                {
                    currentNode = currNode;
                    minVal = currentNode.GetF();
                }
            }

            openNodes.Remove(currentNode);

            // Check if we have found the endNode - Build path list and convert to Vector3 list
            if (currentNode == end)
            {
                BuildPath(currentNode, ref queue);

                for (var j = 0; j < queue.Count; j++)
                {
                    newRoute.Add(queue[j].position);
                }

                route = newRoute;
                return true;
            }

            // Move current node to the closed set
            closedNodes.Add(currentNode);

            for (int i = currentNode.connectedNodes.Count - 1; i >= 0; --i)
            {
                Node adjacentNode = currentNode.connectedNodes[i];

                if (closedNodes.Contains(adjacentNode))
                    // Ignore if is already closed
                    continue;

                // Edge cost is the squared ground distance from currentNode, truncated to an int.
                float x = adjacentNode.position.x - currentNode.position.x, z = adjacentNode.position.z - currentNode.position.z;
                float sqrDistance = x * x + z * z;

                int cost = (int)sqrDistance;

                // Calculate temp G - if less than current bests G, choose current. Note that the current G will be > 0
                int tempG = currentNode.GetG() + cost;
                bool isCandidate = false;

                // Add the adjacent node to the openness nodes - only if it hasn`t been visited yet
                if (!openNodes.Contains(adjacentNode))
                {
                    // Add it
                    openNodes.Add(adjacentNode);
                    isCandidate = true;
                }
                else if (tempG < adjacentNode.GetG())
                    isCandidate = true;

                if (!isCandidate)
                    continue;

                // Set the path linking, G and F values
                adjacentNode.parentNode = currentNode;
                adjacentNode.SetG(tempG);
                adjacentNode.CalculateF(end.position.x, end.position.z);
            }
        }

        // No valid path found
        route = null;
        return false;
    }

    /// <summary>
    /// Reconstructs the node route to build a path.
    /// </summary>
    /// <param name="currentNode">Current node to expand from</param>
    /// <param name="route">The route reference list</param>
    void BuildPath(Node currentNode, ref List<Node> route)
    {
        // Adds end first and walks back through parents, so the list runs end to start; the start
        // must have no parent.
        route.Add(currentNode);

        if (currentNode.parentNode == null)
            return;

        BuildPath(currentNode.parentNode, ref route);
    }

    #endregion

    #region PHOTON REG

    /// <summary>
    /// Setup The bot tank after the spawn complete (all the transforms, stats, etc)c
    /// </summary>
    public void ResetBotTank()
    {
        // find and instatiate auxiliar transform elements
        firePoint = Find("Firepoint");

        turret = Find("turret");
        turretLod1 = Find("turretLOD1");
        turretLod1.parent = turret;
        turretLod2 = Find("turretLOD2");
        turretLod2.parent = turret;

        cannon = Find("cannon");
        cannonLod1 = Find("cannonLOD1");
        cannonLod1.parent = cannon;
        cannonLod2 = Find("cannonLOD2");
        cannonLod2.parent = cannon;

        // find child game objects, get the class elements of those tanks elements' inside the LOD's
        leftTrack = Find("Lefttrack").GetComponent<MoveTrack>();
        rightTrack = Find("Righttrack").GetComponent<MoveTrack>();

        leftTrackLod = Find("LefttrackLOD").GetComponent<MoveTrack>();
        rightTrackLod = Find("RighttrackLOD").GetComponent<MoveTrack>();

        // Stats
        damage = model.GetComponent<Tank>().FireDamage;
        maxVel = model.GetComponent<Tank>().MaxSpeed / 80f * 16f;
        velMinThreshold = 0.05f;
        velMaxThreshold = maxVel / 6f;
        force = model.GetComponent<Tank>().Power;
        life = initialHealth = model.GetComponent<Tank>().Armor;
        rigidbody.mass = model.GetComponent<Tank>().Weight;
        fireSpeed = model.GetComponent<Tank>().FireSpeed;
        fireRate = model.GetComponent<Tank>().FireRate;
        fireRange = model.GetComponent<Tank>().FireRange;
        leftTrackArmor = life / 2.0f;
        rightTrackArmor = life / 2.0f;

        // Bot specific stats
        classType = model.GetComponent<Tank>().ClassType;
        tankName = model.GetComponent<Tank>().TankName;
        // Remove our bot addition
        tankName = tankName.Substring(0, tankName.Length - 7);
    }

    #endregion
}
