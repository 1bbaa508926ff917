using UnityEngine;

/// <summary>
/// Within 2 units, shows a prompt; pressing down freezes the player and shows the sign, pressing
/// down again resumes.
/// </summary>
public class SignScript : MonoBehaviour {

	private GameObject playerObj;
	private PlayerControl playerScript;
	
	public GameObject instruction;
	
	public GameObject theDisplayWindow;
	
	private bool allowButton;
	
	// Use this for initialization
	void Start () {
		playerObj = GameObject.Find("Player");
		playerScript = playerObj.GetComponent<PlayerControl>();
	}
	
	void FixedUpdate () {
			// Both hidden every tick, then shown only while the player is in range.
			instruction.renderer.enabled = false;
			
			theDisplayWindow.renderer.enabled = false;
			
			if(playerObj != null && Vector3.Distance(playerObj.transform.position,transform.position) < 2){
				
				//if player not frozen
				if(playerScript.isFrozen == false){
					//show the instruction bubble
					instruction.renderer.enabled = true;
					//if the input comes down in the right direction
					if(Input.GetAxis("Vertical") < 0){
						// Needs a release between presses so one held press doesn't toggle back.
						if(allowButton == true){
							allowButton = false;
							playerScript.isFrozen = true;
						}
					}else{
						allowButton = true;
					}
					
				}else{
					//else player is frozen
					//show the sign
					theDisplayWindow.renderer.enabled = true;
					
					//if the input comes down in the right direction
					if(Input.GetAxis("Vertical") < 0){
						if(allowButton == true){
							allowButton = false;
							playerScript.isFrozen = false;
						}
					}else{
						allowButton = true;
					}
					
				}
				
			}
			
			
	}
}
