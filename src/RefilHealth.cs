/*
 * A spinning pickup that sets the player's health to maxhealth on every step the player is within
 * 2 units. It stays in the scene, and its sound plays only when health differed from maxhealth.
 */
using UnityEngine;

public class RefilHealth : MonoBehaviour {
	
	private GameObject playerObj;
	public AudioClip theSound;
	
	void Start(){
		playerObj = GameObject.Find("Player");
	}
	
	void FixedUpdate(){
		if(playerObj != null && Vector3.Distance(playerObj.transform.position,transform.position) < 2){
			
			if(playerObj.GetComponent<PlayerControl>().health != playerObj.GetComponent<PlayerControl>().maxhealth){
				
				playerObj.audio.PlayOneShot(theSound);
				
			}
			
			playerObj.GetComponent<PlayerControl>().health = playerObj.GetComponent<PlayerControl>().maxhealth;
			
			print(playerObj.GetComponent<PlayerControl>().health);
			playerObj.GetComponent<PlayerControl>().UpdateHealth();
		}
		
		transform.Rotate(0,0,5);
	}
}
