/*
 * Drives the runner's sideways movement, movement state and camera animation. Input goes through
 * ChangePositionBy2, which asks the town to strafe and stores a target offset in lastPositionX.
 * The UpdateCapPosition loop then eases currentPosition.x toward that target each frame through
 * ChangePositionBy, which clamps the offset and tilts the model. The state moves from Running to
 * Turning or Sliding, and AnimFinished sets it back to Running. Hits, the road end and Pause stop
 * the loop; Run and Unpause start it again. Reset restores the position and camera pose that Awake
 * captured, so Awake must run first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cap : MonoBehaviour
{
	//Animations
	private Animator animator;
	/// <summary>
	/// Static, so one value is shared by every Cap; MoveLeft and MoveRight set it to -1 or 1.
	/// </summary>
	static public float horizontal;
	static public float vertical;
	public Transform cameraTransform;
	//Actual rotation control point for animations.
	public Transform anchor;

	public Town town;

	/// <summary>
	/// Turn, Slide and FinishTurn read this to decide which changes are allowed.
	/// </summary>
	private State currentState = State.Running;
	private Transform tf;
	private Vector3 initialPosition;
	private Vector3 initialModelPosition;
	//Share initial position with the camera position
	private Vector3 initialCameraPosition;
	private Quaternion initialCameraRotation;
	/// <summary>
	/// Tracked offset whose x chases lastPositionX; Reset copies it back to the anchor.
	/// </summary>
	private Vector3 currentPosition = Vector3.zero;
	/// <summary>
	/// Static result of the last town strafe request, written by ChangePositionBy2.
	/// </summary>
	static public bool playerMove = false;

	//Enables angle change while moving sideways
	private bool canAngle = true;

	//Current lane of the Cap
	private Side currentLane = Side.Middle;

	//Behavior functions
	private bool alternateJump;
	private bool alternateSlide;

	//Item handling 
	public Transform coinCollider;
	private Vector3 initialCoinColliderScale;
	/// <summary>
	/// Target side offset that UpdateCapPosition eases toward; Reset and ResetCapPosition set it to
	/// zero.
	/// </summary>
	private float lastPositionX;
	public Transform headItemAnchor;
	private GameObject headItem;
	private float animatorSpeedFactor = 1;

	public bool invulnerableFromAnim = false;
	private bool shouldGlowOnSpin;
	private CapTimer timer;
	enum State
	{
		Idle,
		Running,
		Jumping,
		Sliding,
		Turning
	}

    private bool camInitialized = false;
    public Animation camAnim;
    public AnimationClip turnLeft;
    public AnimationClip turnRight;
    public AnimationClip runLeft;
    public AnimationClip runRight;
    public Transform cameraAnchor;
    private Vector3 camAnchorLocalPos;
    private Vector3 camLocalPos;
    private Quaternion camAnchorLocalRot;
    private Quaternion camLocalRot;

	void Awake()
	{
		animator = GetComponent<Animator>();

		tf = transform;
		// The working position and the initial position both come from the anchor, so Reset can
		// put it back.
		currentPosition = initialPosition = anchor.position;
		// If there is no coin collider, the baseline scale falls back to one.
		initialCoinColliderScale = coinCollider ? coinCollider.localScale : Vector3.one;

		initialModelPosition = tf.localPosition;

		timer = GetComponent<CapTimer>();

		// These captured local poses are what ResetCam restores after camera clips have moved the
		// anchor and the camera.
		if (!camInitialized)
        {
            camAnchorLocalPos = cameraAnchor.localPosition;
            camAnchorLocalRot = cameraAnchor.localRotation;
            camLocalPos = cameraTransform.localPosition;
            camLocalRot = cameraTransform.localRotation;

            camInitialized = true;
        }
    }

	public void Run(bool fromContinue = false)
	{
		currentState = State.Running;
		this.StartCoroutine(UpdateCapPosition);
	}

	public void Turn(Direction direction)
	{
		// A turn can start from Running, Jumping or Sliding; Idle and an ongoing turn are ignored.
		if (currentState == State.Running || currentState == State.Jumping || currentState == State.Sliding)
		{
			currentState = State.Turning;
		}
	}

	public void SetMainAnchor(Vector3 pos)
	{
		anchor.position = pos;
	}

    public void TurnCameraAnim(Direction dir)
    {
        // Left plays runLeft and any other direction plays runRight; Rewind restarts a clip that
        // is already playing.
        if (dir == Direction.Left)
        {
            if (camAnim != null)
            {
                camAnim.clip = runLeft;
                camAnim.Rewind();
                camAnim.Play();
            }
        }
        else
        {
            if (camAnim != null)
            {
                camAnim.clip = runRight;
                camAnim.Rewind();
                camAnim.Play();
            }
        }
    }

    public void FinishTurn()
	{
		// Only an active turn schedules AnimFinished, with a 0.45 second delay, which sets the
		// state back to Running.
		if (currentState == State.Turning)
		{
			this.Reinvoke(AnimFinished, 0.45f);
		}
	}

	public bool IsTurning()
	{
		return currentState == State.Turning;
	}

	public bool Slide()
	{
		// Sliding or Turning refuses the request and returns false, leaving the state unchanged.
		if (currentState == State.Running || currentState == State.Jumping)
		{
			currentState = State.Sliding;
			return true;
		}
		return false;
	}

	void AnimFinished()
	{
		currentState = State.Running;
	}

    public void ResetCam()
    {
        // The camera clip is stopped first, so it does not overwrite the restored poses.
        camAnim.Stop();
        cameraAnchor.localPosition = camAnchorLocalPos; //Doesn't work on prefab, use it for ice world placing so if gets messed up can easily reset it
        cameraAnchor.localRotation = camAnchorLocalRot;
        cameraTransform.localPosition = camLocalPos;
        cameraTransform.localRotation = camLocalRot;
    }

   public bool stageRunStart = false;
	//Moves the cap sideways
	public void ChangePositionBy(float deltaPos)
	{
		// The offset is clamped to plus or minus laneWidth; with a width of 10, an offset of 9
		// plus 3 stops at 10.
		currentPosition.x = Mathf.Clamp(currentPosition.x + deltaPos, -GameParams.laneWidth, GameParams.laneWidth);

			if (canAngle) {
				// The tilt follows the step size: above speed 1, a step of 0.5 gives 22.5 degrees
				// (limit 90); otherwise 0.5 times 300 gives 150, which is clamped to 60.
				if(GameController.instance.GetSpeed() > 1)
				  tf.SetLocalEulerY (Mathf.Clamp (deltaPos * 45, -90, 90));
				else
				  tf.SetLocalEulerY (Mathf.Clamp (deltaPos * 300, -60, 60));
			}
	}

	void TownStart()
	{
		stageRunStart = true;
	}

    //Moves the cap sideways
    public void ChangePositionBy2(float deltaPos)
{
        // The town performs the strafe and reports whether it moved; the side speed sent to the
        // effects follows that result.
        playerMove = town.StrafeBy(deltaPos);

		if(playerMove)
		{
			AnimAndFXManager.instance.SetSideSpeed(deltaPos);

		}
		else
		{
			AnimAndFXManager.instance.SetSideSpeed(0);
			
		}
		// If the clamped target moves by less than 0.1, for example at the lane edge, the side
		// speed is set to zero and the old target is kept.
		float newPosition = Mathf.Clamp(lastPositionX + deltaPos, -GameParams.laneWidth, GameParams.laneWidth);
        if(Mathf.Abs(lastPositionX - newPosition)<0.1f) //Fix for skidsteer cap on long/fast swipes
		{
    		AnimAndFXManager.instance.SetSideSpeed(0);

		}
        else
		{
        	lastPositionX = newPosition;
    		AnimAndFXManager.instance.SetSideSpeed(playerMove ? deltaPos : 0);
		}
}


	public void ChangePositionTo(float newPos)
	{
		// Sets only the target; the position loop eases the cap there over the following frames.
		lastPositionX = newPos;
	}

	public void Evade(Side side)
	{
		// Any side other than Right steps one unit left, clamped by ChangePositionBy.
		if (side == Side.Right)
		{
			ChangePositionBy(1f);
		}
		else
		{
			ChangePositionBy(-1f);
		}
	}

	public void PlayObstacleHit(Transform atPoint)
	{
		PlayObstacleHit();
		// After the hit handling, the anchor moves to the obstacle's z.
		if (atPoint != null)
		{
			anchor.SetPositionZ(atPoint.position.z);
		}
	}

	public void PlayObstacleHit()
	{
        // Stops every coroutine, including the position loop, and faces the model forward.
        ResetCam();
        StopAllCoroutines();
		tf.SetLocalEulerY (0f);
		Stop();
	}

	public void PlayObstacleTrip(Transform atPoint = null)
	{
		// Like a hit but keeps the camera pose; the anchor moves only when atPoint is given.
		StopAllCoroutines();
		tf.SetLocalEulerY (0f);

		if (atPoint != null)
		{
			anchor.SetPositionZ(atPoint.position.z);
		}
		Stop();
	}

	public void PlayRoadEnd()
	{
		StopAllCoroutines();
		tf.SetLocalEulerY (0f);
		Stop();
	}

	void Emerge()
	{
		// Cancels any tween on this object and sets the model back to its starting height.
		iTween.Stop(gameObject);
		tf.SetLocalPositionY(initialModelPosition.y);
	}

	public void SetHeadItem(GameObject go)
	{
		headItem = go;
		// Parents the item under headItemAnchor before ResetLocal, so the reset is relative to the
		// anchor.
		go.transform.parent = headItemAnchor;
		go.transform.ResetLocal();
	}

	public void ClearItems()
	{
		if (headItem != null)
		{
			// The reference is cleared, so a second call does nothing.
			Destroy(headItem);
			headItem = null;
		}
	}

	public void Stop()
	{
		// Cancels pending Invoke calls on this component and halts the position loop.
		CancelInvoke();
		this.StopCoroutine(UpdateCapPosition);
	}

	public void Reset(bool withContinue = false)
	{
		// Pending invokes and coroutines are cleared first, so nothing scheduled earlier changes
		// the state afterwards; the cap ends Idle until Run or Continue.
		CancelInvoke();
		StopAllCoroutines();
		currentState = State.Idle;

		AnimAndFXManager.instance.SetIdle();
        ResetCam();
		SetAnimatorSpeed(1f);
		currentLane = Side.Middle;
		lastPositionX = 0f;

		//Reset gameobject TRS
		tf.localPosition = initialModelPosition;
		// The chained assignment gives the tracked position and the anchor the same initial value.
		anchor.position = currentPosition = initialPosition;
		canAngle = true;
		invulnerableFromAnim = false;
	}

	public void Continue()
	{
		invulnerableFromAnim = false;
		Run(true);
		AnimAndFXManager.instance.SetSpeed(1);
	}

	public void ScaleCoinCollider(float factor)
	{
		// The size is scaled from the Awake baseline, so factors do not build on each other: a
		// factor of 2 applied twice is still double size.
		coinCollider.localScale = initialCoinColliderScale * factor;
	}

	//This function determines the lane the cap is on (traffic)
	public void ApproxLane()
	{
		// The thresholds are at plus and minus 5: an x of -6 is Left, 6 is Right, and anything
		// from -5 to 5 is Middle.
		if (currentPosition.x < -5f)
		{
			currentLane = Side.Left;
		}
		else if (currentPosition.x > 5f)
		{
			currentLane = Side.Right;
		}
		else
		{
			currentLane = Side.Middle;
		}
	}

	IEnumerator UpdateCapPosition()
	{
		while (true)
		{
			// The step limit scales with deltaTime; at 1/30 s it equals moveLimit.
			float currentMoveLimit = GameParams.moveLimit * TimeManager.deltaTime * 30;
			// Each frame closes 20 times deltaTime of the remaining gap, capped by the limit; for
			// example, a gap of 6 at deltaTime 0.02 gives 2.4.
			ChangePositionBy(Mathf.Clamp((-currentPosition.x + lastPositionX) * TimeManager.deltaTime * 20f, -currentMoveLimit, currentMoveLimit));
			yield return null;
		}
	}

	public void ResetCapPosition()
	{
		// Both the offset and its target are set to zero, so the loop does not pull the cap back.
		currentPosition.x = 0;
		lastPositionX = 0;
	}

	void DisableInvulnerability()
	{
		invulnerableFromAnim = false;
	}

	IEnumerator ShopRotate()
	{
		while (true)
		{
			// Spins the model at 50 degrees per second until the coroutine stops.
			tf.Rotate(0, Time.deltaTime * 50, 0);
			yield return null;
		}
	}

	public void SetAnimatorSpeed(float speedFactor)
	{
		// Pause passes 0 here to freeze the animations.
		animatorSpeedFactor = speedFactor;
		animator.speed = animatorSpeedFactor;
	}

	public void Pause()
	{
		// Freezes movement, animation and the CapTimer together; Unpause restores each of them.
		this.StopCoroutine(UpdateCapPosition);
		SetAnimatorSpeed(0);
		timer.Pause();
	}

	public void Unpause()
	{
		SetAnimatorSpeed(1);
		this.StartCoroutine(UpdateCapPosition);
		timer.Resume();
	}

	private void MoveForward(float sideDistance, float roadDistance)
	{
		currentPosition.x += sideDistance;
		currentPosition.z += roadDistance;
	}

	private void MoveBackward(float sideDistance, float roadDistance)
	{
		currentPosition.x -= sideDistance;
		currentPosition.z -= roadDistance;
	}

	private void MoveLeft(float sideDistance, float roadDistance)
	{
		// MoveLeft and MoveRight also set the shared horizontal value.
		horizontal = -1f;
		currentPosition.y += sideDistance;
		currentPosition.z += roadDistance;
	}

	private void MoveRight(float sideDistance, float roadDistance)
	{
		horizontal = 1f;
		currentPosition.y -= sideDistance;
		currentPosition.z -= roadDistance;
	}
}
