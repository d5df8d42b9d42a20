/*
 * Makes an object bob around its starting height and spin about the vertical axis, each of which
 * can be turned on or off separately.
 */
using System;
using UnityEngine;

public class ObjectRotator : MonoBehaviour 
{
    public bool bounce = true;
    public float bounceSpeed = 1.0f;
    public float bounceRange = 1.0f;

    public bool rotate = true;
    public float rotateSpeed = 90;

    private float startPositionY;
    private float bounceTimer;
    private bool rotateDirection;

    void Start() 
    {
        this.startPositionY = this.gameObject.transform.position.y;
        this.bounceTimer = 0;
        // Each instance picks its spin direction at random once, at start.
        this.rotateDirection = UnityEngine.Random.value > 0.5f;
    }

    void Update() 
    {
        if (this.bounce)
        {
            this.bounceTimer += Time.deltaTime * this.bounceSpeed;
            // The sine is mapped into 0 to 1, so the height swings between the start minus and
            // plus bounceRange; one full cycle takes 2π divided by bounceSpeed seconds.
            float bounceY = Mathf.Lerp(
                this.startPositionY - this.bounceRange,
                this.startPositionY + this.bounceRange,
                (Mathf.Sin(this.bounceTimer) + 1) / 2);

            this.gameObject.transform.position = new Vector3(
                this.gameObject.transform.position.x,
                bounceY,
                this.gameObject.transform.position.z
                );
        }

        if (this.rotate)
        {
            this.gameObject.transform.Rotate(Vector3.up, this.rotateSpeed * Time.deltaTime * (this.rotateDirection ? 1 : -1));
        }
    }
}
