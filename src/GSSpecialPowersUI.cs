/*
 * Each frame copies three special power charge values into radial timer fills. When a fill reaches
 * exactly 1, a per-power flag latches, the ready sound plays once and the button behind the fill
 * flashes for a second. The flag clears when the fill falls below 1, so the next recharge triggers
 * again. The fly control is hidden in the Boss_Prefab scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GSSpecialPowersUI : MonoBehaviour
{
    public GSSpecialPowers specialPowers;
    public Image timerImageFly;
    public Image timerImageFury;
    public Image timerImagePunch;

    public AudioClip powerReadySound;
    private AudioSource audioSource;

    bool flyIsReady;
    bool furyIsReady;
    bool punchIsReady;

    public Color highlightedColor;

    // Use this for initialization
    void Start() {
        if (audioSource == null) {
            audioSource = gameObject.AddComponent<AudioSource>();
        }

        flyIsReady = false;
        furyIsReady = false;
        punchIsReady = false;

        // Volume is scaled once by the effects setting, e.g. the default 1 × 0.5 gives 0.5.
        audioSource.volume *= DWSettings.sfx_volume;
    }

    // Update is called once per frame
    void Update() {
        // Clamp01 turns any charge at or above 1 into exactly 1.0, which the equality checks below
        // rely on.
        timerImageFly.fillAmount = Mathf.Clamp01(specialPowers.flyReady);
        timerImageFury.fillAmount = Mathf.Clamp01(specialPowers.furyReady);
        timerImagePunch.fillAmount = Mathf.Clamp01(specialPowers.punchReady);

        if (!flyIsReady && timerImageFly.fillAmount == 1.0f) {
            flyIsReady = true;
            audioSource.PlayOneShot(powerReadySound);

            StartCoroutine(FlashImage(timerImageFly));
        }
        // Re-arms the sound and flash once the charge drops below full.
        if (flyIsReady && timerImageFly.fillAmount < 1.0f) {
            flyIsReady = false;
        }


        if (!furyIsReady && timerImageFury.fillAmount == 1.0f) {
            furyIsReady = true;
            audioSource.PlayOneShot(powerReadySound);

            StartCoroutine(FlashImage(timerImageFury));
        }
        if (furyIsReady && timerImageFury.fillAmount < 1.0f) {
            furyIsReady = false;
        }

        if(!punchIsReady && timerImagePunch.fillAmount == 1.0f) {
             punchIsReady = true;
            audioSource.PlayOneShot(powerReadySound);

            StartCoroutine(FlashImage(timerImagePunch));
        }
        if(punchIsReady && timerImagePunch.fillAmount < 1.0f) {
           punchIsReady = false;
        }


    }

    void OnEnable() {
        if(SceneManager.GetActiveScene().name == "Boss_Prefab") {
            // Hides the fly timer's parent object.
            timerImageFly.transform.parent.gameObject.SetActive(false);
        }
    }

    IEnumerator FlashImage(Image image) {
        // No flash while a tutorial runs; the sound still plays.
        if (GSTutorialController.instance.IsTutorialInProgress()) {
            yield break;
        }

        Button button = image.transform.GetComponentInParent<Button>();
        // The fill's parent Image is tinted with highlightedColor and restored to its earlier
        // colour after one second of scaled time.
        Image buttonImage = image.transform.parent.GetComponent<Image>();
        Color baseColor = buttonImage.color;

        buttonImage.color = highlightedColor;
        yield return new WaitForSeconds(1.0f);
        buttonImage.color = baseColor;
    }
}
