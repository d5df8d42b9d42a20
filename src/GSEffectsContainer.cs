/*
 * Destroys every child of this object, gathering them into a list first so the destroy calls run
 * outside the transform enumeration.
 */
using System.Collections.Generic;
using UnityEngine;

public class GSEffectsContainer : MonoBehaviour
{
	public void Clear()
	{
		var children = new List<GameObject>();
		foreach (Transform child in transform) 
			children.Add(child.gameObject);
		
		children.ForEach(child => Destroy(child.gameObject));
	}
}
