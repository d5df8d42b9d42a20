/*
 * Drives the town's position and heading during a run. currentPos holds where the inner town
 * transform should sit: each FixedUpdate adds the player's input, mapped onto the current heading,
 * and each Update during a turn slides it along the heading instead. Turns rotate the parent
 * transform through an eased coroutine, and when one finishes it rebuilds the strafe centre and
 * publishes ANGLE and STRAFEMIDDLEPOINT for static readers. Init must run first: it caches the
 * parent, subscribes to turn entries and leaves the component disabled until Run enables it, and
 * Reset restores the starting state.
 */
using UnityEngine;
using System.Collections;
using System;

public class Town : MonoBehaviour {

    GameController control;
    public static float StrafeTest;
    /// <summary>
    /// Static copy of town set by Init; with several initialised instances it holds the town of the
    /// last one.
    /// </summary>
    public static Transform innerTown;

    Transform townParent;
    public Transform town;
    /// <summary>
    /// Speed captured in Init; Reset puts speed back to it, undoing any IncreaseBaseSpeed calls.
    /// </summary>
    float baseSpeed;
    /// <summary>
    /// Written by several paths: ChangeSpeedC eases it toward speed * speedFactor,
    /// IncreaseBaseSpeed sets it, and every MoveTownBy overwrites it with input magnitude * speed *
    /// speedModi * fixedDeltaTime; Update multiplies it by delta time to get the distance moved
    /// along the heading during a turn.
    /// </summary>
    float actualSpeed;
    /// <summary>
    /// Per-second speed from player input: input magnitude * speed * speedModi, read by
    /// GetSpawnFactor and GetRobotSpeed.
    /// </summary>
    public float playerSpeed;

	 public delegate void OnTownTurn(float turn);
	 public event OnTownTurn onTownTurn;

	 /// <summary>
	 /// Published for static readers: ANGLE is refreshed every FixedUpdate and at the end of a
	 /// turn, STRAFEMIDDLEPOINT only at the end of a turn, and the static Strafe property reads
	 /// both.
	 /// </summary>
	 public static Vector3 STRAFEMIDDLEPOINT = Vector3.zero;
	 public static float ANGLE = 0f;
	 /// <summary>
	 /// Read when a turn ends to place the new strafe centre, with its sign flipped.
	 /// </summary>
	 public static Vector3 TURNING_POINT = Vector3.zero;

	 /// <summary>
	 /// Moves the town back by a fixed -70 step along its heading, then applies the
	 /// result at once instead of waiting for the next FixedUpdate.
	 /// </summary>
	 public void BackOff() {
		  MoveTownBy (-70.0f);
		  town.localPosition = currentPos;
 	 }

    public void Init(GameController control) {
        this.control = control;

        townParent = transform;

        baseSpeed = speed;
        actualSpeed = speed;
        // Disabled so Update and FixedUpdate do not move the town until Run or Unpause enables it.
        enabled = false;
        tweenAngle = 0f;
        currentStrafePosition = 0f;

        innerTown = town;


        // A static event keeps a reference to this instance, so OnDestroy removes the same
        // handler.
        TurnRoadSegment.EnteredEvent += TurnEntered;
    }

    private void OnDestroy()
    {
        TurnRoadSegment.EnteredEvent -= TurnEntered;
    }

    public void Stop() {
        this.enabled = false;
    }

    public void Run() {
        StartCoroutine(RunC());
    }

    IEnumerator RunC() {
        // After a 0.3 s delay, speed eases toward factor 1 before per-frame movement is switched
        // on.
        yield return new WaitForSeconds(0.3f);

        ChangeSpeed(1.0f);
        this.enabled = true;
    }

    void Start() {
        // onFly sets speedModi, which multiplies speed in MoveTownBy.
        PlayerControl.instance.onFly += onFly;

        capAnchor = GameController.instance.cap.anchor;
        startTime = Time.time;

		  totalDistance = 0.0f;
    }

