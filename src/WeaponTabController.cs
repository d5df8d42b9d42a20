/*
 * Places the primary and secondary weapon labels at fixed offsets above the models of the equipped
 * weapons. OnEnable places both labels. TryChange repositions only a slot whose equipped weapon
 * differs from the one last placed, and the secondary label is hidden when that slot is None.
 */
using UnityEngine;

public class WeaponTabController : MonoBehaviour
{
	public TextMesh primaryText;
	public TextMesh secondaryText;
	public GameObject[] weapons;

	private Vector3 weap1Pos;
	private Vector3 weap2Pos;
	
	private WeaponType weap1Current;
	private WeaponType weap2Current;
	
	private Vector3 offsetPrim = new Vector3(  0f, 0.14f, 0f);
	private Vector3 offsetSec =  new Vector3(-0.003f, 0.14f, 0f);
	
	void OnEnable ()
	{
		SetPrimary();
		SetSecondary();
	}
	
	private void SetPrimary()
	{
		weap1Current = DWEquipmentManager.firstWeaponSlot;
		// The weapons array is indexed by WeaponType value, so its order must follow the enum.
		weap1Pos = weapons[(int)weap1Current].transform.position + offsetPrim;
		primaryText.transform.position = weap1Pos;
	}
	
	private void SetSecondary()
	{
		weap2Current = DWEquipmentManager.secondWeaponSlot;
				
		if(weap2Current != WeaponType.None){
			weap2Pos = weapons[(int)weap2Current].transform.position + offsetSec;
			secondaryText.transform.position = weap2Pos;
			secondaryText.gameObject.SetActive(true);
		}else{
			secondaryText.gameObject.SetActive(false);
		}

	}
	
	public void TryChange()
	{
		if(weap1Current != DWEquipmentManager.firstWeaponSlot)
			SetPrimary();
		
		if(weap2Current != DWEquipmentManager.secondWeaponSlot)
			SetSecondary();
	}
}
