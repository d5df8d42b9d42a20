/*
 * Applies the current QualityManager level to the scene. On Start, and on every
 * QualityChangedEvent, it toggles two groups of objects and sets the camera far plane, fog,
 * post-processing and pixel light count. Awake caches the fog and post-processing components from
 * gameCamera, and the helper methods skip their work when the camera or a component is missing.
 * OnDestroy unsubscribes, so the static event stops calling a destroyed object.
 */
using DynamicFogAndMist;
using UnityEngine;
using UnityEngine.PostProcessing;

public class QualitySetter : MonoBehaviour
{
    public GameObject[] disableWhenLow;
    public GameObject[] disableWhenMed;

    public Material[] roadsMaterials;
    public Shader lowQualityShader;
    public Shader highQualityShader;

    public Camera gameCamera;

    private DynamicFog fog;
    private PostProcessingBehaviour postprocess;

    /// <summary>
    /// Runs before Start, so the cached components are ready for the first SetForQuality.
    /// </summary>
    private void Awake()
    {
        if (gameCamera != null)
        {
            fog = gameCamera.gameObject.GetComponent<DynamicFog>();
            postprocess = gameCamera.gameObject.GetComponent<PostProcessingBehaviour>();
        }
    }

    private void Start()
    {

        SetForQuality();
        QualityManager.QualityChangedEvent += SetForQuality;
    }

    private void OnDestroy()
    {
        QualityManager.QualityChangedEvent -= SetForQuality;
    }

    /// <summary>
    /// Low hides both groups, Med shows disableWhenLow and hides disableWhenMed, and High shows
    /// both. Null entries are skipped. A level without a case leaves everything as it was.
    /// </summary>
    private void SetForQuality()
    {
        switch (QualityManager.currentLevel)
        {
            case QualityManager.Level.Low:
                for (int i = 0; i < disableWhenLow.Length; i++)
                {
                    if (disableWhenLow[i])
                    {
                        disableWhenLow[i].SetActive(false);
                    }
                }

                for (int i = 0; i < disableWhenMed.Length; i++)
                {
                    if (disableWhenMed[i])
                    {
                        disableWhenMed[i].SetActive(false);
                    }
                }
                SetDynamicFog(false);
                // The far plane is 100 on Low, 120 on Med and 150 on High.
                SetFarPlane(100);
                SetPostprocess(false);
                QualitySettings.pixelLightCount = 0;
                break;

            case QualityManager.Level.Med:
                for (int i = 0; i < disableWhenLow.Length; i++)
                {
                    if (disableWhenLow[i])
                    {
                        disableWhenLow[i].SetActive(true);
                    }
                }

                for (int i = 0; i < disableWhenMed.Length; i++)
                {
                    if (disableWhenMed[i])
                    {
                        disableWhenMed[i].SetActive(false);
                    }
                }

                SetDynamicFog(false);
                SetFarPlane(120);
                SetPostprocess(false);
                QualitySettings.pixelLightCount = 0;
                break;
            case QualityManager.Level.High:

                for (int i = 0; i < disableWhenLow.Length; i++)
                {
                    if (disableWhenLow[i])
                    {
                        disableWhenLow[i].SetActive(true);
                    }
                }

                for (int i = 0; i < disableWhenMed.Length; i++)
                {
                    if (disableWhenMed[i])
                    {
                        disableWhenMed[i].SetActive(true);
                    }
                }

                // High turns on Unity's built-in fog while dynamic fog and post-processing stay
                // off, and it allows one pixel light.
                SetFarPlane(150);
                RenderSettings.fog = true;
                SetDynamicFog(false);
                // These two lines use postprocess directly, with no null check, so the High level
                // needs a PostProcessingBehaviour on the camera.
                postprocess.profile.bloom.enabled = false;
                postprocess.profile.colorGrading.enabled = false;
                SetPostprocess(false);
                QualitySettings.pixelLightCount = 1;
                break;
        }
    }

    private void ChangeShaders(int type)
    {
        for (int i = 0; i < roadsMaterials.Length; i++)
        {
        }
    }

    private void SetDynamicFog(bool enabled)
    {
        if (fog != null)
        {
            fog.enabled = enabled;
        }
    }

    private void SetFarPlane(float value)
    {
        if (gameCamera != null)
        {
            gameCamera.farClipPlane = value;
        }
    }

    private void SetPostprocess(bool enabled)
    {
        if (postprocess != null)
        {
            postprocess.enabled = enabled;
        }
    }
}
