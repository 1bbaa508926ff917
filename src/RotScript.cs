/*
 * Spins its object by rotVec degrees about x, y and z every physics step.
 */
using UnityEngine;

public class RotScript : MonoBehaviour {
	
	public Vector3 rotVec = new Vector3();
	
	void FixedUpdate () {
		transform.Rotate(rotVec.x,rotVec.y,rotVec.z);
	}
}
