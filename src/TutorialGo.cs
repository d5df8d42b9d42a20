/*
 * Spawn loads the TutorialGO prefab under the UI camera at local (0, 0.3, 2). The instance fades
 * and scales in, starts fading out after 0.3 s, and destroys itself at 0.7 s.
 */
using System;
using UnityEngine;

public class TutorialGo : MonoBehaviour {
	
	public static void Spawn() {
		CreationHelper.SpawnLocal(Resources.Load("Prefabs/Other/TutorialGO") as GameObject, UICam.Get().transform, new Vector3(0f, 0.3f, 2f));
	}
	
	void Start () {
		iTween.FadeFrom(gameObject, iTween.Hash("amount", 0f, "time", 0.2f));
		iTween.ScaleFrom(gameObject, iTween.Hash("scale", new Vector3(0.5f, 0.5f, 0.5f), "time", 0.6f));
		
		iTween.FadeTo(gameObject, iTween.Hash("amount", 0f, "time", 0.2f, "delay", 0.3f)); 
		
		this.Invoke (Autodestruct, 0.7f); 
	}
	
	private void Autodestruct() {  
		UnityEngine.Object.Destroy(gameObject);
	}
}
