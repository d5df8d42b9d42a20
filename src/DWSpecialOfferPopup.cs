/*
 * Popup component whose hardware back action and Show are both empty.
 */
using UnityEngine;

public sealed class DWSpecialOfferPopup : MonoBehaviour, IHardwareBackable {
    public void HardwareBackAction() {
    }

    public void Show() {

    }
}
