/*
 * Sets a material's alpha, or sets its red, green and blue to one gray level, keeping the other
 * channels; any exception is swallowed and leaves the material unchanged.
 */
using UnityEngine;

public static class MaterialExtensions
{
	public static void SetAlpha(this Material material, float newAlpha)
	{
		try
		{
			Color color = material.color;
			color.a = newAlpha;
			material.color = color;
		}
		catch
		{
		}
	}

	public static void SetGray(this Material material, float grayScale)
	{
		try
		{
			Color color = material.color;
			color.r = grayScale;
			color.g = grayScale;
			color.b = grayScale;
			material.color = color;
		}
		catch
		{
		}
	}
}
