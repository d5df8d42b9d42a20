/*
 * Runs the free-rewards panel: a rewarded video, plus Facebook connect, like and invite, and a
 * Google+ like. Each offer works in two steps. The action button tells FreeItemsManager the player
 * did it, which makes that offer eligible; a claim button, shown while eligible, then claims the
 * reward and swaps the amount label for the claimed text. While enabled the panel listens for the
 * rewarded-video event and reruns UpdateAd every two seconds, and OnDisable undoes both. Facebook
 * login and invite results are polled from nullable status fields on FacebookController and reset
 * to null once read.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GSPanelFreeGold : MonoBehaviour
{
    public Text textWatchVideoPlaceholder;
    public Text textFbConnectPlaceholder;
    public Text textFbLikePlaceholder;
    public Text textGplusLikePlaceholder;
    public Text textFbInvitePlaceholder;

    public Text textWatchVideoReward;
    public Text textFbConnectReward;
    public Text textFbLikeReward;
    public Text textGplusLikeReward;
    public Text textFbInviteReward;

    public GameObject fbConnectCrystal;
    public GameObject fbLikeCrystal;
    public GameObject gpLikeCrystal;
    public GameObject fbInviteCrystal;

    public GameObject buttonClaimWatchVideo;
    public GameObject buttonClaimFbConnect;
    public GameObject buttonClaimFbLike;
    public GameObject buttonClaimGplusLike;
    public GameObject buttonClaimFbInvite;

    public GameObject fbConnectClaimed;
    public GameObject fbLikeClaimed;
    public GameObject gplusLikeClaimed;
    public GameObject fbInviteClaimed;
    public GameObject videoClaimed;

    /// <summary>
    /// Guards against starting a second LateAdUpdate loop; OnDisable clears it together with
    /// StopAllCoroutines.
    /// </summary>
    private bool isUpdating = false;
    private bool isUpdated = false;

    private const string FB_PAGE_URI = "https://www.facebook.com/examplegamesstudio";
    private const string FB_SHARE_URI = "https://www.facebook.com/sharer/sharer.php?u=https://www.facebook.com/examplegamesstudio";
    private const string FB_LIKE_URI = "https://www.facebook.com/examplegamesstudio";
    private const string GPLUS_LIKE_URI = "https://plus.google.com/+ExampleGamesStudio/about";

    /// <summary>
    /// Replaces a reward amount label once that reward has been claimed.
    /// </summary>
    private string textClaimed = "Claimed";

    void Show()
    {
        Setup();
    }

    void Update()
    {
    }

    void OnEnable()
    {
        // Order matters: Setup inside UpdateUI writes the video reward amount into
        // textWatchVideoReward, and UpdateAd then overwrites it with the video status text.
        UpdateUI();
        UpdateAd();
        MoPubManager.onRewardedVideoShownEvent += ReceiveReward;
        if (!isUpdating)
        {
            StartCoroutine(LateAdUpdate());
            isUpdating = true;
        }
        // Hides the claimed badge in case the panel was disabled during ShowClaimedInfo, whose
        // coroutine is stopped before it can hide the badge itself.
        videoClaimed.SetActive(false);
    }

    void UpdateAd()
    {
        // Status precedence: NO CONNECTION first, then TAP HERE when a video is ready and allowed,
        // WAIT when not allowed, and NO VIDEO when allowed but none is ready.
        if (Device.IsConnected())
        {
            if (AdManager.isVideoReady() && AdManager.AllowedToWatchVideo())
                textWatchVideoReward.text = "TAP HERE";
            else if (!AdManager.AllowedToWatchVideo())
                textWatchVideoReward.text = "WAIT";
            else
                textWatchVideoReward.text = "NO VIDEO";
        }
        else textWatchVideoReward.text = "NO CONNECTION";
    }

    IEnumerator LateAdUpdate()
    {
        // Checks every two seconds and ends once the object is inactive in the hierarchy.
        while (this.gameObject.activeInHierarchy)
        {
            yield return new WaitForSeconds(2);
            UpdateAd();
        }
    }

    void OnDisable()
    {
        MoPubManager.onRewardedVideoShownEvent -= ReceiveReward;
        isUpdating = false;
        StopAllCoroutines();
    }

    public void UpdateUI()
    {
        SetActiveButtons();
        Setup();
    }

    /// <summary>
    /// Handles the rewarded-video event: records the watch, refreshes the buttons and switches to
    /// this panel only when a different panel is active.
    /// </summary>
    void ReceiveReward(string status)
    {
        FreeItemsManager.instance.VideoWatch();
        SetActiveButtons();

        if (!GSMenuManager.instance.GetActivePanel().Is(GSMenuManager.MenuPanelType.FreeGold))
            GSMenuManager.instance.ShowPanel(GSMenuManager.MenuPanelType.FreeGold);
    }

    void Setup()
    {
        textWatchVideoReward.text = "" + FreeItemsManager.watchVideoReward.amountOrId;

        // Setup only ever hides the crystal icons; nothing in this class shows them again.
        if (FreeItemsManager.instance.isClaimed_fbConnect)
        {
            textFbConnectReward.text = textClaimed;
            fbConnectCrystal.SetActive(false);
        }
        else
            textFbConnectReward.text = "" + FreeItemsManager.connectToFacebookReward.amountOrId;

        if (FreeItemsManager.instance.isClaimed_fbLike)
        {
            textFbLikeReward.text = textClaimed;
            fbLikeCrystal.SetActive(false);
        }
        else
            textFbLikeReward.text = "" + FreeItemsManager.likeOnFacebookReward.amountOrId;

        if (FreeItemsManager.instance.isClaimed_gplusLike)
        {
            textGplusLikeReward.text = textClaimed;
            gpLikeCrystal.SetActive(false);
        }
        else
            textGplusLikeReward.text = "" + FreeItemsManager.likeGPlusReward.amountOrId;

        if (FreeItemsManager.instance.isClaimed_fbInvite)
        {
            textFbInviteReward.text = textClaimed;
            fbInviteCrystal.SetActive(false);
        }
        else
            textFbInviteReward.text = "" + FreeItemsManager.inviteFriendsReward.amountOrId;

        fbConnectClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbConnect);
        fbLikeClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbLike);
        gplusLikeClaimed.SetActive(FreeItemsManager.instance.isClaimed_gplusLike);
        fbInviteClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbInvite);
    }

    /// <summary>
    /// Claim buttons follow the eligible flags and claimed markers follow the claimed flags, both
    /// read from FreeItemsManager.
    /// </summary>
    void SetActiveButtons()
    {
        buttonClaimWatchVideo.SetActive(FreeItemsManager.instance.isEligable_videoWatched);

        buttonClaimFbConnect.SetActive(FreeItemsManager.instance.isEligable_fbConnected);

        buttonClaimFbLike.SetActive(FreeItemsManager.instance.isEligable_fbLiked);

        buttonClaimGplusLike.SetActive(FreeItemsManager.instance.isEligable_gplusLiked);

        buttonClaimFbInvite.SetActive(FreeItemsManager.instance.isEligable_fbFriendsInvited);

        fbConnectClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbConnect);
        fbLikeClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbLike);
        gplusLikeClaimed.SetActive(FreeItemsManager.instance.isClaimed_gplusLike);
        fbInviteClaimed.SetActive(FreeItemsManager.instance.isClaimed_fbInvite);
    }

    /// <summary>
    /// Each claim handler updates its label directly instead of rerunning Setup, then rereads the
    /// flags so the claim button reflects FreeItemsManager's new state.
    /// </summary>
    public void OnClick_claimFbConnect()
    {
        FreeItemsManager.instance.ClaimFbConnect();
        textFbConnectReward.text = textClaimed;
        fbConnectCrystal.SetActive(false);

        SetActiveButtons();
    }

    public void OnClick_claimFbLike()
    {
        FreeItemsManager.instance.ClaimFbLike();
        textFbLikeReward.text = textClaimed;
        fbLikeCrystal.SetActive(false);

        SetActiveButtons();
    }

    public void OnClick_claimGPlusLike()
    {
        FreeItemsManager.instance.ClaimGPlusLike();
        textGplusLikeReward.text = textClaimed;
        gpLikeCrystal.SetActive(false);

        SetActiveButtons();
    }

    public void OnClick_claimFbInvited()
    {
        FreeItemsManager.instance.ClaimFbInvited();
        textFbInviteReward.text = textClaimed;
        fbInviteCrystal.SetActive(false);

        SetActiveButtons();
    }

    public void OnClick_claimWatchedVideo()
    {
        FreeItemsManager.instance.ClaimVideoWatched();
        SetActiveButtons();
        videoClaimed.SetActive(true);
        StartCoroutine(ShowClaimedInfo());
    }

    /// <summary>
    /// Fades the claimed badge toward alpha 0 over 2 s but hides it at 1.5 s, then resets the
    /// cross-fade and the saved colour so the next showing starts from that colour.
    /// </summary>
    IEnumerator ShowClaimedInfo()
    {
        Color starting = videoClaimed.GetComponent<Image>().color;
        videoClaimed.GetComponent<Image>().CrossFadeColor(new Color(starting.r, starting.g, starting.b, 0), 2, false, true);

        yield return new WaitForSeconds(1.5f);

        videoClaimed.SetActive(false);
        videoClaimed.GetComponent<Image>().CrossFadeColor(Color.white, 0, false, true);
        videoClaimed.GetComponent<Image>().color = starting;
    }

    public void OnClick_watchVideo()
    {
        // Taps are ignored while the claimed badge from a previous claim is still showing.
        if (videoClaimed.activeInHierarchy)
            return;

        if (Device.IsConnected())
        {
            if (AdManager.isVideoReady() && AdManager.AllowedToWatchVideo())
            {
                textWatchVideoReward.text = "TAP HERE";

                // The video only starts when the claim button is hidden, so no new video is played
                // while a watched one still awaits its claim.
                if (!buttonClaimWatchVideo.activeSelf)
                    AdManager.ShowVideo(true);
            }
            else if (!AdManager.AllowedToWatchVideo())
                textWatchVideoReward.text = "WAIT";
            else
                textWatchVideoReward.text = "NO VIDEO";
        }
        else textWatchVideoReward.text = "NO CONNECTION";

        isUpdated = false;
    }

    public void OnClick_fbConnect()
    {
        FacebookController.LogIn();
        StartCoroutine(FBWaitForConnect());
    }

    public void OnClick_fbLike()
    {
        // Unlike connect and invite, a like is recorded straight after the call, with no status to
        // wait on.
        FacebookController.Like(FB_PAGE_URI);
        FreeItemsManager.instance.FbLike();
        SetActiveButtons();
    }

    public void OnClick_gplusLike()
    {
        // The Google+ like only opens the page; eligibility is recorded right away.
        Application.OpenURL(GPLUS_LIKE_URI);
        FreeItemsManager.instance.GPlusLike();
        SetActiveButtons();
    }

    public void OnClick_fbInvite()
    {
        FacebookController.Invite();
        StartCoroutine(FBWaitForInvite());
    }


    IEnumerator FBWaitForConnect()
    {
        // logInStatus is a nullable bool; null means no result yet, so this polls every frame
        // until one arrives.
        while (FacebookController.logInStatus == null)
            yield return null;
        if (FacebookController.logInStatus.Value)
        {
            FreeItemsManager.instance.FbConnect();
            SetActiveButtons();
        }
        // Reset to null after any result, true or false, so the next login attempt waits for a
        // fresh one.
        FacebookController.logInStatus = null;
    }

    IEnumerator FBWaitForInvite()
    {
        while (FacebookController.inviteStatus == null)
            yield return null;
        if (FacebookController.inviteStatus.Value)
        {
            FreeItemsManager.instance.FbInvitedFriends();
            SetActiveButtons();
        }
        // Same reset as for login, so a later invite does not reuse this result.
        FacebookController.inviteStatus = null;
    }
}