	private void FixedUpdate() {

		// Update sets this flag while a turn is running; clearing it first lets this step's
		// MoveTownBy run, while MoveTownBy calls made after Update and before the next FixedUpdate
		// (BackOff, for one) return without moving.
		moveTownRotation = false;

		// Absolute rounded heading, so a currentAngle of -90 publishes as 90.
		ANGLE = Mathf.Abs((float)Math.Round(currentAngle, 0));

		// A distance of zero adds no heading step, only input movement and strafe.
		MoveTownBy (0f);

		// Measured before the new position is applied, so it is this step's displacement.
		stepSpeed = Vector3.Distance (town.localPosition, currentPos);

		control.AddDistanceTravelled (Vector3.Distance (town.localPosition, currentPos));

      // Counts only movement along the heading, with cos and sin rounded to two places: at ANGLE 0
      // only the z change counts, at ANGLE 90 only the x change, and at ANGLE 45 both are weighted
      // by 0.71.
      totalDistance += (float)System.Math.Abs(System.Math.Round((System.Math.Cos(ANGLE * System.Math.PI / 180.0d)),2) * (town.localPosition.z - currentPos.z));
		totalDistance += (float)System.Math.Abs (System.Math.Round ((System.Math.Sin (ANGLE * System.Math.PI / 180.0d)),2) * (town.localPosition.x - currentPos.x));


		// Applied last, because the distance sums above compare the old position with currentPos.
		town.localPosition = currentPos;
	} 

	public float GetStepSpeed() {
		return stepSpeed;
	}

    /// <summary>
    /// Set by ChangeSpeedC, never below 1; it also shortens the turn animation and decides when the
    /// camera turn animation starts.
    /// </summary>
    float speedFactor = 6f;

	float rotateProgress = 2.0f;
	Vector3 currentPos = Vector3.zero;
	public float strafeOffsetWhenAngleEqualsZero = 2.5f;

	void Update() {
		float moveDist = actualSpeed * TimeManager.deltaTime;
		currentTime = startTime-Time.deltaTime;

		// During a turn the town slides along its heading by actualSpeed * deltaTime; StrafeBy and
		// input clamping wait for rotationComplete.
		if (!rotationComplete) {
			MoveTownBy2 (moveDist);

			control.AddDistanceTravelled (Vector3.Distance (town.localPosition, currentPos));

			town.localPosition = currentPos;

		}
	}

	private void TurnEntered(TurnRoadSegment turnSegment)
	{
		currentTurn = turnSegment;
		turnWaitEnd = true;
	}
	
	/// <summary>
	/// Waits until a TurnRoadSegment has been entered, then clears turnWaitEnd, so the next wait
	/// waits for the next entry.
	/// </summary>
	public IEnumerator WaitForTurn ()
	{
		while (!turnWaitEnd){
			yield return null;
		}
		turnWaitEnd = false;
	}

	private void Rotate(float angle)
	{
		lastAngle = angle;
		currentAngle = angle;
		tweenAngle = angle;

		MonoBehExtensions.RestartCoroutine(this, RotateCoroutine);
	}

	public void NewRotate(Direction direction) {
		if (direction == Direction.Forward)
			return;

		currentDirection = direction;
		// New heading relative to the parent's current Y: Right subtracts 90, Left and Backward
		// both add 90, so from 90 Right gives 0 and Left gives 180.
		float angle = transform.eulerAngles.y + (direction == Direction.Right ? -90 : 90);

		PlayerControl.instance.CameraTurn (direction);

		currentAngle = angle;
		tweenAngle = angle;
		lastAngle = angle;

		rotateProgress = 0f;

		// Heading before the turn, rounded and made positive.
		lastEulerY = Mathf.Abs((float)System.Math.Round (transform.eulerAngles.y, 0));

		MonoBehExtensions.RestartCoroutine(this, RotateCoroutine);
	}

