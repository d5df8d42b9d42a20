/*
 * Rating dialog whose buttons pass the choice to DWRaterManager and then hide it.
 */
using UnityEngine;

public class DWRaterView : MonoBehaviour, IHardwareBackable
{
    /// <summary>
    /// Back counts as Later, so the prompt can come back in a later session.
    /// </summary>
    public void HardwareBackAction()
    {
        LaterClick();
    }

    void OnEnable()
    {
        HardwareBackHandler.Register(this);
    }

    void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void RateClick()
    {
        DWRaterManager.OnRated();
        Close();
    }

    private void LaterClick()
    {
        DWRaterManager.OnLater();
        Close();
    }

    private void NeverClick()
    {
        DWRaterManager.OnNever();
        Close();
    }

}
