/*
 * Drives the in-game HUD and the panes around a run, and routes their buttons to the
 * GameController passed to Init. Init must run before most methods, since it sets both the
 * controller and the static instance that ShowRater uses. Pause, resume, retry and back-to-menu
 * call the controller and then swap between the game UI and the pause, game-over and win panes,
 * and the hardware back button reuses these actions. Coin, kill, ammo, clip and time counters are
 * plain text writes, while the spend-money and not-enough-money effects run as restartable
 * coroutines.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using TouchInput;

public class UIControl : MonoBehaviour, IHardwareBackable {
	
	public static UIControl instance;

	private GameController control;

	public TextMesh coinsDisplay;
	public TextMesh zombiesKilledDisplay;

	public GameOverPane gameOverPane, winPane;
	public PausePane pausePane;
	public GameObject gameUI;
	public DWSpecialOfferPopup specialOffer;
	public BailoutPrompt bailoutPrompt;
	
	public GameObject gameUIPauseButton;

	public LevelIndicator levelIndicator;

	public GameObject rater;

	private bool runInProgress;

	public GameObject gate;
	public Transform gateClosedTr, gateOpenTr;

	public GameObject loader;

	public GameObject comboMessage;
	public TextMesh comboMessageLine1;
	public TextMesh comboMessageLine2;

	public TextMesh bullets;
	public GameObject lowAmmoWarning;
	public GameObject noAmmoWarning;

	public GameObject autobuyOn;
	public GameObject autobuyOff;

	public GameObject fireControlsCorner;
	public TextMesh clip;
	public TextMesh time;

	public TextMesh spendMoneyText;
	public Transform spendMoney;
	public AnimationCurve spendMoneyLocalPosX;
	private IEnumerator spendMoneyC;

	public TextMesh goldAmountText;
	private IEnumerator notEnoughMoneyC;

	public void Init(GameController control) {
		this.control = control;
		
		instance = this;
		
		SetCoinCount(0);
		SetZombiesKilledCount(0);
		
		levelIndicator.Init();
		
		TogglePauseButton(false);

		control.StartGame();

		autobuyOn.SetActive(DWSettings.autoBuyAmmo);
		autobuyOff.SetActive(!DWSettings.autoBuyAmmo);
	}

	void Awake() {
		HardwareBackHandler.Register(this);

		UpdateBulletCount(PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, false));
	}

	void OnDestroy() {
		HardwareBackHandler.Deregister(this);
	}

	public void ToggleGameUI(bool enable) {
		gameUI.SetActive(enable);

		Button.Reset();

		if(enable) {
			// The controller is removed and then added again every time the game UI is shown.
			HardwareBackHandler.Deregister(control);
			HardwareBackHandler.Register(control);
		}
	}

	public void ShowBailoutPrompt(int cost, bool timeOver) {
		// In try mode, or when the run ended because time ran out, there is no prompt and the game
		// goes straight to the death sequence.
		if(TryModeInfo.tryModeActive || timeOver) {
			BailoutIgnored();
		}
		else {
			bailoutPrompt.Play(cost);
		}
	}

	/// <summary>
	/// Yields one frame at a time until the offer pane is inactive. If no offer is available and
	/// the pane is already hidden, it ends at once.
	/// </summary>
	public IEnumerator ShowSpecialOffer() {
		if(DWSpecialOfferManager.instance.OfferAvailable()) {
			specialOffer.Show();
		}

		while(specialOffer.gameObject.activeInHierarchy) yield return null;
	}

	public static void ShowRater() {
		instance.rater.SetActive(true);
	}

	public void RunStarted() {
		runInProgress = true;
	}

	public void RunFinished() {
		runInProgress = false;
	}

	public void BailoutAccepted() {
		control.Continue();
	}
	
	public void BailoutIgnored() {
		control.DeathSequence();
	}

	public void ShowGameOverPane(int coins, int specialCoins, int distance, int points, int zombies) {
		if(AudioControl.instance != null) {
			AudioControl.instance.GameOver();
		}

		gameOverPane.Show(coins, specialCoins, distance, points, zombies, false);
		pausePane.Hide();
		
		ToggleGameUI(false);
		
	}

	public void ShowWinPane(int coins, int specialCoins, int distance, int points, int zombies) {
		if(AudioControl.instance != null) {
			AudioControl.instance.Win();
		}

		winPane.Show(coins, specialCoins, distance, points, zombies, true);
		pausePane.Hide();

		ToggleGameUI(false);
	}

	public void HideGameOverPane() {
		gameOverPane.Hide();
	}
	
	public void TogglePauseButton(bool enable) {
	}

	public void SetCoinCount(int coins) {
		coinsDisplay.text = coins.ToString();
	}
	
	public void SetZombiesKilledCount(int zombies) {
		zombiesKilledDisplay.text = zombies.ToString();
	}
	
	public void ExperinceGained() {
		levelIndicator.ExperienceGained();
	}
	
	public void Reset() {
		SetCoinCount(0);
		SetZombiesKilledCount(0);
		
		// The gate is moved to its closed position only when all three references are set.
		if(gate != null && gate.transform != null && gateClosedTr != null)
			gate.transform.localPosition = gateClosedTr.localPosition;
	}
	
	public void PopupCoins(int coins) {
		coinsDisplay.gameObject.SetActive(false);
		this.Reinvoke(ShowCoinDisplays, 1.5f);
	}
	
	private void ShowCoinDisplays() {
		coinsDisplay.gameObject.SetActive(true);
	}

	public void PlayCountdown() {
		if(GameController.instance.survivalMode)
			return;

		if(AudioControl.instance != null) {
			AudioControl.instance.GateOpen();
		}
	}
	
	public void PlayAction() {
		ToggleGameUI(true);
		control.StartGame();
	}
	
	/// <summary>
	/// The run is accounted and finished before energy is checked. Without energy, the run still
	/// ends and the panes stay as they are.
	/// </summary>
	public void RetryAction() {
		control.AccountRunData(false);
		control.FinishRun(false);

		if(DWEnergyManager.TryUseEnergy(1)) {
			RetryAction_WaitAdClose();
		}
	}
	
	private void RetryAction_WaitAdClose() {
		control.RestartGame(true);
		
		gameOverPane.Hide();
		winPane.Hide();
		pausePane.Hide();
		
		ToggleGameUI(true);
	}
	
	public void BackToMainAction() {
		// Captured here because TryModeInfo.Deactivate below clears the try-mode flag.
		var isUnlockingAshleyPack = TryModeInfo.tryModeActive;

		// While the game-over pane is blocking in try mode, this button does nothing.
		if(TryModeInfo.tryModeActive && GameOverPane.isBlocking) return;
		
		control.AccountRunData(false);
		control.FinishRun(false);

		if(TryModeInfo.tryModeActive) {
			TryModeInfo.Deactivate();
		}
		
		QualitySettings.shadowDistance = GameParams.shadowDistanceMenu; // to save some draw calls

		// During the tutorial, the menu controller starts the tutorial and no scene is loaded
		// here.
		if(TutorialManager.currentState == TutorialState.InProgress) {
			DWMenuController.instance.PlayTutorial();
		}
		else if(!DWRaterManager.willRate) {	
			// With no rating pending, an ad is forced and the Menu scene loads in its close
			// callback. The return pane is Shop for try mode, Home for survival and Story
			// otherwise.
			loader.SetActive(true);
			
			if(isUnlockingAshleyPack) {
				AdManager.onAdClose = () => {
					DWMenuController.backFromGameTo = MenuPane.Shop;						
					SceneManager.LoadScene("Menu");
				};
				AdManager.ForceShowAd();
			}
			else if(GameController.instance.survivalMode) {
				AdManager.onAdClose = () => {
					DWMenuController.backFromGameTo = MenuPane.Home;
					SceneManager.LoadScene("Menu");
				};
				AdManager.ForceShowAd();
			}
			else {
				// Story's return pane is set before the ad, while the other two are set inside the
				// callback.
				DWMenuController.backFromGameTo = MenuPane.Story;						
				AdManager.onAdClose = () => {
					SceneManager.LoadScene("Menu");
				};
				AdManager.ForceShowAd();
			}
		}
		else {
			loader.SetActive(true);

			// With a rating pending, the Menu scene loads at once, and here survival is checked
			// before try mode.
			if(GameController.instance.survivalMode) {
				DWMenuController.backFromGameTo = MenuPane.Home;
			} else if(isUnlockingAshleyPack) {
				DWMenuController.backFromGameTo = MenuPane.Shop;						
			}
			else if(!GameController.instance.survivalMode) {
				DWMenuController.backFromGameTo = MenuPane.Story;
			}

			SceneManager.LoadScene("Menu");
		}
	}
	
	public void PauseAction() {
		// Does nothing unless the controller says the game can be paused.
		if (control.CanBePaused()) {
			control.PauseGame();
			
			ToggleGameUI(false);
			
			pausePane.Show(control.GetMultipliedCoinsThisRun(), control.GetMultipliedSpecialCoinsCollected(), control.DistanceTravelled, false);
		}
	}
	
	public void ResumeAction() {
		pausePane.Hide();
		ToggleGameUI(true);

		control.UnpauseGameAfterCountDown();
	}

	public void HardwareBackAction() {
		// During a run, back toggles pause. After a run, back works only while the game-over pane
		// is showing, and it returns to the main menu.
		if(runInProgress) {
			if(pausePane.gameObject.activeSelf) {
				ResumeAction();
			}
			else {
				PauseAction();
			}
		}
		else if(gameOverPane.gameObject.activeSelf) {
			BackToMainAction();
		}
	}

	public void ShowComboMessage(string line1, string line2) {
		comboMessage.SetActive(true);
		comboMessageLine1.text = line1;
		comboMessageLine2.text = line2;
		// An earlier message's pending hide is dropped, so each message shows its full 2 s.
		CancelInvoke("HideComboMessage");
		Invoke("HideComboMessage", 2f);
	}

	public void HideComboMessage() {
		comboMessage.SetActive(false);
	}

	public void UpdateBulletCount(int newCount) {
		// A negative count means unlimited ammo and shows Infinity.
		bullets.text = newCount >= 0 ? newCount.ToString() : "Infinity";

		// The warning shows from 0 up to LOW_AMMO_WARNING_AMOUNT - 1 and hides above that amount
		// or when ammo is unlimited. At exactly that amount it keeps its current state.
		if(!lowAmmoWarning.activeSelf && newCount >= 0 && newCount < DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT) {
			lowAmmoWarning.SetActive(true);
		}
		else if(lowAmmoWarning.activeSelf) {
			if(newCount > DWEquipmentManager.LOW_AMMO_WARNING_AMOUNT || newCount < 0) {
				lowAmmoWarning.SetActive(false);
			}
		}
	}

	public void UpdateClip(int newCount) {
		if(clip) {
			clip.text = newCount >= 0 ? newCount.ToString() : "Infinity";	
		}

		// The out-of-ammo warning follows reserve plus clip: it shows when the sum is exactly 0
		// and hides otherwise.
		if(PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, false) + newCount == 0 && !noAmmoWarning.activeSelf) {
			noAmmoWarning.SetActive(true);
		}
		else if(noAmmoWarning != null && noAmmoWarning.activeSelf && PlayerInfo.GetAmmoAmount(DWEquipmentManager.bulletSlot, false) + newCount != 0) {
			noAmmoWarning.SetActive(false);
		}
	}

	public void UpdateTime(float seconds) {
		// Drops leading zeros but keeps one decimal, so 12.34 shows as 12.3 and 0.04 as 0.0.
		time.text = seconds.ToString("###0.0");
	}


	public void ShowSpendMoney(int amount) {
		// Stopping the previous coroutine keeps only one of them driving spendMoney at a time.
		if(spendMoneyC != null) 
			StopCoroutine(spendMoneyC);
		
		spendMoneyC = ShowSpendMoneyC(amount);
		StartCoroutine(spendMoneyC);
	}
	
	private IEnumerator ShowSpendMoneyC(int amount) {
		// Waits one frame, then moves spendMoney's local x along the curve until the time of its
		// last key. The curve needs at least one key.
		yield return null;

		spendMoneyText.text = amount.ToString();

		var t = 0f;
		var len = spendMoneyLocalPosX.keys[spendMoneyLocalPosX.keys.Length - 1].time;
		var lPos = spendMoney.localPosition;

		t = 0f;
		while(t <= len) {
			lPos.x = spendMoneyLocalPosX.Evaluate(t);
			spendMoney.localPosition = lPos;
			yield return null;
			t += Time.deltaTime;
		}
	}
	
	public void NotEnoughMoneyFlash() {
		if(notEnoughMoneyC != null) 
			StopCoroutine(notEnoughMoneyC);
		
		StartCoroutine( notEnoughMoneyC = NotEnoughMoneyC());
	}
	
	private IEnumerator NotEnoughMoneyC() {
		// Turns the gold text red, blinks its renderer off and on three times in 0.05 s steps (0.3
		// s in all), then sets the text black.
		goldAmountText.color = Color.red;
		var rend = goldAmountText.GetComponent<Renderer>();
		rend.enabled = false;
		yield return new WaitForSeconds(0.05f);
		rend.enabled = true;
		yield return new WaitForSeconds(0.05f);
		rend.enabled = false;
		yield return new WaitForSeconds(0.05f);
		rend.enabled = true;
		yield return new WaitForSeconds(0.05f);
		rend.enabled = false;
		yield return new WaitForSeconds(0.05f);
		rend.enabled = true;
		yield return new WaitForSeconds(0.05f);
		goldAmountText.color = Color.black;
	}
}
