/*
 * Shows a chest reward's icon and amount; the amount badge hides itself when not positive.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSChestReward : MonoBehaviour {

	public Image imageIcon;
	public GSAlertCounter amountCounter;

	public GSRewardType reward;
	
	public void Setup(Sprite iconSprite, int amount) {
		imageIcon.overrideSprite = iconSprite;
		amountCounter.SetCount(amount);
	}
}
