/*
 * Shows the text object for two seconds after each ShowText call; Update counts the timer down,
 * clamps it at zero and hides the text once it gets there.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class GSFadingText : MonoBehaviour
{	
		public Text textObject;
		public float fadeTime;
		private float timer=0;

	
	private void Start ()
	{

	}
	
	private void Update ()
	{
		this.timer -= Time.deltaTime;
		if (this.timer < 0f)
		{
			this.timer = 0f;
		}

		this.textObject.gameObject.SetActive((this.timer > 0f));
	}

	public void ShowText()
	{
		this.timer = 2f;
	}
}
