/*
 * Fires the Animator trigger RandomTrigger at random intervals between idleActionDelayMin and
 * idleActionDelayMax. Each time, RandomVal is set to a random value between 0 and 1 for the
 * controller to choose from.
 */
using UnityEngine;

public class RandomIdleAnim : MonoBehaviour
{
    /// <summary>
    /// If max is left at float.MaxValue, intervals can be so long that the trigger effectively
    /// never fires.
    /// </summary>
    public float idleActionDelayMin, idleActionDelayMax = float.MaxValue;
    const string IDLE_ACTION_TRIGGER = "RandomTrigger";
    const string IDLE_ACTION_SELECT = "RandomVal";
    static int idleActionHash, idleSelectHash;
    Animator thisAnim;
    float lastRndTime;
    float t;

    void Start()
    {
        thisAnim = GetComponent<Animator>();
        idleActionHash = Animator.StringToHash(IDLE_ACTION_TRIGGER);
        idleSelectHash = Animator.StringToHash(IDLE_ACTION_SELECT);

        lastRndTime = UnityEngine.Random.Range(idleActionDelayMin, idleActionDelayMax);
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t < lastRndTime)
            return;

        // The timer restarts at zero, so time overshooting the interval is not carried over.
        t = 0;
        lastRndTime = UnityEngine.Random.Range(idleActionDelayMin, idleActionDelayMax);

        thisAnim.SetFloat(idleSelectHash, UnityEngine.Random.value);
        thisAnim.SetTrigger(idleActionHash);
    }
}
