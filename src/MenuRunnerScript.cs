/*
 * Moves a menu runner by runSpeed each fixed step and jumps it 20 units forward once x drops below
 * -10, so it loops.
 */
using UnityEngine;

public class MenuRunnerScript : MonoBehaviour {

	public Vector3 runSpeed = new Vector3(0,0,0);
	
	// Use this for initialization
	void Start () {
		animation["run"].speed = 2;
	}
	
	void FixedUpdate () {
		transform.position += runSpeed;

		if(transform.position.x < -10){
			transform.position += new Vector3(20f,0,0);	
		}
	}
}
