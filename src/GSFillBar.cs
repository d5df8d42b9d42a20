/*
 * Sets the fill amounts of two UI images, a main bar and an upgrade bar, for its callers.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSFillBar : MonoBehaviour {

	public Image imageFillBar;
	public Image imageFillBarUpgrade;

	public void SetFill(float value)
	{
		imageFillBar.fillAmount = value;
	}

	public void SetFillUpgrade(float value)
	{
		imageFillBarUpgrade.fillAmount = value;
	}
}
