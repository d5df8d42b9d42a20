/*
 * Shows a number badge and its linked objects only when the count is positive; zero or negative
 * hides them all, though the text is still updated.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSAlertCounter : MonoBehaviour {

	public Text textCounter;
	public GameObject[] additionalObjects;
	
	public void SetCount(int count) {

		bool state = (count > 0);

		gameObject.SetActive(state);

		for(int n = 0; n < additionalObjects.Length; n++) {
			additionalObjects[n].SetActive(state);
		}

		textCounter.text = "" + count;
	}
}
