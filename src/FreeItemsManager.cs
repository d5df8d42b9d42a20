/*
 * Each reward is tracked by two 0/1 PlayerPrefs flags, "freeItems.<name>.eligible" and
 * "freeItems.<name>.claimed". An action method sets eligible unless claimed is set. The claim
 * method pays only when eligible, then clears eligible and writes claimed. For example, FbLike
 * then ClaimFbLike pays 25 crystals and sets claimed, so later FbLike calls do nothing. The video
 * writes claimed as 0, so each watch can be claimed again, but two watches before one claim still
 * pay once.
 */
using UnityEngine;

/// <summary>
/// Free rewards for a watched video and for Facebook and Google+ actions. Doing the action makes
/// its reward eligible and the claim pays it out; the social ones pay once, the video each time.
/// The flags are kept in PlayerPrefs.
/// </summary>
public class FreeItemsManager
{
	public static readonly GSReward watchVideoReward = new GSReward(GSRewardType.Crystals, 10);
	public static readonly GSReward connectToFacebookReward = new GSReward(GSRewardType.Crystals, 50);
	public static readonly GSReward likeOnFacebookReward = new GSReward(GSRewardType.Crystals, 25);
	public static readonly GSReward likeGPlusReward = new GSReward(GSRewardType.Crystals, 25);
	public static readonly GSReward inviteFriendsReward = new GSReward(GSRewardType.Crystals, 50);

	public static readonly FreeItemsManager instance = new FreeItemsManager();

	public bool isClaimed_fbConnect { get { return Get("fbConnect.claimed"); } }
	public bool isClaimed_fbLike { get { return Get("fbLike.claimed"); } }
	public bool isClaimed_gplusLike { get { return Get("gplusLike.claimed"); } }
	public bool isClaimed_fbInvite { get { return Get("fbInvite.claimed"); } }

	public bool isEligable_videoWatched { get { return Get("video.eligible"); } }
	public bool isEligable_fbConnected { get { return Get("fbConnect.eligible"); } }
	public bool isEligable_fbLiked { get { return Get("fbLike.eligible"); } }
	public bool isEligable_gplusLiked { get { return Get("gplusLike.eligible"); } }
	public bool isEligable_fbFriendsInvited { get { return Get("fbInvite.eligible"); } }

	public void VideoWatch() { MakeEligible("video"); }
	public void FbConnect() { MakeEligible("fbConnect"); }
	public void FbLike() { MakeEligible("fbLike"); }
	public void GPlusLike() { MakeEligible("gplusLike"); }
	public void FbInvitedFriends() { MakeEligible("fbInvite"); }

	public void ClaimVideoWatched() { Claim("video", watchVideoReward, false); }
	public void ClaimFbConnect() { Claim("fbConnect", connectToFacebookReward, true); }
	public void ClaimFbLike() { Claim("fbLike", likeOnFacebookReward, true); }
	public void ClaimGPlusLike() { Claim("gplusLike", likeGPlusReward, true); }
	public void ClaimFbInvited() { Claim("fbInvite", inviteFriendsReward, true); }

	void MakeEligible(string name) {
		if (!Get(name + ".claimed")) {
			// Written without PlayerPrefs.Save; it reaches disk on a later save such as the one in
			// Claim.
			Set(name + ".eligible", true);
		}
	}

	void Claim(string name, GSReward reward, bool once) {
		if (!Get(name + ".eligible")) {
			return;
		}
		// Cleared before paying, so a repeated claim returns at the check above.
		Set(name + ".eligible", false);
		Set(name + ".claimed", once);
		PlayerInfo.Award(reward);
		PlayerInfo.Save();
		PlayerPrefs.Save();
	}

	static bool Get(string key) {
		// A missing key reads 0, so nothing starts eligible or claimed.
		return PlayerPrefs.GetInt("freeItems." + key, 0) == 1;
	}

	static void Set(string key, bool value) {
		PlayerPrefs.SetInt("freeItems." + key, value ? 1 : 0);
	}
}
