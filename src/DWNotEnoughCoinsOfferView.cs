/*
 * Gives the special-offer path a Show target and the back handler an action; neither method
 * changes any state.
 */
using UnityEngine;

public sealed class DWNotEnoughCoinsOfferView : MonoBehaviour, IHardwareBackable
{
    #region Hardware back

    public void HardwareBackAction()
    {
        //Do nothing
    }

    #endregion

    public void Show()
    {
        //Do nothing
    }
}
