/*
 * Animates a transform every frame with up to three independent effects: constant rotation about
 * Z, a scale pulse between two values, and a sinusoidal offset around the position captured in
 * Start or ResetPosition.
 */
using UnityEngine;

public class GSSimpleAnim : MonoBehaviour {
    public float rotateSpeed;
    public float scaleBounceSpeed;
    public float scaleBounceFrom = 1f;
    public float scaleBounceTo = 1f;
    float scaleBounceTimer;

    public bool bouncePosition;
    public float bouncePositionXMagnitude;
    public float bouncePositionYMagnitude;
    public float bouncePositionXSpeed;
    public float bouncePositionYSpeed;

    Vector3 originalPosition;
    Vector3 currentPosition;
    private float bouncePositionXTimer;
    private float bouncePositionYTimer;

    // Use this for initialization
    void Start() {
        scaleBounceTimer = 0f;

        ResetPosition();
    }
	
    // Update is called once per frame
    void Update() {
        // Transform.Rotate takes degrees, so rotateSpeed is degrees per second, and 0 leaves the
        // rotation unchanged.
        transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);

        if(scaleBounceSpeed > 0) {
            scaleBounceTimer += scaleBounceSpeed * Time.deltaTime;

            // The absolute sine repeats every π of timer: going from 1 to 1.2 at speed π reaches
            // 1.2 once every second. Z scale stays at 1.
            float scaleNow = scaleBounceFrom + ( scaleBounceTo - scaleBounceFrom ) * Mathf.Abs(Mathf.Sin(scaleBounceTimer));

            transform.localScale = new Vector3(scaleNow, scaleNow, 1);
        }

        if(bouncePosition) {
            bouncePositionXTimer += Time.deltaTime * bouncePositionXSpeed;
            bouncePositionYTimer += Time.deltaTime * bouncePositionYSpeed;

            // Offsets are applied to originalPosition rather than added up, so the motion never
            // drifts; z keeps its captured value.
            currentPosition.x = originalPosition.x + bouncePositionXMagnitude * Mathf.Sin(bouncePositionXTimer);
            currentPosition.y = originalPosition.y + bouncePositionYMagnitude * Mathf.Sin(bouncePositionYTimer);

            transform.localPosition = currentPosition;
        }
    }

    /// <summary>
    /// Call this after moving the object on purpose, or the bounce keeps oscillating around the old
    /// origin; both timers restart at zero phase.
    /// </summary>
    public void ResetPosition() {
        originalPosition = transform.localPosition;
        currentPosition = new Vector3(originalPosition.x, originalPosition.y, originalPosition.z);
        bouncePositionXTimer = 0f;
        bouncePositionYTimer = 0f;
    }
}
