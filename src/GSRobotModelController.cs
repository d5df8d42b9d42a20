/*
 * Controls which weapon models the robot shows and which skin its body wears. Setup reads the
 * first and second weapon slots and the equipped clothing from DWEquipmentManager. SetWeaponModels
 * then enables exactly the matching left and right model, and SetClothing swaps the body's
 * material for one taken from roboskinMaterials. Both setters are public, so either can be called
 * alone with explicit values. SkinTest is a coroutine that cycles the body through every skin
 * material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GSRobotModelController : MonoBehaviour {

	/// <summary>
	/// Its Renderer is the one whose material SetClothing and SkinTest replace.
	/// </summary>
	public GameObject robotBody;
	/// <summary>
	/// Left models follow the first weapon slot and the right ones, from
	/// rightWeaponModel_RadiatorBlaster on, follow the second. Every field must be assigned, since
	/// SetWeaponModels calls SetActive on each of them.
	/// </summary>
	public GameObject leftWeaponModel_RadiatorBlaster;
	public GameObject leftWeaponModel_Laser;
	public GameObject leftWeaponModel_DualLaser;
	public GameObject leftWeaponModel_MultiRayLaser;
	public GameObject leftWeaponModel_ShieldBlaster;
	public GameObject leftWeaponModel_Blaster;
	public GameObject leftWeaponModel_Mosquito;
	public GameObject leftWeaponModel_Anvil;
	public GameObject leftWeaponModel_Prawn;
	public GameObject leftWeaponModel_BladeRing;
	public GameObject leftWeaponModel_PipeRhino;
	public GameObject leftWeaponModel_TriLaster;
	public GameObject leftWeaponModel_Bull;
	public GameObject leftWeaponModel_HoriPlateGlory;
	public GameObject leftWeaponModel_Root;
	public GameObject leftWeaponModel_ShieldEdge;
	public GameObject leftWeaponModel_PowerEdge;
	public GameObject leftWeaponModel_PipeNet;
	public GameObject leftWeaponModel_HeavySnail;
	public GameObject leftWeaponModel_Hornet;
	public GameObject leftWeaponModel_Bison;
	public GameObject rightWeaponModel_RadiatorBlaster;
	public GameObject rightWeaponModel_Laser;
	public GameObject rightWeaponModel_DualLaser;
	public GameObject rightWeaponModel_MultiRayLaser;
	public GameObject rightWeaponModel_ShieldBlaster;
	public GameObject rightWeaponModel_Blaster;
	public GameObject rightWeaponModel_Mosquito;
	public GameObject rightWeaponModel_Anvil;
	public GameObject rightWeaponModel_Prawn;
	public GameObject rightWeaponModel_BladeRing;
	public GameObject rightWeaponModel_PipeRhino;
	public GameObject rightWeaponModel_TriLaster;
	public GameObject rightWeaponModel_Bull;
	public GameObject rightWeaponModel_HoriPlateGlory;
	public GameObject rightWeaponModel_Root;
	public GameObject rightWeaponModel_ShieldEdge;
	public GameObject rightWeaponModel_PowerEdge;
	public GameObject rightWeaponModel_PipeNet;
	public GameObject rightWeaponModel_HeavySnail;
	public GameObject rightWeaponModel_Hornet;
	public GameObject rightWeaponModel_Bison;
	/// <summary>
	/// SetClothing reads indices 0 through 12 directly, so the array needs at least 13 entries.
	/// </summary>
	public Material[] roboskinMaterials;

	// Use this for initialization
	void Start() {
		
	}
	
	// Update is called once per frame
	void Update() {
		
	}

	/// <summary>
	/// Swaps robotBody's material every 5 seconds in array order, wrapping from the last entry back
	/// to 0. It loops forever, so it runs until stopped or until the object is deactivated. With
	/// robotBody null it yields once and ends.
	/// </summary>
	IEnumerator SkinTest() {
		int counter = 0;
		if(robotBody != null) {
			Renderer renderer = robotBody.GetComponent<Renderer>();

			while(true) {
				renderer.material = roboskinMaterials[counter];
				counter++;
				if(counter >= roboskinMaterials.Length)
					counter = 0;
				yield return new WaitForSeconds(5);	
			}
			
		}
		yield return null;
	}

	/// <summary>
	/// Applies weapons before the skin, so an unknown clothing type throws only after the weapon
	/// models have already been switched.
	/// </summary>
	public void Setup() {
		WeaponType first = DWEquipmentManager.firstWeaponSlot;
		WeaponType second = DWEquipmentManager.secondWeaponSlot;

		SetWeaponModels(first, second);

		//setup robotskin
		ClothingType cloth = DWEquipmentManager.equippedClothing;
		SetClothing(cloth);
	}

	/// <summary>
	/// Each model is active exactly when its type matches its slot, so every call also hides all
	/// other models on that side. The same type in both slots shows its left and right models
	/// together. A type not listed among these 21 leaves that side showing nothing.
	/// </summary>
	public void SetWeaponModels(WeaponType firstWeapon, WeaponType secondWeapon) {
		
		leftWeaponModel_RadiatorBlaster		.SetActive(firstWeapon == WeaponType.RadiatorBlaster);
		leftWeaponModel_Laser				.SetActive(firstWeapon == WeaponType.Laser);
		leftWeaponModel_DualLaser			.SetActive(firstWeapon == WeaponType.DualLaser);
		leftWeaponModel_MultiRayLaser		.SetActive(firstWeapon == WeaponType.MultiRayLaser);
		leftWeaponModel_ShieldBlaster		.SetActive(firstWeapon == WeaponType.ShieldBlaster);
		leftWeaponModel_Blaster				.SetActive(firstWeapon == WeaponType.Blaster);
		leftWeaponModel_Mosquito			.SetActive(firstWeapon == WeaponType.Mosquito);
		leftWeaponModel_Anvil				.SetActive(firstWeapon == WeaponType.Anvil);
		leftWeaponModel_Prawn				.SetActive(firstWeapon == WeaponType.Prawn);
		leftWeaponModel_BladeRing			.SetActive(firstWeapon == WeaponType.BladeRing);
		leftWeaponModel_PipeRhino			.SetActive(firstWeapon == WeaponType.PipeRhino);
		leftWeaponModel_TriLaster			.SetActive(firstWeapon == WeaponType.TriLaser);
		leftWeaponModel_Bull				.SetActive(firstWeapon == WeaponType.Bull);
		leftWeaponModel_HoriPlateGlory		.SetActive(firstWeapon == WeaponType.HoriPlateGlory);
		leftWeaponModel_Root				.SetActive(firstWeapon == WeaponType.Root);
		leftWeaponModel_ShieldEdge			.SetActive(firstWeapon == WeaponType.ShieldEdge);
		leftWeaponModel_PowerEdge			.SetActive(firstWeapon == WeaponType.PowerEdge);
		leftWeaponModel_PipeNet				.SetActive(firstWeapon == WeaponType.PipeNet);
		leftWeaponModel_HeavySnail			.SetActive(firstWeapon == WeaponType.HeavySnail);
		leftWeaponModel_Hornet				.SetActive(firstWeapon == WeaponType.Hornet);
		leftWeaponModel_Bison				.SetActive(firstWeapon == WeaponType.Bison);
		
		rightWeaponModel_RadiatorBlaster	.SetActive(secondWeapon == WeaponType.RadiatorBlaster);
		rightWeaponModel_Laser				.SetActive(secondWeapon == WeaponType.Laser);
		rightWeaponModel_DualLaser			.SetActive(secondWeapon == WeaponType.DualLaser);
		rightWeaponModel_MultiRayLaser		.SetActive(secondWeapon == WeaponType.MultiRayLaser);
		rightWeaponModel_ShieldBlaster		.SetActive(secondWeapon == WeaponType.ShieldBlaster);
		rightWeaponModel_Blaster			.SetActive(secondWeapon == WeaponType.Blaster);
		rightWeaponModel_Mosquito			.SetActive(secondWeapon == WeaponType.Mosquito);
		rightWeaponModel_Anvil				.SetActive(secondWeapon == WeaponType.Anvil);
		rightWeaponModel_Prawn				.SetActive(secondWeapon == WeaponType.Prawn);
		rightWeaponModel_BladeRing			.SetActive(secondWeapon == WeaponType.BladeRing);
		rightWeaponModel_PipeRhino			.SetActive(secondWeapon == WeaponType.PipeRhino);
		rightWeaponModel_TriLaster			.SetActive(secondWeapon == WeaponType.TriLaser);
		rightWeaponModel_Bull				.SetActive(secondWeapon == WeaponType.Bull);
		rightWeaponModel_HoriPlateGlory		.SetActive(secondWeapon == WeaponType.HoriPlateGlory);
		rightWeaponModel_Root				.SetActive(secondWeapon == WeaponType.Root);
		rightWeaponModel_ShieldEdge			.SetActive(secondWeapon == WeaponType.ShieldEdge);
		rightWeaponModel_PowerEdge			.SetActive(secondWeapon == WeaponType.PowerEdge);
		rightWeaponModel_PipeNet			.SetActive(secondWeapon == WeaponType.PipeNet);
		rightWeaponModel_HeavySnail			.SetActive(secondWeapon == WeaponType.HeavySnail);
		rightWeaponModel_Hornet				.SetActive(secondWeapon == WeaponType.Hornet);
		rightWeaponModel_Bison				.SetActive(secondWeapon == WeaponType.Bison);
	}

	/// <summary>
	/// Maps each clothing type to a fixed index in roboskinMaterials; the case order does not
	/// follow array order, e.g. EonSuperior takes 0 and PrimeSoldier takes 12.
	/// </summary>
	public void SetClothing(ClothingType clothingType) {
		Material newMaterial;
		switch(clothingType) {
			case ClothingType.PrimeSoldier: newMaterial = roboskinMaterials[12]; break;
			case ClothingType.SavageScouter: newMaterial = roboskinMaterials[10]; break;
			case ClothingType.StormCommander: newMaterial = roboskinMaterials[1]; break;
			case ClothingType.EternalExplorer: newMaterial = roboskinMaterials[2]; break;
			case ClothingType.MyriadFighter: newMaterial = roboskinMaterials[11]; break;
			case ClothingType.SphericBuster: newMaterial = roboskinMaterials[5]; break;
			case ClothingType.ElysiumGuardian: newMaterial = roboskinMaterials[8]; break;
			case ClothingType.EonSuperior: newMaterial = roboskinMaterials[0]; break;
			case ClothingType.LeviathanSergeant: newMaterial = roboskinMaterials[4]; break;
			case ClothingType.AuroraCaptain: newMaterial = roboskinMaterials[9]; break;
			case ClothingType.MaelstromMajor: newMaterial = roboskinMaterials[3]; break;
			case ClothingType.CytherianHunter: newMaterial = roboskinMaterials[7]; break;
			case ClothingType.SampoGeneral: newMaterial = roboskinMaterials[6]; break;
			// Throws before the renderer is touched, so the current skin stays in place.
			default: throw new System.ArgumentException("Unrecognized Clothing Type:\t" + clothingType);
		}

		// Only the body's Renderer changes; weapon models keep their own materials.
		robotBody.GetComponent<Renderer>().material = newMaterial;

	}
}
