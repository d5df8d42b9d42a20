/*
 * Fills the pause screen with the run's totals, picks which button group to show, and lays out the
 * gathered loot box types in a centered row. Only then does it activate itself.
 */
using System;
using UnityEngine;

public class PausePane : MonoBehaviour
{
    public TextMesh coinsDisplay, specialCoinsDisplay, distanceDisplay;
    public GameObject normalButtons, tryModeButtons;
    public LootBoxDisplay[] lootBoxes;

    const float boxWidth = .125f;

    public void Show(int coins, int specialCoins, int distance, bool doublePoints)
    {
        // The first match wins: try mode, then a tutorial in progress (no buttons), then no
        // energy, then no ammo at all without the coins to buy basic bullets. Only the remaining
        // case shows the usual buttons.
        if(TryModeInfo.tryModeActive) {
            tryModeButtons.SetActive(true);
            normalButtons.SetActive(false);
        } else if(TutorialManager.currentState == TutorialState.InProgress) {
            normalButtons.SetActive(false);
            tryModeButtons.SetActive(false);
        }
        else if(!DWEnergyManager.CanUseEnergy(1)) {
            normalButtons.SetActive(false);
            tryModeButtons.SetActive(true);
        } else if(PlayerInfo.GetAmmoAmount(BulletType.Basic) == 0 &&
                  PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot) == 0 &&
                  GameController.instance.coinsThisRun < DWShopInfo.bulletPriceNormal[BulletType.Basic]) {
            // For example, both ammo counts at 0 with 40 coins this run, against a basic bullet
            // price of 50, lands here.
            normalButtons.SetActive(false);
            tryModeButtons.SetActive(true);
        } else {
            tryModeButtons.SetActive(false);
            normalButtons.SetActive(true);
        }

        // n0 gives grouped digits with no decimal places, using Helper.numberFormatter for the
        // separators.
        coinsDisplay.text = coins.ToString("n0", Helper.numberFormatter);
        specialCoinsDisplay.text = specialCoins.ToString("n0", Helper.numberFormatter);  
        distanceDisplay.text = distance.ToString("n0", Helper.numberFormatter);
        
        LootBoxesDisplay();
        
        GC.Collect();

        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    void LootBoxesDisplay()
    {
        Vector3 pos = Vector3.zero;
        Vector3 deltaMove = new Vector3(boxWidth, 0, 0);
        int boxTypeAmount = 0;
        for(int i = 0, amount; i < lootBoxes.Length; i++) {
            if((amount = DWLoot.GetLootBoxesGathered(lootBoxes[i].reward)) > 0) {
                lootBoxes[i].display.SetActive(true);
                boxTypeAmount++;
                lootBoxes[i].amountParent.SetActive(amount > 1);
                lootBoxes[i].counter.text = amount.ToString();
            } else {
                lootBoxes[i].display.SetActive(false);
            }
        }

        // Centers the row on x = 0. Two shown boxes start at -(1 × 0.125) / 2 = -0.0625 and sit at
        // -0.0625 and 0.0625.
        pos.x -= ((boxTypeAmount - 1) * boxWidth) / 2f;

        for(int i = 0, k = 0; i < lootBoxes.Length; i++) {
            // The flags tested here are the ones the first loop has just set.
            if(!lootBoxes[i].display.activeSelf) {
                continue;
            }

            lootBoxes[i].display.transform.localPosition = pos + (deltaMove * k);
            k++;
        }
    }

    [Serializable]
    public struct LootBoxDisplay
    {
        public GSRewardType reward;
        public GameObject display, amountParent;
        public TextMesh counter;
    }

}
