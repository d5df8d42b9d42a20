/*
 * Shows a blood effect when played and hides it again half a second later.
 */
using UnityEngine;

public class BloodEffect : MonoBehaviour {
	void Start()
	{
		gameObject.SetActive(false);
		transform.localScale = new Vector3(15f,15f,-15f);
	}

	void Update()
	{
	}
	public void Play()
	{
		gameObject.SetActive(true);
		Invoke("Disable",0.5f);
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}
}
