using UnityEngine;

/// Enumeration controlling the behaviour of a 'CullingGroup' if the camera is not within any of its areas
[System.Serializable]
public enum CullingCameraOption_OutsideAllAreas
{
	/// Show an error message, then hide all groups
	PrintErrorHideAllGroups	= 0x0,

	/// Show an error message, then show all groups
	PrintErrorShowAllGroups	= 0x1,

	/// Hide all groups
	HideAllGroups			= 0x2,

	/// Show all groups
	ShowAllGroups			= 0x3,
}

/// Enumeration controlling the behaviour of a 'CullingGroup' if the camera is not within any of its areas (auto inspector style)
[System.Serializable]
public enum CullingCameraOption_OutsideAllAreas_Auto
{
	/// Show an error message, then hide all groups
	PrintErrorHideAllGroups	= 0x0,

	/// Show an error message, then show all groups
	PrintErrorShowAllGroups	= 0x1,

	/// Hide all groups
	HideAllGroups			= 0x2,

	/// Show all groups
	ShowAllGroups			= 0x3,
}

/// Options controlling whether a 'CullingGroup' gets displayed or not
[System.Serializable]
public enum CullingOptions
{
	/// Hide when cameras are out of culling range
	_						= 0x0,

	/// Show regardless of camera range
	Show					= 0x1,

	/// Always hide regardless of camera range
	AlwaysHide				= 0x2,
}

/// Options controlling whether a 'CullingGroup' gets displayed or not (auto inspector style)
[System.Serializable]
public enum CullingOptions_Auto
{
	/// Hide when cameras are out of culling range
	_						= 0x0,

	/// Show regardless of camera range
	Show					= 0x1,

	/// Always hide regardless of camera range
	AlwaysHide				= 0x2,
}
