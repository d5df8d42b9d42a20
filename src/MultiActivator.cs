/*
 * Copies its own enabled state onto every listed object, turning them on and off together.
 */
using UnityEngine;

public class MultiActivator : MonoBehaviour {

	public GameObject[] gameObjects;
	private void OnEnable()
	{
		foreach(GameObject g in gameObjects)
		{
			g.SetActive(true);
		}
	}
	private void OnDisable()
	{
		foreach(GameObject g in gameObjects)
		{
			g.SetActive(false);
		}
	}
}
