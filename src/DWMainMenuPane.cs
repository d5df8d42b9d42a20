/*
 * Main menu pane: Show hides the map, sets the background camera, level text and progress bar, and
 * the buttons open the shop or equipment pane or start play.
 */
using UnityEngine;

public sealed class DWMainMenuPane : DWMenuPane
{
	public TextMesh levelText;
	public Transform levelProgress;

	public override void HardwareBackAction()
	{
		// Back quits only when no comic is showing; a missing, inactive or disabled comic counts
		// as absent.
		if(!Comic.instance || !Comic.instance.gameObject.activeInHierarchy || !Comic.instance.enabled)
		{
			DWMenuController.instance.QuitAction();
		}
	}

	public override void Show()
	{
		base.Show();

		DWMenuController.HideMap();
		DWMenuController.instance.SetBGCamera( 0 );
		levelText.text = string.Format(Lang.instance.levelInfoFormatString, PlayerInfo.Level );
		Vector3 scale = levelProgress.localScale;
		// The bar's x scale is set straight from LevelProgress.
		scale.x = PlayerInfo.LevelProgress;
		levelProgress.localScale = scale;
		
		DWMenuController.instance.SetPlayAction(PlayAction.SelectMode);
	}

	void PlayClick()
	{
		DWMenuController.instance.Play( this, PlayAction.Default );
	}

	void ShopClick()
	{
		DWMenuController.instance.SwitchPane( this, DWMenuController.instance.shop );
	}

	void EquipmentClick()
	{
		DWMenuController.instance.SwitchPane( this, DWMenuController.instance.equipment );
	}
}