	Vector3 rotateVectorMove = Vector3.zero;
	/// <summary>
	/// False while RotateCoroutine runs; it gates Update's heading movement, StrafeBy, and the
	/// clamped branch of GetMoveVector.
	/// </summary>
	private bool rotationComplete = true;

    private int speedModi = 1;

	/// <summary>
	/// rotateSpeed is the turn's length in seconds at speedFactor 1; a value of zero makes the
	/// first progress NaN, so the loop is skipped and the parent snaps straight to currentAngle.
	/// </summary>
	IEnumerator RotateCoroutine() {
		rotationComplete = false;

		float time = 0;
		float previousAngle = townParent.localEulerAngles.y;
        bool animStarted = false;

        // When the speed is boosted, the camera turn animation starts at once; otherwise it starts
        // halfway through (see below).
        if(speedFactor > 1f)
        GameController.instance.cap.TurnCameraAnim(currentDirection);

		
		float progress;
		while ((progress = time / rotateSpeed) < 1f) {
			tweenAngle = Ease(previousAngle, currentAngle, progress);
			townParent.SetLocalEulerY(tweenAngle);
			
			// Time runs faster at higher speedFactor: rotateSpeed 0.6 at factor 2 ends after 0.3
			// s.
			time += TimeManager.deltaTime*speedFactor;

            skyboxController.Rotate(-tweenAngle);
            if(speedFactor <= 1f && progress > 0.5f && !animStarted) {
                GameController.instance.cap.TurnCameraAnim(currentDirection);
                animStarted = true;
            }

			yield return null;
		}
		
		// The last eased step stops short of progress 1, so the exact target angle is set here.
		townParent.SetLocalEulerY(currentAngle);
		
		rotationComplete = true;
		
		tweenAngle = currentAngle;


		float angle = Mathf.Abs ((float)System.Math.Round (currentAngle, 0));

		// After the turn, the strafe centre is set on the axis across the new heading, from
		// TURNING_POINT with its sign flipped.
		if (angle == 0 || angle == 180 || angle == 360) {
			strafeMiddlePoint = new Vector3(TURNING_POINT.x*-1, 0, 0);
		} else if (angle == 90 || angle == 270) {
			strafeMiddlePoint = new Vector3(0, 0, TURNING_POINT.z*-1);
		}


		ANGLE = angle;
		// The town's position when the turn ends becomes the published strafe centre that Strafe
		// reads.
		STRAFEMIDDLEPOINT = town.localPosition;

	}
	
	/// <summary>
	/// Cosine ease along the shortest way round: from 350 to 0, Repeat gives 10, so it turns
	/// forward to 360; at progress 0.5 it returns -10 / 2 * (0 - 1) + 350 = 355.
	/// </summary>
	float Ease(float start, float end, float progress) {
		float d = Mathf.Repeat(end - start, 360.0f);
		if (d > 180.0f) d -= 360.0f;
		return -d / 2.0f * (Mathf.Cos(Mathf.PI * progress) - 1.0f) + start;
	}

	public Vector3 lastPosition = Vector3.zero;
	Direction currentDirection;
	private UnityEngine.Transform capAnchor;

	public float currentAngle;
	public float lastEulerY;

	/// <summary>
	/// Adds input movement for one fixed step plus distance along the heading, then strafes;
	/// BackOff's -70 moves the town 70 units against its heading.
	/// </summary>
	public void MoveTownBy(float distance) {
		
		if(moveTownRotation)
			return;

		actualSpeed = GetMoveVector ().magnitude * (speed*speedModi) * Time.fixedDeltaTime;

		playerSpeed = GetMoveVector ().magnitude * (speed * speedModi);
		currentPos += GetMoveVector() * (speed*speedModi) * Time.fixedDeltaTime + GetHeadingVector() * distance; 

		// Called from FixedUpdate, where Unity's Time.deltaTime equals the fixed step, so the
		// strafe advances by one fixed step per call.
		StrafeBy(Time.deltaTime);
		lastPosition = currentPos;
	}

