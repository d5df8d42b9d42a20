/*
 * Lowers _DissolvePower on the first child renderer's material from 0.65 toward 0 over
 * dissolveTime seconds, except on low graphics quality. ResetAnim puts back the starting value so
 * the object can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GSDeathShaderAnim : MonoBehaviour 
{
	private Material thisMaterial;
	
	public float dissolveTime = 3;
	
	void Awake()
	{
		this.thisMaterial = this.GetComponentInChildren<Renderer>().material;
	}
	
	public void Die()
	{
		if (this.gameObject && this.gameObject.activeInHierarchy && DWSettings.graphics != DWSettings.Quality.Low)
			StartCoroutine(DieC());
	}
	
	IEnumerator DieC()
	{
		if (DWSettings.graphics != DWSettings.Quality.Low)
		{
			float t = 0.65f;
			while(t > 0)
			{
				this.thisMaterial.SetFloat("_DissolvePower", t);
				
				yield return null;
				
				// The step is scaled so the full 0.65 range takes dissolveTime seconds; with 3,
				// the value falls by about 0.217 per second.
				t -= 0.65f * (Time.deltaTime / dissolveTime);
			}
		}
		else
			yield return new WaitForSeconds(dissolveTime);
	}
	
	public void ResetAnim()
	{		
		this.thisMaterial.SetFloat("_DissolvePower", 0.65f);
	}
}
