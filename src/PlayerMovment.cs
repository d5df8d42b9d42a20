/*
 * Moves the player each frame from joystick input on the XZ plane. Run trigger walls set and clear
 * per-side block flags through CollideSide and UnCollideSide. Update cancels any input component
 * that pushes into a blocked side or into a nearby mutant, and cancels forward or backward motion
 * while PlayerControl reports nearby zombies, then translates. Pulling back fires a jump-back
 * animation once, and the robot animation's resume event rearms it. Input is ignored while the
 * player is dead or special powers are active.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerMovment : MonoBehaviour {

    [SerializeField]
    [Range(0f,100f)]
    private float speed = 20f;
    [SerializeField]
    [Range(0f,20f)]
    private float radius = 1f;
    [SerializeField]
    private GSJoystick joystick;

    private Rigidbody rigidBody;
    private Vector3 dir = Vector3.zero;
    private bool blockFront, blockRight, blockBack, blockLeft;
    private List<MutantAi> mutantNear = new List<MutantAi>();
    private bool canMove = true;
    public bool bossKill = false;

    private bool inJumpState;

    public Animator playerAnimator;
    private const string JUMP_BACK_TRIGGER = "JUMP_BACK";
    private const string RUNNING_BACK_BOOL = "RUNNING_BACK";

    // Use this for initialization
    void Start () {
        rigidBody = GetComponent<Rigidbody>();
        // Subscribes to the shared RobotEventAnimation here and unsubscribes in OnDestroy, so the
        // shared instance does not keep calling this component after it is destroyed.
        RobotEventAnimation.instance.onStepBack += StepBack;
        RobotEventAnimation.instance.onResumeMovement += UnlockMovement;

    }

    void OnDestroy()
    {
        RobotEventAnimation.instance.onStepBack -= StepBack;
        RobotEventAnimation.instance.onResumeMovement -= UnlockMovement;
    }

	public void CollideSide(Run.WallSide side)
    {
        if (side == Run.WallSide.FRONT)
            blockFront = true;
        if (side == Run.WallSide.RIGHT)
            blockRight = true;
        if (side == Run.WallSide.BACK)
            blockBack = true;
        if (side == Run.WallSide.LEFT)
            blockLeft = true;
    }
    public void UnCollideSide(Run.WallSide side)
    {
        if (side == Run.WallSide.FRONT)
            blockFront = false;
        if (side == Run.WallSide.RIGHT)
            blockRight = false;
        if (side == Run.WallSide.BACK)
            blockBack = false;
        if (side == Run.WallSide.LEFT)
            blockLeft = false;
    }
	// Update is called once per frame
	void Update () {
        // The nearby-mutant list is rebuilt before the death check, so it stays current even on
        // frames where input is skipped.
        mutantNear.Clear();
        ZombieSpawner.ZombiList.ForEach(mutant => {
            if(mutant is MutantAi && Vector3.Distance(mutant.transform.position, transform.position) <= radius)
            {
                mutantNear.Add(mutant as MutantAi);
            }
        });

        if (PlayerControl.instance.isDeath || PlayerControl.instance.SpecialPowers)
        {
            return;
        }

        dir.x = joystick.GetDirection().x;
        // Joystick y drives z, the forward axis.
        dir.z = joystick.GetDirection().y;

        playerAnimator.SetBool(RUNNING_BACK_BOOL, dir.z < 0);

        // The trigger fires once per back-pull; inJumpState blocks repeats until UnlockMovement
        // clears it.
        if (dir.z < 0 && !inJumpState)
        {
            playerAnimator.SetTrigger(JUMP_BACK_TRIGGER);
            inJumpState = true;
        }

        CheckPosition();

        // Front and back are exclusive: with both set, only front applies. E.g. with blockFront,
        // dir.z 0.8 becomes 0 while -0.5 is kept.
        if (blockFront)
            dir.z = dir.z > 0? 0 : dir.z;
        else if (blockBack)
            dir.z = dir.z < 0 ? 0 : dir.z;

        if (blockRight)
            dir.x = dir.x > 0 ? 0 : dir.x;
        else if (blockLeft)
            dir.x = dir.x < 0 ? 0 : dir.x;

        // Any zombie near the player blocks all forward and backward motion.
        if (PlayerControl.instance.NearZombiCount() > 0)
        {
            dir.z = 0;
        }

        // Translate without a Space argument moves in local space, so dir is relative to the
        // player's facing.
        transform.Translate((dir * speed) * Time.deltaTime);
    }

    void CheckPosition()
    {
        if (mutantNear.Count > 0)
        {
            for (int i= 0; i < mutantNear.Count;i++)
            {
                // Each axis is probed separately, using the input value as the offset, e.g. dir.x
                // 0.6 tests a point 0.6 units along x; a probe within radius of a mutant zeroes
                // that axis.
                Vector3 position = transform.position + new Vector3(dir.x, 0 , 0);
                if (Vector3.Distance(position, mutantNear[i].transform.position) < radius)
                {
                    dir.x = 0;
                }
                position = transform.position + new Vector3(0, 0, dir.z);
                if (Vector3.Distance(position, mutantNear[i].transform.position) < radius)
                {
                    dir.z = 0;
                }
                
            }
        }
    }

    void StepBack()
    {
        canMove = false;
    }

    void UnlockMovement()
    {
        inJumpState = false;
    }
}
