using UnityEngine;
using MIVEFEN.F260.i18n;

/// <summary>
/// Shows the locale entry named after text in this object's TextMesh, again whenever text changes.
/// </summary>
public class GetLocalizedString : MonoBehaviour {
	public LocalizedString text;
	private LocalizedString shown = (LocalizedString)(-1);

	void Update() {
		if (text == shown) return;
		shown = text;
		GetComponent<TextMesh>().text = LocalizedText.GetKey(text.ToString());
	}
}
