/*
 * Counts down physics steps and destroys its game object on the 401st, once life drops below zero.
 */
using UnityEngine;

public class PigDeathSoundScript : MonoBehaviour {
	
	private int life = 400;
	
	void FixedUpdate () {
		life--;
		if(life < 0)
			Destroy(gameObject);
	}
}
