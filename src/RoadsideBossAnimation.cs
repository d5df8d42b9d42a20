/*
 * Plays a one-shot animation when anything enters its trigger. It shows the skinned mesh and fires
 * the Start trigger, then waits the length of the animation it transitions into. After that it
 * restores the local pose saved in Awake and hides the mesh again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Animator))]
public sealed class RoadsideBossAnimation : MonoBehaviour
{
    Quaternion startRotation;
    Vector3 startPosition;
    Animator anim;
    int triggerHash;
    Renderer rend;
    float length;

    void Awake()
    {
        // The local pose is saved so each play ends back where it started.
        startPosition = transform.localPosition;
        startRotation = transform.localRotation;
        anim = GetComponent<Animator>();
        triggerHash = Animator.StringToHash("Start");
        rend = GetComponentInChildren<SkinnedMeshRenderer>();
    }

    void OnTriggerEnter()
    {
        rend.enabled = true;
        anim.SetTrigger(triggerHash);
        StartCoroutine(WaitAnimationFinished());
    }

    IEnumerator WaitAnimationFinished()
    {
        // Waits one frame so the transition has begun and GetNextAnimatorStateInfo reports the
        // target state.
        yield return null;
        length = anim.GetNextAnimatorStateInfo(0).length;
        yield return new WaitForSeconds(length);
        // Resets the pose after the animation has moved the object.
        transform.localPosition = startPosition;
        transform.localRotation = startRotation;
        rend.enabled = false;
    }
}