	/// <summary>
	/// Lateral offset from the strafe centre, chosen by signed rounded heading: at 90 with a centre
	/// z of 0 and a last z of 1.5, distance.z is -1.5 and it returns 1.5; headings not listed
	/// return 0.
	/// </summary>
	public float GetStrafes() {
		Vector3 distance = strafeMiddlePoint - lastPosition; 

		float angle = (float)Math.Round (currentAngle, 0);

		if (angle == 0) {
			return CurrentStrafePosition - distance.x - strafeOffsetWhenAngleEqualsZero;
		}

		if (angle == 180) {
			return distance.x;
		}

		if (angle == -180) {
			return -distance.x;
		}

		if (angle == 90) {
			return -distance.z;
		}

		if (angle == -90 || angle == 270) {
			return distance.z;
		}

		if (angle == -270) {
			return -distance.z;
		}

		if (angle == 360) {
			return -distance.x;
		}

		if (angle == -360) {
			return distance.x;
		}

		return 0.0f;
	}

	/// <summary>
	/// Spawn factor jumps from 1 to 10 once playerSpeed reaches 8.
	/// </summary>
	public float GetSpawnFactor () {
		if (playerSpeed >= 8.0f)
			return 10.0f;
		return 1.0f;
	}

    public void onFly(int modi) {
        speedModi = modi;
    }

	bool moveTownRotation = false;

	public void MoveTownBy2(float distance) {
		// Makes later MoveTownBy calls return until the next FixedUpdate clears the flag.
		moveTownRotation = true;

		currentPos += GetHeadingVector () * distance;
	}

	/// <summary>
	/// Unit vector at currentAngle - 90 degrees on the XZ plane: 0 gives (0, 0, -1), 90 gives (1,
	/// 0, 0) and 180 gives (0, 0, 1).
	/// </summary>
	public Vector3 GetHeadingVector() {
		Vector3 inputVector = new Vector3 (0, 0, 0);
		float angleZ = Mathf.Deg2Rad * (currentAngle - 90f);

		inputVector.x = Mathf.Cos (angleZ);
		inputVector.z = Mathf.Sin (angleZ);

		return inputVector;
	}

	/// <summary>
	/// Maps the 2D input onto world axes by the parent's rounded Y: at 0, input (x, y) becomes (-x,
	/// 0, -y); at 180 it is (x, 0, y); at 270 it is (-y, 0, x); any other angle, 90 included, uses
	/// (y, 0, -x).
	/// </summary>
	public Vector3 GetMoveVector () {
		Vector2 inputVector = PlayerControl.instance.MoveVector;
		Vector3 moveVector = new Vector3 (0, 0, 0);

		double angle = System.Math.Round (this.town.parent.localEulerAngles.y, 0 );

		if (angle == 0) {
			moveVector = new Vector3 (-inputVector.x, 0, -inputVector.y); 
		} else if (angle == 180) {
			moveVector = new Vector3 (inputVector.x, 0, inputVector.y);
		} else if (angle == 270) {
			moveVector = new Vector3 (-inputVector.y, 0, inputVector.x);
		} else {
			moveVector = new Vector3 (inputVector.y, 0, -inputVector.x);
		}

		// Past the strafe limit the sideways part is dropped and only forward input is kept;
		// during a turn rotateVectorMove, set to zero at declaration, is returned instead.
		if (EndRoad (moveVector)) {
			if (!rotationComplete) {
				return rotateVectorMove;
			}
			
			if (angle == 0) {
				moveVector = new Vector3 (0, 0, -inputVector.y); 
			} else if (angle == 180) {
				moveVector = new Vector3 (0, 0, inputVector.y);
			} else if (angle == 270) {
				moveVector = new Vector3 (-inputVector.y, 0, 0);
			} else {
				moveVector = new Vector3 (inputVector.y, 0, 0);
			}
		} else {
			if (angle == 0) {
				moveVector = new Vector3 (-inputVector.x, 0, -inputVector.y); 
			} else if (angle == 180) {
				moveVector = new Vector3 (inputVector.x, 0, inputVector.y);
			} else if (angle == 270) {
				moveVector = new Vector3 (-inputVector.y, 0, inputVector.x);
			} else {
				moveVector = new Vector3 (inputVector.y, 0, -inputVector.x);
			}
		}

		return moveVector;
	}

