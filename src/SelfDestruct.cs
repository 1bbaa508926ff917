/*
 * Destroys its game object on the 150th physics step, when lifeTime drops below one.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {
	
	private int lifeTime = 150;
	
	void FixedUpdate () {
		lifeTime -= 1;
		if(lifeTime < 1)
			Destroy(gameObject);
	}
}
