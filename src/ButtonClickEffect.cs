/*
 * Shares one static ParticleSystem so any code can replay it at a position; EmitAt does nothing
 * until an instance has woken.
 */
using UnityEngine;

public class ButtonClickEffect : MonoBehaviour
{
    static ParticleSystem effect;

    void Awake()
    {
        effect = GetComponent<ParticleSystem>();
    }

    public static void EmitAt(Vector3 pos)
    {
        if(effect == null) {
            return;
        }

        pos.z--;
        effect.transform.position = pos;
        effect.Play();
    }
}
