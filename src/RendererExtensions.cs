using UnityEngine;

public static class RendererExtensions {
	/// <summary>
	/// Accessing renderer.material makes an instance of the material for this renderer.
	/// </summary>
	public static void SetMaterialAlpha(this Renderer renderer, float newAlpha)
	{
		Color color = renderer.material.color;
		color.a = newAlpha;
		renderer.material.color = color;
	}
}
