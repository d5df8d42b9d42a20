using UnityEngine;

/// <summary>
/// Shows BuildInfo.version with a "v" prefix in a TextMesh.
/// </summary>
public class VersionDisplay : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Needs a TextMesh on this GameObject, or the next line throws.
		TextMesh thisTextMesh = GetComponent<TextMesh>();
		thisTextMesh.text = "v" + BuildInfo.version;
	}
}
