/*
 * Holds compile-time platform and version constants, plus a public static version record that any
 * code can reassign.
 */
using UnityEngine;

public class BuildVersion
{
	public int major;
	public int minor;
	public string build;
}

public static class BuildInfo
{
	public const string PlatformCode = "AND";
	public const int VersionCode = 3;
	public static BuildVersion version = new BuildVersion()
		{
			major = 0,
			minor = 0,
			build = "144!!!"
		};
}
