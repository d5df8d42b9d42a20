/*
 * Swaps the child renderer's material texture by tier, mapping tiers 0 to 20 linearly onto the
 * texture array.
 */
using UnityEngine;

public class GSTextureChanger : MonoBehaviour {

	public Texture[] textures;
	private Material thisMaterial;

	// Use this for initialization
	void Awake () {
		thisMaterial = GetComponentInChildren<Renderer>().material;
	}
	
	public void SetForTier(int tier) {
		if (tier > 20) {
			tier = 20;
		}
		if (thisMaterial != null) {
			// With 5 textures, tier 10 gives (10/20)*4 = 2 and tier 20 gives 4, the last index.
			int textureIndex = (int) ((tier / 20.0f) * (textures.Length - 1));

			if (textureIndex >= textures.Length) {
				textureIndex = textures.Length-1;
			}

			thisMaterial.mainTexture = textures[textureIndex];
		}
	}
}
