/*
 * Saves progress while the player is within 2 units: the checkpoint and level names, the player's
 * path position and max health. It also sets every plushealth flag whose temp copy is set, which
 * is how pickups become permanent. It spins every fixed step while it is the saved checkpoint.
 */
using UnityEngine;

public class CheckpointScript : MonoBehaviour {

	public string checkpointID = "checkpoint1";
	public string checkpointLevel = "gameScene01";
	
	GameObject playerObj;
	PathControl pathScript;
	

	// Use this for initialization
	void Start () {
		playerObj = GameObject.Find("Player");
	}
	
	
	void FixedUpdate () {
		if(playerObj != null){
			// This runs on every fixed step the player stays in range, so the save is rewritten
			// each step, not once.
			if(Vector3.Distance(playerObj.transform.position, transform.position) < 2){
				PlayerPrefs.SetString("SavedCheckpoint", checkpointID);
				PlayerPrefs.SetString("SavedLevel", checkpointLevel);
				PlayerPrefs.SetFloat("HorizPos", playerObj.GetComponent<PlayerControl>().horizPos);
				PlayerPrefs.SetFloat("VertPos", playerObj.GetComponent<PlayerControl>().vertPos);
				PlayerPrefs.SetInt("MaxHealth", playerObj.GetComponent<PlayerControl>().maxhealth);
				
				if(PlayerPrefs.GetInt("plushealthAtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthA", 1);
				}
				if(PlayerPrefs.GetInt("plushealthBtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthB", 1);
				}
				if(PlayerPrefs.GetInt("plushealthCtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthC", 1);
				}
				if(PlayerPrefs.GetInt("plushealthDtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthD", 1);
				}
				if(PlayerPrefs.GetInt("plushealthEtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthE", 1);
				}
				if(PlayerPrefs.GetInt("plushealthFtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthF", 1);
				}
				if(PlayerPrefs.GetInt("plushealthGtemp", 0) == 1){
					PlayerPrefs.SetInt("plushealthG", 1);
				}

			}
		}
	
		// Compares against the stored key, so after a reload only the checkpoint with the matching
		// ID keeps rotating.
		if(checkpointID == PlayerPrefs.GetString("SavedCheckpoint")){
			transform.Rotate(0, 0, 5);
		}
	}
}
