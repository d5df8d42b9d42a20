/*
 * Equipment menu pane that refreshes its item views, buys or grants the second weapon and support
 * slots, and lets the player drag the item row sideways on narrower screens. Setup runs on Show
 * and after each unlock, and the equip popup's Close calls it too.
 */
using UnityEngine;

public sealed class DWEquipmentPane : DWMenuPane
{
	public DWItemView[] equipmentItemViews;
	public Transform itemsTr;
    public float swipeLimit = 0.25f;

    private Vector3 lastFingerPos;

	public override void HardwareBackAction()
	{
		DWMenuController.instance.BackAction(this);
	}

	public override void Show()
	{
		base.Show();
		Setup();
		itemsTr.localPosition = Vector3.zero;
	}

    /// <summary>
    /// Pending upgrades are checked before the views run Init, so Init sees whatever those checks
    /// apply.
    /// </summary>
    public void Setup()
	{
		PlayerInfo.CheckPendingPowerupUpgrades();
		PlayerInfo.CheckPendingWeaponUpgrades();
		
		for(int i = 0; i < equipmentItemViews.Length; i++)
		{
			equipmentItemViews[i].Init();
		}
	}
	
	void PlayClick()
	{
		DWMenuController.instance.Play( this, PlayAction.Default );
	}

	void UnlockSecondWepClick()
	{
		// The slot unlocks only if spending succeeds. EnableSecondWeaponSlot already saves, so
		// this extra Save writes the same record again.
		if(PlayerInfo.TryToSpendSkulls(500))
		{
			DWEquipmentManager.EnableSecondWeaponSlot();
			DWEquipmentManager.Save();		
			Setup();
		}
	}
	
	void UnlockSecondSupportSlot()
	{
		if(PlayerInfo.TryToSpendSkulls(500))
		{
			DWEquipmentManager.EnableSecondSupportSlot();
			DWEquipmentManager.Save();		
			Setup();
		}
	}

	void DailyUnlock2ndWeaponClick()
	{
		AdManager.ShowVideo((result) => 
                        {
		                	if(result)
		                	{
								// 60 * 60 * 24 is 86400 seconds, one day. The grant is skipped
								// when the video result is false, and an open window is not
								// extended.
								DWEquipmentManager.TimedEnableSecondWeaponSlot(60 * 60 * 24);
								Setup();
							}
						});
	}

	void DailyUnlock2ndSupportClick()
	{
		AdManager.ShowVideo((result) =>
                        {
		                	if(result)
		                	{
								DWEquipmentManager.TimedEnableSecondSupportSlot(60 * 60 * 24);
								Setup();
							}
						});
	}

    void Update()
    {
        // Dragging works only at an aspect ratio of 1.49 or below.
        if (Device.ScreenAspectRaw > 1.49)
            return;

        if (Input.GetMouseButtonDown(0))
        {
            lastFingerPos = UICam.Get().ScreenToViewportPoint(Input.mousePosition);
        }
        else if (Input.GetMouseButton(0))
        {
            var input = UICam.Get().ScreenToViewportPoint(Input.mousePosition);

            // The viewport x difference is multiplied by the aspect ratio to get units comparable
            // to the vertical scale.
            var delta = input.x - lastFingerPos.x;
            // At aspect 1.33, a finger move of 0.1 of the viewport width shifts the row by 0.133.
            delta *= Device.ScreenAspectRaw;
            lastFingerPos = input;

            var pos = itemsTr.localPosition;
            pos.x += delta;

            // The row stays within plus or minus swipeLimit, which is 0.25 by default.
            if (pos.x < -swipeLimit)
                pos.x = -swipeLimit;
            else if (pos.x > swipeLimit)
                pos.x = swipeLimit;

            itemsTr.localPosition = pos;
        }
    }
}
