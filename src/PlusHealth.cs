/*
 * A spinning pickup that adds one to the player's maxhealth and refills health when the player
 * comes within 2 units. If its storeString key is 1 at start, it destroys itself. Collecting it
 * only sets storeString plus "temp", and TeleporterScript copies that flag to the permanent key
 * when the player leaves through a teleporter.
 */
using UnityEngine;

public class PlusHealth : MonoBehaviour {
	
	private GameObject playerObj;
	public AudioClip theSound;
	
	public string storeString = "plushealthA";
	
	void Start(){
		playerObj = GameObject.Find("Player");
		
		if(PlayerPrefs.GetInt(storeString,0) == 1){
			Destroy(gameObject);
		}else{
			PlayerPrefs.SetInt(storeString + "temp",0);
		}
	}
	
	void FixedUpdate(){
		if(playerObj != null && Vector3.Distance(playerObj.transform.position,transform.position) < 2){
			
			playerObj.GetComponent<PlayerControl>().maxhealth += 1;
			playerObj.GetComponent<PlayerControl>().health = playerObj.GetComponent<PlayerControl>().maxhealth;
			
			
			print(playerObj.GetComponent<PlayerControl>().health);
			playerObj.GetComponent<PlayerControl>().UpdateHealth();
			
			playerObj.audio.PlayOneShot(theSound);
			
			PlayerPrefs.SetInt(storeString + "temp",1);
			
			Destroy(gameObject);
		}
		
		transform.Rotate(0,0,5);
	}
}
