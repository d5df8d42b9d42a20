/*
 * Gives each zombie a random texture on Awake and hides its shadow on low graphics quality. On
 * death it waits a second, then dissolves the material over time, or on low quality just waits. It
 * then returns the body through PoolItem.Remove.
 */
using System.Collections;
using UnityEngine;

public class RandomizeZombieTexture : MonoBehaviour {
    public Texture[] textures;

    public float dissolveTime;

    public GameObject shadow;

    Material thisMaterial;

    void Awake()
    {
        if (shadow)
        {
            if (DWSettings.graphics == DWSettings.Quality.Low)
                shadow.SetActive(false);
            else
                shadow.SetActive(true);
        }

        thisMaterial = GetComponentInChildren<Renderer>().material;
        if (thisMaterial != null)
        {
            thisMaterial.mainTexture = textures[Random.Range (0, textures.Length)];
        }
    }

    public void Die(PoolItem body){
        if (gameObject && gameObject.activeInHierarchy)
            StartCoroutine (DieC(body));
    }

    IEnumerator DieC (PoolItem body)
    {
        yield return new WaitForSeconds (1);
        if (DWSettings.graphics != DWSettings.Quality.Low)
        {
            if (shadow)
                shadow.SetActive(false);
            // t falls by deltaTime/dissolveTime each frame, so starting from 0.65 the dissolve
            // lasts 0.65 × dissolveTime seconds; with dissolveTime 2 that is about 1.3 s.
            float t = 0.65f;
            while (t > 0f)
            {
                thisMaterial.SetFloat("_DissolvePower", t);
                yield return null;
                t -= Time.deltaTime / dissolveTime;
            }
        }
        else
        {
            yield return new WaitForSeconds(dissolveTime);
        }

        body.Remove();
        if (DWSettings.graphics != DWSettings.Quality.Low)
        {
            // Restores the starting dissolve value after removal, so the material is whole if the
            // object is shown again.
            thisMaterial.SetFloat("_DissolvePower", 0.65f);
        }
    }
}
