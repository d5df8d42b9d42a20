/*
 * Shows the crystal price of three treasure chest types, refreshed on Start and on every enable,
 * and opens the chest popup for a chosen pack.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPanelChests : MonoBehaviour
{
    /// <summary>
    /// Needs at least three entries: slot 0 is Unique, 1 is Rare and 2 is Common.
    /// </summary>
    public Text[] textsChestPrices;
    // Use this for initialization
    void Start ()
    {
        Refresh();
    }

    void OnEnable()
    {
        Refresh();
    }

    void Refresh()
    {
        textsChestPrices[0].text = "" + DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Unique];
        textsChestPrices[1].text = "" + DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Rare];
        textsChestPrices[2].text = "" + DWShopInfo.treasureChestPriceCrystals[GSTreasureChestType.Common];
    }

    /// <summary>
    /// packId must be the numeric value of a GSTreasureChestType, because it is cast to that enum
    /// for the price lookup.
    /// </summary>
    public void OnClickBuy(int packId)
    {
        int price = DWShopInfo.treasureChestPriceCrystals[(GSTreasureChestType)packId];

        GameObject popupObject = GSMenuManager.instance.popupsManager.GetPopupByType(GSPopup.Type.Chests);
        GSPopupChests popup = popupObject.GetComponent<GSPopupChests>();
        popup.Setup(packId);
        GSMenuManager.instance.popupsManager.ShowPopup(popup.gameObject);
    }
}