	private float currentStrafePosition;
	public UnityEngine.Transform startingAnchor;
	public UnityEngine.Transform spawnablesAnchor;
	public UnityEngine.Transform roadsAnchor;
	public UnityEngine.Transform buildingsAnchor;

    public float speed;
    public float rotateSpeed;

	public float strafeEpsilon;

	/// <summary>
	/// Projects the scaled move onto the axis across the heading and compares it with the strafe
	/// centre: with currentPos.x 3, a step of 0.5 in x, a centre at the origin and strafeEpsilon 3,
	/// the distance is 3.5, so it returns true.
	/// </summary>
	public bool EndRoad(Vector3 moveVector) {
		moveVector *= speed * Time.deltaTime;
		
		float angle = Mathf.Abs ((float) System.Math.Round (currentAngle, 0));

		Vector3 lateralPosition = Vector3.zero;
		
		if (angle == 0 || angle == 180 || angle == 360) {
			moveVector = new Vector3 (moveVector.x, 0, 0);
			lateralPosition = new Vector3 (currentPos.x, 0, 0);
		} else if (angle == 90 || angle == 270) {
			moveVector = new Vector3 (0, 0, moveVector.z);
			lateralPosition = new Vector3 (0, 0, currentPos.z);
		} 

		return Vector3.Distance (lateralPosition + moveVector, strafeMiddlePoint) >= strafeEpsilon;
	}

	Vector3 strafeMiddlePoint = Vector3.zero;

	/// <summary>
	/// Refuses and returns false when the step would take currentStrafePosition outside plus or
	/// minus laneWidth, or while turning; each accepted call adds delta, so the position stops
	/// growing at laneWidth.
	/// </summary>
	public bool StrafeBy(float delta) {
		if (currentStrafePosition + delta < -GameParams.laneWidth || currentStrafePosition + delta > GameParams.laneWidth) {
			return false;
		}

		if (!rotationComplete)
			return false;


		currentStrafePosition += delta;

		Vector3 moveVector = GetMoveVector ();
		Vector3 strafe = new Vector3 (-moveVector.x, 0, -moveVector.z);

		// Pushes currentPos by delta against the current move vector.
		currentPos += delta * strafe;

		return true;
	}
	
	public void SetDirection(Direction direction) {
		currentDirection = direction;
		switch(currentDirection) {
		case Direction.Forward:
			Rotate(0f);
			break;
			
		case Direction.Backward:
			Rotate(180f);
			break;
			
		case Direction.Left:
			Rotate(90f);
			break;
			
		case Direction.Right:
			Rotate(-90f);
			break;
		}
	}

	/// <summary>
	/// Puts the camera anchor above the cap at height 26, only when it differs from the cap in both
	/// x and z.
	/// </summary>
	void CheckCapPosition() {
		if(GameController.instance.cap.cameraAnchor.position.x != GameController.instance.cap.transform.position.x) {
			if(GameController.instance.cap.cameraAnchor.position.z != GameController.instance.cap.transform.position.z) {
				Vector3 cameraPosition = GameController.instance.cap.transform.position;
				cameraPosition.y = 26.0f;
				GameController.instance.cap.cameraAnchor.position = cameraPosition;
			}
		}
	}

	void ResetCameraPosition() {
		Vector3 cameraPosition = GameController.instance.cap.transform.position;
		cameraPosition.y = 26.0f;
		GameController.instance.cap.cameraAnchor.position = cameraPosition;
	}
	
	/// <summary>
	/// Clears effects after starting the turn.
	/// </summary>
	public void ChangeDirection(Direction directionChange) {
		currentDirection = directionChange;
		NewRotate (directionChange);
		
		effectsContainer.Clear();
	}
	
