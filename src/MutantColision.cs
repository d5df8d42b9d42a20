/*
 * Pairs a distance with a transform; the constructor stores both values as given.
 */
using UnityEngine;

public class MutantColision {
	public float distance;
	public Transform mutantCollision;

	public MutantColision(float distance,Transform mutantCollision){
		this.distance = distance;
		this.mutantCollision = mutantCollision;
	}
}
