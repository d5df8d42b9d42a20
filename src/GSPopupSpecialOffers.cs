/*
 * Each enable draws a fresh random offer and fills the icons; buying uses the offer drawn at the
 * last enable.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one of the special offer bundles with its rewards and price, and buys it.
/// </summary>
public class GSPopupSpecialOffers : GSPopup
{
	public GSSpecialOfferRewardIcon[] rewardIcons;
	public Text textPrice;

	DWSpecialOfferParams offer;

	void OnEnable() {
		// The integer Random.Range excludes its upper bound, so with 4 offers the index is 0 to 3.
		offer = DWSpecialOfferManager.instance.GetSpecialOffer(Random.Range(0, DWSpecialOfferManager.offers.Length));
		for (int i = 0; i < rewardIcons.Length; i++) {
			// Icons past the offer's reward count are hidden, and rewards past the icon count are
			// not shown.
			rewardIcons[i].gameObject.SetActive(i < offer.rewards.Length);
			if (i < offer.rewards.Length) {
				GSReward reward = offer.rewards[i];
				rewardIcons[i].imageIcon.overrideSprite = DWIconManager.instance.GetRewardIcon(reward);
				rewardIcons[i].textName.text = Lang.instance.rewardNames[(int)reward.rewardType];
				rewardIcons[i].textId.text = string.Empty + reward.amountOrId;
			}
		}
		textPrice.text = DWPurchaseManager.GetPrice(offer.inAppId);
	}

	public void OnClickBuy() {
		DWPurchaseManager.Buy(offer.inAppId);
	}
}
