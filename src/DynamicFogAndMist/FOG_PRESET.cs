/*
 * Names fog presets from Clear through HeavyFog and SandStorm, with Custom last.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace DynamicFogAndMist
{
	public enum FOG_PRESET
	{
		Clear,
		Mist,
		WindyMist,
		GroundFog,
		Fog,
		HeavyFog,
		SandStorm,
		Custom
	}
}
