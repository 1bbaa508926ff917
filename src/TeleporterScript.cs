/*
 * When the player comes within 2 units, saves progress to PlayerPrefs and loads destinationLevel.
 * It stores the level name, resets the checkpoint key, stores or clears the spawn position, and
 * stores maxhealth. It also promotes each temporary pickup flag, plushealthA through G, to its
 * permanent key, which PlusHealth checks in its next Start.
 */
using UnityEngine;

public class TeleporterScript : MonoBehaviour {
	
	private GameObject playerObj;
	
	public string destinationLevel = "";
	
	public Vector3 targetPlayerPos = new Vector3(0,0,0);
	
	void Start () {
		playerObj = GameObject.Find("Player");
	}
	
	void FixedUpdate () {
		if(playerObj != null && Vector3.Distance(playerObj.transform.position,transform.position) < 2){
			//save the destination level
			PlayerPrefs.SetString("SavedCheckpoint","none");
			
			PlayerPrefs.SetString("SavedLevel",destinationLevel);
			
			//save the player position for when you respawn
			if(targetPlayerPos.x != 0){
				PlayerPrefs.SetFloat("HorizPos",targetPlayerPos.x);
				PlayerPrefs.SetFloat("VertPos",targetPlayerPos.y);
			}else{
				PlayerPrefs.DeleteKey("HorizPos");
				PlayerPrefs.DeleteKey("VertPos");
			}
			
			//update max health
			PlayerPrefs.SetInt("MaxHealth",playerObj.GetComponent<PlayerControl>().maxhealth);
			
			//update health stash cubes
			if(PlayerPrefs.GetInt("plushealthAtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthA",1);
			}
			if(PlayerPrefs.GetInt("plushealthBtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthB",1);
			}
			if(PlayerPrefs.GetInt("plushealthCtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthC",1);
			}
			if(PlayerPrefs.GetInt("plushealthDtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthD",1);
			}
			if(PlayerPrefs.GetInt("plushealthEtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthE",1);
			}
			if(PlayerPrefs.GetInt("plushealthFtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthF",1);
			}
			if(PlayerPrefs.GetInt("plushealthGtemp",0) == 1){
				PlayerPrefs.SetInt("plushealthG",1);
			}
			
			//send player to that level
			Application.LoadLevel(destinationLevel);
		}
	}
}
