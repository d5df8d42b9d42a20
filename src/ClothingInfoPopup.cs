/*
 * Hides this popup whenever the left mouse button is released or hardware back is pressed, and
 * listens for back only while enabled.
 */
using UnityEngine;

public class ClothingInfoPopup : MonoBehaviour, IHardwareBackable
{
	public void OnEnable()
    {
        HardwareBackHandler.Register(this);
    }

    public void OnDisable()
    {
        HardwareBackHandler.Deregister(this);
    }

    public void HardwareBackAction()
    {
        Close();
    }

    void Close()
    {
        gameObject.SetActive(false);
    }
	
	void Update () {
		if (Input.GetMouseButtonUp(0)) 
        {
            Close();
        }	
	}
}
