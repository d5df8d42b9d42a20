/*
 * Keys for localized text, grouped into blocks of one hundred by initial letter, each block opened
 * by an underscore marker that pins its first number. Keys after a marker count up by one, so _A =
 * 100 makes AgainText 101 and AutobuyOff 104.
 */
using UnityEngine;

public enum LocalizedString
{
	/// <summary>
	/// OK, Yes and No take zero to two, ahead of every lettered block.
	/// </summary>
	OK, Yes, No,

	_A = 100,
	AgainText,
	AutoBuyAmmoSettingsHeader,
	AutobuyOn,
	AutobuyOff,

	_B = 200,
	BruceNameText,
	BackButtonText,
	BuyText,
	BailoutPromptTitle,
	BailoutSpecialOffer,
	BailoutSpecialOfferSubtitle,

	_C = 300,
	ClipSizeMultiplierInfo,
	CoinsMultiplierInfo,
	ClaimAwardText,
	ChargeText,
	ContinueText,
	CoinsText,
	ChestsCollectedText,

	_D = 400,
	DailyWatchVideoText,
	DailyFacebookConnectText,
	DailyFacebookLikeText,
	DailyGplusLikeText,
	DailyFacebookInviteText,
	DailyRewards,

	/// <summary>
	/// Distance is pinned to 411, which leaves a gap after DailyRewards at 406.
	/// </summary>
	Distance = 411,

	_E = 500,
	EquipmentButtonText,
	EqChangeButtonText,
	EqWeaponHeader,
	Eq2ndWeaponHeader,
	EqAmmoHeader,
	EqSupportHeader,
	Eq2ndSupportHeader,
	EqDailyUnlockText,
	EquipText,
	ExpMultiplierInfo,
	EnergyReloadTimeMultiplierInfo,
	EnergyPopupTitle,
	EnergyPopupSubtitle,
	EnergyPopupInfoBuy,
	EnergyPopupWatchVideoText,
	EnergyPopupFullChargeText,

	_F = 600,
	FreeGoldButtonText,
	FinishNow,
	FireRateMultiplierInfo,
	FinishText,

	_G = 700,
	GoodJobText,
	GameOver,

	/// <summary>
	/// Markers such as _H hold no keys yet and only reserve their hundred.
	/// </summary>
	_H = 800,

	_I = 900,
	InfoText,
	InfiniteAmmoInfo,

	_J = 1000,

	_K = 1100,

	_L = 1200,
	LevelRewards,
	LowAmmoText,
	LoaderTaglineQuote,
	LoaderTaglineAuthor,
	LevelUp,

	_M = 1300,

	_N = 1400,
	NoReloadInfo,
	NoAmmo,

	_O = 1500,
	OnlyText,

	_P = 1600,
	PlayButtonText,
	PowerupChanceMultiplierInfo,
	Pause,
	PointsText,

	_Q = 1700,

	_R = 1800,
	RaterHeader,
	RaterRate,
	RaterNever,
	RaterLater,
	ReloadText,
	ReachSafeZone,
	ReachSafeZonePrevious,
	ReviveCost,
	RemainingTime,
	Restore,

	/// <summary>
	/// Enum values may repeat without any compile error, so a block that grew past ninety-nine keys
	/// would silently share numbers with the next block; this block ends at SkipText, 1923.
	/// </summary>
	_S = 1900,
	ShopButtonText,
	SelectGameModeHeader,
	StoryModeHeader,
	StoryModeSubHeader,
	SurvivalModeHeader,
	SurvialModeSubHeader,
	StoryModeSubHeaderSingleLine,

	SelectStageHeader,
	StagePaneAwardHeader,
	StagePaneAwardsSubHeader,

	SettingsControlsHeader,
	SettingsGraphicsHeader,
	SettingsSFXHeader,
	SettingsMusicHeader,
	SettingsFacebookHeader,

	SpecialOfferTitle,
	SpecialOfferSubtitle,

	StageRewardPopupTitle,
	StageRewardPopupSubtitle,

	SkullsText,
	SurvivalReqLevel,

	SaveHimText,
	SkipText,

	_T = 2000,
	TryItText,
	TotalText,
	TimeOver,

	_U = 2100,
	UpgradeText,
	UpgradeInProgress,
	UnequipButton,
	UnlockWeaponSlot2,
	UnlockSupportSlot2,

	_V = 2200,

	_W = 2300,
	WeaponStatDamageText,
	WeaponStatFirerateText,
	WeaponStatClipSizeText,
	WatchText,

	_X = 2400,

	_Y = 2500,
	YouWon,

	_Z = 2600,
	ZombiesText,

	/// <summary>
	/// Shop tab names form their own block, taking the values 3001 to 3006.
	/// </summary>
	_____ = 3000,
	ShopTabNameWeapons,
	ShopTabNameSupport,
	ShopTabNameAmmo,
	ShopTabNamePowerup,
	ShopTabNameClothing,
	ShopTabNameCoins,

	/// <summary>
	/// Tutorial keys count up from 4001 to tutorial_17_info at 4031, so inserting a key shifts
	/// every later tutorial value.
	/// </summary>
	TUTORIAL_TEXTS = 4000,
	tutorial_0_header_1,
	tutorial_0_header_2,
	tutorial_0_info,

	tutorial_1_header_1,
	tutorial_1_header_2,
	tutorial_1_info,

	tutorial_2_header_1,
	tutorial_2_header_2,
	tutorial_2_info,
	tutorial_2_info_trigger,

	tutorial_3_header_1,
	tutorial_3_header_2,
	tutorial_3_info,

	tutorial_4_header_1,
	tutorial_4_header_2,
	tutorial_4_info,

	tutorial_5_info,
	tutorial_6_info,
	tutorial_7_info,
	tutorial_8_info,
	tutorial_9_info,
	tutorial_10_info,
	tutorial_11_info,
	tutorial_12_info,
	tutorial_13_info,
	tutorial_14_info,
	tutorial_15_info,
	tutorial_16_info,

	tutorial_17_header_1,
	tutorial_17_header_2,
	tutorial_17_info
}
