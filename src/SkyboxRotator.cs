/*
 * Turns the shared skybox material by a random starting offset plus whatever angle Rotate is
 * given.
 */
using UnityEngine;

public class SkyboxRotator : MonoBehaviour
{
    private static Material sky;

    private float startRotation;

    void Start()
    {
        sky = RenderSettings.skybox;

        startRotation = Random.Range(0f, 360f);
        Rotate(0f);
    }

    public void Rotate(float angle)
    {
        sky.SetFloat("_Rotation", startRotation + angle);
    }
}
