using UnityEngine;

/// <summary>
/// Plain data pair of a distance and a transform; holds no behaviour of its own.
/// </summary>
public class MutantColision {
	public float distanse;
	public Transform mutantColision;

	public MutantColision(float distanse,Transform mutantColision){
		this.distanse = distanse;
		this.mutantColision = mutantColision;
	}
}
