/*
 * Fills one in-app purchase entry from DWPurchaseManager and Lang on Start. When the purchase
 * cannot be made, it hides the buy button and shows a no-connection note.
 */
using UnityEngine.UI;
using UnityEngine;


public class GSInAppItem : MonoBehaviour
{
	public string id;
	public int infoIndex;
	public Text amount;
	public Text price;
	public Text itemName;
	public Text description;
	public Text noConnection;
	public GameObject buttonBuy;
	
	private void Start ()
	{
		// Only the first reward returned for this id is shown, so the list must hold at least one
		// entry.
		var info = DWPurchaseManager.GetReward(this.id)[0];
        this.itemName.text = Lang.instance.inApp_names[this.infoIndex];
        this.description.text = Lang.instance.inApp_descriptions[this.infoIndex];
        this.amount.text = info.amountOrId.ToString();
        this.price.text = DWPurchaseManager.GetPrice(this.id);
		this.amount.gameObject.SetActive(info.rewardType == GSRewardType.Coins || info.rewardType == GSRewardType.Crystals);

		// An empty price, no network or an uninitialised Unibiller each count as unavailable.
		if (string.IsNullOrEmpty(this.price.text) || !Device.IsConnected() || !Unibiller.Initialised)
		{
			this.noConnection.text = Lang.instance.noConnection;
			this.buttonBuy.SetActive(false);
		}
		else
		{
			this.buttonBuy.SetActive(true);
			this.noConnection.text = string.Empty;
		}
	}
    
    public void OnClickBuy()
	{
        DWPurchaseManager.Buy (this.id);
	}
}