	public void AddSegment(Transform segmentTransform) {
		segmentTransform.parent = roadsAnchor;
	}
	
	public void AddBuilding(Transform buildingTransform) {
		buildingTransform.parent = buildingsAnchor;
	}
	
	public void IncreaseBaseSpeed(int speedIncrease) {
		speed += speedIncrease;
		// Capped at 170; actualSpeed then jumps straight to the new speed times speedFactor.
		if(speed > 170f)
			speed = 170f;

	   actualSpeed = speed * speedFactor;
	}

    public void ChangeSpeed(float factor)
    {
        // The string form of StartCoroutine is what lets StopCoroutine with the same name stop a
        // running easing before a new one starts.
        StopCoroutine("ChangeSpeedC");
        StartCoroutine("ChangeSpeedC", factor);
    }
    
    IEnumerator ChangeSpeedC(float factor)
    {
        // Factors below 1 are raised to 1; the lerp runs for about 0.5 s, since t grows by twice
        // the delta each frame.
        speedFactor = (factor > 1f) ? factor : 1f;
        float targetSpeed = speed * speedFactor;
        float startSpeed = actualSpeed;
        
        float t = 0f;
        while(t < 1f) {
            actualSpeed = Mathf.Lerp(startSpeed, targetSpeed, t);
            yield return null;
            t += 2f * TimeManager.deltaTime;
        }
        actualSpeed = targetSpeed;
    }

	public float GetSpeed() {
		return speedFactor;
	}

	public float GetRobotSpeed () {
		return playerSpeed;
	}

	void ResetDirection() {
	    currentDirection = Direction.Forward;
		tweenAngle = 0;
		currentAngle = 0;
		currentStrafePosition = 0f;
		// Resets the parent's world Y and the town's local Y.
		townParent.SetEulerY(0);
		town.SetLocalEulerY(0);
	}
	
	float tweenAngle;
    float stepSpeed;

	/// <summary>
	/// Stops running turns and speed easing and leaves the component disabled, so Run is needed
	/// again; strafeMiddlePoint is left as it is, for ResetMiddlePoint to clear.
	/// </summary>
	public void Reset() {
		StopAllCoroutines();
		Stop();
		currentAngle = lastAngle = 0;
		lastEulerY = 0; 
		actualSpeed = speed = baseSpeed;
		speedFactor = 1f;
		ResetDirection();
		currentStrafePosition = 0f;
		currentPos = Vector3.zero;
		town.localPosition = currentPos;
		currentTurn = null;

		totalDistance = 0.0f;
	}
	
	public void Pause() {
		this.enabled = false;
	}
	public void Unpause() {
		this.enabled = true;
	}

	public float CurrentStrafePosition {
		get { return currentStrafePosition;}
	}

	public Transform InnerTown {
		get { return innerTown; }
	}

	TurnRoadSegment currentTurn;
	float deltaVector;
	public float lastDir;



	float lastAngle = 0.0f;
    [SerializeField]
    private GSSkyboxController skyboxController;
    [SerializeField]
    private GSEffectsContainer effectsContainer;

	public void ResetMiddlePoint() {
		strafeMiddlePoint = Vector3.zero;
	}

	/// <summary>
	/// Reads the published centre on the axis across the heading; any ANGLE other than 0, 90, 180,
	/// 270 or 360 gives 0.
	/// </summary>
	public static float Strafe 
    {
		get 
        {
			if (ANGLE == 0 || ANGLE == 180 || ANGLE == 360) {
				return STRAFEMIDDLEPOINT.x;
			}
	
			if (ANGLE == 90 || ANGLE == 270) {
				return STRAFEMIDDLEPOINT.z;
			}
	
			return 0.0f;
		}
	}

	float startTime;
	float currentTime;

	/// <summary>
	/// Set by TurnEntered and cleared by WaitForTurn once it has been seen.
	/// </summary>
	bool turnWaitEnd = false;

	public float totalDistance;
}
