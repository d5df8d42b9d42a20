/*
 * Runs the buy-and-open flow for one treasure chest. Setup resets the popup to its buy state and
 * parks the matching 3D chest, frozen, at a start X. The first OK click spends crystals, rolls and
 * awards a reward and starts a slide. Update then eases the chest to X 0, unfreezes its Animator
 * and schedules the opening effect. After that it fades the rendered chest out and brings back an
 * OK button, whose next click hides all popups. The chests camera is active only while the popup
 * is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPopupChests : GSPopup
{
    /// <summary>
    /// Local X that each chest size starts from; the slide in Update moves the chest from here to
    /// 0.
    /// </summary>
    private static float chestSmallStartX = 1.81f;
    private static float chestMediumStartX = 1.94f;
    private static float chestBigStartX = 2.54f;

    public Text textPackName;
    public Text textPackDescription;

    public GameObject buttonOK;
    public GameObject buttonClose;
    public Text textButtonOK;

    public GameObject objectReward;
    public Image imageRewardIcon;
    public Text textRewardCount;

    public GameObject objectChestsCamera;

    public GameObject objectChestSmall;
    public GameObject objectChestMedium;
    public GameObject objectChestBig;

    public GameObject objectOpeningEffectSmall;
    public GameObject objectOpeningEffectMedium;
    public GameObject objectOpeningEffectBig;

    public GameObject containerChestDescription;
    public GameObject containerChestContent;

    public RawImage imageChestsRenderer;

    public Sprite spriteIconClothing;

    public AudioClip openingClip;
    private AudioSource audioSource;

    GSTreasureChestType chestType;
    bool animate;
    float animTimer;
    float animTime = 2.0f;
    float chestFromX;
    bool fadeOutChest;
    /// <summary>
    /// Drives the rendered image's alpha, clamped to 1 for display. Starting at 5 and falling by 1
    /// per second, it stays opaque for 4 seconds after the slide, brings the buttons back at 1 and
    /// reaches 0 one second later.
    /// </summary>
    float currentChestAlpha = 5.0f;

    int chestPrice;
    /// <summary>
    /// Set once the crystals are spent; from then on OK opens the chest or closes the popup instead
    /// of buying.
    /// </summary>
    bool bought;

    void OnEnable() {
        // Looked up on every enable, so an object tagged GlobalAudioSource with an AudioSource
        // must exist in the scene.
        audioSource = GameObject.FindGameObjectWithTag("GlobalAudioSource").GetComponent<AudioSource>();
        objectChestsCamera.SetActive(true);
    }

    void OnDisable() {
        objectChestsCamera.SetActive(false);
    }

    public void Setup(int chestId) {

        // chestId is cast to GSTreasureChestType here and also used as a raw index into the
        // three-entry names array and the descriptions, so it must be 0, 1 or 2 and have a price
        // entry.
        chestPrice = DWShopInfo.treasureChestPriceCrystals[(GSTreasureChestType)chestId];
        bought = false;
        buttonOK.SetActive(true);
        buttonClose.SetActive(true);
        textButtonOK.text = "BUY";


        animate = false;
        chestType = (GSTreasureChestType)chestId;

        string[] names = { "COMMON", "RARE", "UNIQUE" };
        textPackName.text = names[chestId];

        textPackDescription.text = Lang.instance.chestDescriptions[chestId];

        containerChestDescription.SetActive(true);
        containerChestContent.SetActive(false);

        objectChestSmall.SetActive(false);
        objectChestMedium.SetActive(false);
        objectChestBig.SetActive(false);

        objectOpeningEffectSmall.SetActive(false);
        objectOpeningEffectMedium.SetActive(false);
        objectOpeningEffectBig.SetActive(false);

        GetCurrentChest().SetActive(true);
        // Stopping the Animator and setting its speed to 0 keeps the chest closed until the slide
        // ends.
        GetCurrentChest().GetComponent<Animator>().StopPlayback();
        GetCurrentChest().GetComponent<Animator>().speed = 0;

        currentChestAlpha = 5.0f;
        fadeOutChest = false;

        switch (chestType)
        {
            case GSTreasureChestType.Common:
                chestFromX = chestSmallStartX;
                break;

            case GSTreasureChestType.Rare:
                chestFromX = chestMediumStartX;
                break;

            case GSTreasureChestType.Unique:
                chestFromX = chestBigStartX;
                break;
        }

        GetCurrentChest().transform.SetLocalPositionX(chestFromX);
    }

    void Update() {
        // Runs every frame, not only while fading, so any alpha above 1 shows the image fully
        // opaque.
        imageChestsRenderer.color = new Color(1, 1, 1, currentChestAlpha > 1.0f ? 1.0f : currentChestAlpha );

        if (animate) {
            animTimer += Time.deltaTime;
            // Smoothstep easing: at 1 s of 2 s, t is 0.5 and stays 0.5, so a Common chest sits at
            // 1.81 × 0.5 = 0.905; at 0.5 s, t is 0.25 and eases to 0.156.
            float interpolator = animTimer / animTime;
            interpolator = interpolator * interpolator * (3 - 2 * interpolator);
            float curX = chestFromX * (1 - interpolator);

            GetCurrentChest().transform.SetLocalPositionX(curX);

            buttonOK.SetActive(false);
            if (animTimer >= animTime) {
                // Unfreezes the Animator, schedules the effect and reward for 1.3 s later and
                // starts the fade.
                GetCurrentChest().GetComponent<Animator>().StartPlayback();
                GetCurrentChest().GetComponent<Animator>().speed = 1;

                Invoke("PlayOpeningEffectAndShowReward", 1.3f);

                animate = false;
                fadeOutChest = true;
            }
        } else {
            if (fadeOutChest && currentChestAlpha > 0.0f) {
                currentChestAlpha -= Time.deltaTime;
                // At alpha 1 the image begins to fade and the buttons return, relabelled OK so the
                // next click closes the popup.
                if (currentChestAlpha <= 1.0f) {
                    buttonOK.SetActive(true);
                    buttonClose.SetActive(true);
                    textButtonOK.text = "OK";
                }
                if (currentChestAlpha <= 0.0f) {
                    currentChestAlpha = 0.0f;
                    fadeOutChest = false;

                }
            }


        }
    }


    /// <summary>
    /// Invoked 6 seconds after opening starts, moving the tutorial to its confirm step.
    /// </summary>
    void TutorialChestOpened() {
        GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickConfirmChestPurchase);
    }


    /// <summary>
    /// Two-phase handler: while not bought it tries to buy, and once bought the first click opens
    /// the chest and any later click hides all popups. A failed crystal spend changes nothing and
    /// leaves the popup in its buy state.
    /// </summary>
    public void OnClickOK() {
        if (!bought) {
            if (PlayerInfo.TryToSpendSkulls(chestPrice)) {
                bought = true;

                AnalyticsManager.LogAnalyticsActionBuy(AnalyticsCategory.BuyChestCrystals, chestType.ToString());
            }
        }

        if (bought) {
            // The description container is hidden when the chest opens, so its being active marks
            // the click that opens the chest.
            if (containerChestDescription.activeInHierarchy) {

                // Weapon and clothing rewards use amountOrId as an index into their name lists;
                // other rewards show it as a plain number.
                GSReward reward = GSTreasureChestManager.GetRandomReward(chestType);
                if (reward.rewardType == GSRewardType.Weapon) {
                    imageRewardIcon.overrideSprite = DWIconManager.instance.GetRewardGraphic(reward);
                    textRewardCount.text = Lang.instance.weaponNames[reward.amountOrId];
                } else if (reward.rewardType == GSRewardType.Clothing) {
                    imageRewardIcon.overrideSprite = spriteIconClothing;
                    textRewardCount.text = Lang.instance.clothingNames[reward.amountOrId];
                } else {
                    imageRewardIcon.overrideSprite = DWIconManager.instance.GetRewardIcon(reward);
                    textRewardCount.text = string.Empty + reward.amountOrId;
                }

                // Awarded at once, before the animation has revealed anything.
                PlayerInfo.Award(reward);


                objectReward.SetActive(false);
                animate = true;
                animTimer = 0.0f;

                // Timeline from this click, roughly: sound at 1 s, slide ends at 2 s, effect and
                // reward at 3.3 s, buttons and tutorial step at 6 s, image fully faded at 7 s.
                Invoke("PlayOpeningSound", 1.0f);

                containerChestDescription.SetActive(false);
                containerChestContent.SetActive(true);

                buttonOK.SetActive(false);
                buttonClose.SetActive(false);

                Invoke("TutorialChestOpened", 6f);
            } else {
                GSMenuManager.instance.popupsManager.HideAllPopups();
            }
        }
    }

    /// <summary>
    /// Maps the chest kind to its scene object; any other kind gives null.
    /// </summary>
    GameObject GetCurrentChest() {
        switch (chestType) {
            case GSTreasureChestType.Common:
                return objectChestSmall;

            case GSTreasureChestType.Rare:
                return objectChestMedium;

            case GSTreasureChestType.Unique:
                return objectChestBig;
        }

        return null;
    }

    GameObject GetCurrentOpeningEffect() {
        switch (chestType) {
            case GSTreasureChestType.Common:
                return objectOpeningEffectSmall;

            case GSTreasureChestType.Rare:
                return objectOpeningEffectMedium;

            case GSTreasureChestType.Unique:
                return objectOpeningEffectBig;
        }

        return null;
    }

    void PlayOpeningSound() {
        audioSource.PlayOneShot(openingClip);
    }

    void PlayOpeningEffectAndShowReward() {
        GetCurrentOpeningEffect().SetActive(true);
        objectReward.SetActive(true);
    }
}
