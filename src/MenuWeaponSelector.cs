/*
 * Shows the menu character holding the weapon in DWEquipmentManager.firstWeaponSlot. Start hides
 * every model, and after 0.1 seconds LateWeaponUpdate shows the current weapon and sets started.
 * From then on, Update hides the old model and shows the new one whenever the slot changes.
 * SetWeaponModel passes the weapon to the Animator as an integer, activates the matching model and
 * applies its skin.
 */
using UnityEngine;
using System.Collections;

public class MenuWeaponSelector : MonoBehaviour
{
    public GameObject[] weaponModels;
    public Texture[] weaponSkins;
    Animator bruceAnimator;
    const string MENU_WEAPON = "MenuWeapon";

    GameObject activeModel;
    int menuWeaponHash;
    bool started;
    WeaponType currentPrimary = WeaponType.None;
    void Update()
    {
        // activeModel stays null until LateWeaponUpdate runs, so Update must not act before then.
        if (!started) return;

        if (currentPrimary != DWEquipmentManager.firstWeaponSlot)
        {
            // The old model is hidden before currentPrimary changes, because SetWeaponModel
            // overwrites activeModel.
            activeModel.SetActive(false);
            currentPrimary = DWEquipmentManager.firstWeaponSlot;
            SetWeaponModel(currentPrimary);
        }
    }
    // Use this for initialization
    void Start()
    {
        menuWeaponHash = Animator.StringToHash(MENU_WEAPON);
        bruceAnimator = GetComponent<Animator>();

        foreach (GameObject weapon in weaponModels)
        {
            if (weapon.activeInHierarchy)
                weapon.gameObject.SetActive(false);
        }
        StartCoroutine(LateWeaponUpdate());
    }

    IEnumerator LateWeaponUpdate()
    {
        // Gives DWEquipmentManager a short delay before its slot is read.
        yield return new WaitForSeconds(0.1f);
        currentPrimary = DWEquipmentManager.firstWeaponSlot;
        SetWeaponModel(currentPrimary);
        started = true;
    }
    public void SetWeaponModel(WeaponType wType)
    {
        bool noWeaponPrim = false;
        // The Animator gets the same integer that indexes weaponModels and weaponSkins, so all
        // three must agree on each weapon's number.
        bruceAnimator.SetInteger(menuWeaponHash, (int)wType);
        // The weapon type's integer value indexes the models too, as it does the skins below.
        activeModel = weaponModels[(int)wType];
        activeModel.SetActive(true);
        if (!noWeaponPrim)
        {
            // Reading .material gives this renderer its own material instance, so the skin change
            // affects only this model.
            activeModel.GetComponent<Renderer>().material.mainTexture = weaponSkins[(int)wType];
        }else{
            Renderer[] childRenderers = weaponModels[3].GetComponentsInChildren<Renderer>();
            foreach (Renderer childRenderer in childRenderers)
            {
                if (childRenderer.transform.parent == weaponModels[3].transform)
                {
                    childRenderer.material.mainTexture = weaponSkins[(int)wType];
                }
            }
        }
    }

}
