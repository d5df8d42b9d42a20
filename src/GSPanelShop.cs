/*
 * Builds the shop's item lists, switches between its sections and flags sections that hold items
 * newly unlocked by the player's level. Start creates one GSShopItem for each weapon, bullet,
 * powerup and support type under its section's content, then schedules the weapon tutorial on the
 * first weapon item. OnEnable opens the section requested through SetLaunchSection, Weapons by
 * default, and refreshes the alerts. The section arrays are indexed by ShopMenuSection values.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPanelShop : MonoBehaviour
{
	public enum ShopMenuSection { Weapons, Customization, Ammo, Powerups, Support, Premium, END };

	public GameObject[] shopSections;
	public GameObject[] shopSectionsContent;
	public Button[] buttonsSections;
	public string[] sectionNames;
	public GameObject[] sectionAlerts;
	public Image imageButtonSectionGlow;
	public Image imageButtonSectionOutline;
	public Text textSectionName;

	public GameObject prefabShopItem;

	/// <summary>
	/// sectionAtLaunch holds a section requested while the panel was inactive; OnEnable applies it
	/// once, then resets it to Weapons.
	/// </summary>
	ShopMenuSection activeSection;
	ShopMenuSection sectionAtLaunch;

	int playerLastLevel_W;
	int playerLastLevel_A;
	int playerLastLevel_P;
	int playerLastLevel_S;

	GSShopItem tutorialWeapon;
	GSShopItem tutorialAmmo;

	void Start ()
	{
		SetupSections();
		// Delayed so that the tutorial targets the upgrade button of the first weapon item created
		// in SetupSections.
		Invoke("TutorialWeapon", 0.1f);
	}

	void OnEnable()
	{
		SetActiveSection(sectionAtLaunch);
		sectionAtLaunch = ShopMenuSection.Weapons;
		RefreshNotifications();
	}

	void Update()
	{
	}

	void TutorialWeapon()
	{
		GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickUpgradeFirstWeapon, tutorialWeapon.buttonUpgradeRegular.gameObject);
	}

	void TutorialAmmo()
	{
		GSTutorialController.instance.PlayTutorial(GSTutorialController.TutorialStep.ClickBuyAmmoCoins, tutorialAmmo.buttonBuyPremium.gameObject);
	}

	/// <summary>
	/// Shows a section's alert when any of its items needs a level above the last level stored for
	/// that section (0 if none is stored) and at or below PlayerInfo.Level. With a stored 3 and a
	/// player level of 5, an item needing level 4 lights the alert, while items needing 3 or 6 do
	/// not. All alerts are cleared first, so stale ones disappear.
	/// </summary>
	void RefreshNotifications()
	{
		playerLastLevel_W = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.W", 0);
		playerLastLevel_A = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.A", 0);
		playerLastLevel_P = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.P", 0);
		playerLastLevel_S = PlayerPrefs.GetInt("2521cf38c591b441163ddb9f180c9f51.S", 0);

		for(int i=0; i<sectionAlerts.Length; i++)
		{
			sectionAlerts[i].SetActive(false);
		}

		//weapons
		foreach(var pair in DWShopInfo.weaponRequiredLevel)
		{
			if(pair.Value > playerLastLevel_W && pair.Value <= PlayerInfo.Level)
			{
				sectionAlerts[(int)ShopMenuSection.Weapons].SetActive(true);
			}
		}

		//bullets
		foreach(var pair in DWShopInfo.bulletRequiredLevel)
		{
			if(pair.Value > playerLastLevel_A && pair.Value <= PlayerInfo.Level)
			{
				sectionAlerts[(int)ShopMenuSection.Ammo].SetActive(true);
			}
		}

		//powerups
		foreach(var pair in DWShopInfo.powerupRequiredLevel)
		{
			if(pair.Value > playerLastLevel_P && pair.Value <= PlayerInfo.Level)
			{
				sectionAlerts[(int)ShopMenuSection.Powerups].SetActive(true);
			}
		}

		//support
		foreach(var pair in DWShopInfo.supportRequiredLevel)
		{
			if(pair.Value > playerLastLevel_S && pair.Value <= PlayerInfo.Level)
			{
				sectionAlerts[(int)ShopMenuSection.Support].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Shows only the chosen section, moves the glow and outline onto its button and sets its name.
	/// Opening Ammo schedules the buy-ammo tutorial on the first bullet item.
	/// </summary>
	public void SetActiveSection(ShopMenuSection section)
	{
		RefreshNotifications();
		for(int i=0; i<(int)ShopMenuSection.END; i++)
		{
			shopSections[i].SetActive(i == (int)section);
		}

		imageButtonSectionGlow.transform.position = buttonsSections[(int)section].transform.position;
		imageButtonSectionOutline.transform.position = buttonsSections[(int)section].transform.position;

		textSectionName.text = sectionNames[(int)section];

		if(section == ShopMenuSection.Ammo)
		{
			Invoke("TutorialAmmo", 0.1f);
		}
	}

	/// <summary>
	/// Finds the section object's index in shopSections; an object that isn't in the array changes
	/// nothing.
	/// </summary>
	public void SetActiveSection(GameObject sectionObject)
	{
		for(int i=0; i<shopSections.Length; i++)
		{
			if(sectionObject == shopSections[i])
			{
				SetActiveSection((ShopMenuSection)i);
				return;
			}
		}
	}

	/// <summary>
	/// If the panel is active, the section switches now, because OnEnable won't run again;
	/// otherwise the request waits in sectionAtLaunch.
	/// </summary>
	public void SetLaunchSection(ShopMenuSection section)
	{
		if(gameObject.activeInHierarchy)
		{
			SetActiveSection(section);
		}
		else
		{
			sectionAtLaunch = section;
		}
	}

	/// <summary>
	/// Customization and Premium get no generated items here. Item 0 of the weapons and of the
	/// bullets is kept as a tutorial target.
	/// </summary>
	void SetupSections()
	{
		//weapons
		for(int i=0; i<(int)WeaponType.END; i++)
		{
			GSShopItem shopItem = Instantiate(prefabShopItem, shopSectionsContent[(int)ShopMenuSection.Weapons].transform, false).GetComponent<GSShopItem>();
			shopItem.SetupWeapon((WeaponType)i);
			shopItem.shopScreenSetup = true;
			if(i == 0)
			{
				tutorialWeapon = shopItem;
			}
		}

		//bullets
		for(int i=0; i<(int)BulletType.END; i++)
		{
			GSShopItem shopItem = Instantiate(prefabShopItem, shopSectionsContent[(int)ShopMenuSection.Ammo].transform, false).GetComponent<GSShopItem>();
			shopItem.SetupAmmo((BulletType)i);
			shopItem.shopScreenSetup = true;
			if(i == 0)
			{
				tutorialAmmo = shopItem;
			}
		}

		//powerups
		for(int i=0; i<(int)PowerupType.END; i++)
		{
			GSShopItem shopItem = Instantiate(prefabShopItem, shopSectionsContent[(int)ShopMenuSection.Powerups].transform, false).GetComponent<GSShopItem>();
			shopItem.SetupPowerup((PowerupType)i);
			shopItem.shopScreenSetup = true;
		}

		//support
		for(int i=0; i<(int)SupportType.END; i++)
		{
			GSShopItem shopItem = Instantiate(prefabShopItem, shopSectionsContent[(int)ShopMenuSection.Support].transform, false).GetComponent<GSShopItem>();
			shopItem.SetupSupport((SupportType)i);
			shopItem.shopScreenSetup = true;
		}
	}
}
