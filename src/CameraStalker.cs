/*
 * Each LateUpdate moves its own transform a fraction deltaTime × cameraLerp toward the player
 * given to Init (about a sixth at 60 fps with 10); before Init it stays put.
 */
using UnityEngine;

public class CameraStalker : MonoBehaviour {

    [SerializeField]
    private float cameraLerp = 10;
    private Transform player, cameraTransform;

    void Start ()
    {
        cameraTransform = transform;
    }

    void LateUpdate()
    {
        if (player)
        {
            cameraTransform.position = Vector3.Lerp(cameraTransform.position, player.position, Time.deltaTime * cameraLerp);
        }
    }
    
    public void Init(Transform player)
    {
        this.player = player;
    }
}
