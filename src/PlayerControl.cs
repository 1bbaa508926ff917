/*
 * Moves the player along a track given by PathControl, keeping horizPos as a distance along the
 * path and vertPos as a world height. It reads input into xMove and yMove each FixedUpdate and
 * clamps horizPos to the path. It then maps the position back to world space and corrects it with
 * downward, upward and forward raycasts for landing, ceilings and walls. Holding Jump while
 * airborne enters pogo mode, which bounces off floors and off objects with a VitalityScript.
 * Health is shown as two rows of 15 instanced pieces that UpdateHealth refreshes. TakeDamage
 * handles damage, blinking invulnerability and death, while isFrozen (toggled by SignScript) stops
 * all movement.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	
	public AudioClip laserSound;
	public AudioClip pogoSound;
	public AudioClip pogoBubbleSound;
	public AudioClip jumpSound;
	public AudioClip playerHurtSound;
	
	public GameObject deathSoundPrefab;
	
	/// <summary>
	/// World height of the player's feet; horizPos below is the distance along the path, clamped in
	/// FixedUpdate to 0 through totalLength minus 0.1.
	/// </summary>
	public float vertPos;
	public float horizPos = 0.5f;
	
	public GameObject cloudPrefab;
	private PathControl pathScript;
	private bool grounded;
	private float yMove;
	private GameObject skipModel;
	private Vector3 lastPos;
	private float xMove;
	private Quaternion targetRot;
	private Quaternion pogoRot;
	/// <summary>
	/// Makes jumps edge-triggered: it is cleared by a jump or pogo start and set again only once
	/// Jump is released, so holding the button cannot jump again.
	/// </summary>
	private bool allowJump;
	private bool isPogo;
	
	public GameObject bulletThing;
	
	private GameObject GunNozzle;
	private int fireTimer;
	private string aimDir = "HORIZ";
	
	/// <summary>
	/// Last accepted path coordinates, written at the end of each unfrozen step; ceiling and wall
	/// hits restore them to undo the step's movement.
	/// </summary>
	private float oldHorizPos;
	private float oldVertPos;
	
	public int health = 3;
	public int maxhealth = 3;
	
	public bool isFrozen;
	
	private GameObject[] healthBar;
	public GameObject firstHealthThing;
	
	private GameObject[] healthBarB;
	public GameObject firstEmptyHealthThing;
	
	private GameObject playerMesh;
	/// <summary>
	/// Steps of blinking invulnerability left: while it is 0 or more the mesh toggles each step,
	/// and at -1 it is forced visible; TakeDamage sets it to 70.
	/// </summary>
	private int flashing;
	
	/// <summary>
	/// Takes path coordinates, not a world point: x is the distance along the path and y the
	/// height.
	/// </summary>
	public void setPos(Vector3 theNewPos){
		horizPos = theNewPos.x;
		vertPos = theNewPos.y;
		pathScript = GameObject.Find("PathRoot").GetComponent<PathControl>();
		transform.position = pathScript.GetPointFromHoriz(horizPos);
		transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
	}
	
	/// <summary>
	/// Converts a point to path coordinates with GetHorizFromPoint, snaps onto the path and resets
	/// lastPos, so the next step's wall rays measure from here rather than from the old spot.
	/// </summary>
	public void realSetPos(Vector3 worldPos){
		pathScript = GameObject.Find("PathRoot").GetComponent<PathControl>();
		
		Vector3 trackPos = pathScript.GetHorizFromPoint(transform.position);
		
		horizPos = trackPos.x;
		vertPos = trackPos.y;
		
		transform.position = pathScript.GetPointFromHoriz(horizPos);
		transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
		
		lastPos = transform.position;
	}
	
	// Use this for initialization
	void Start () {
		pathScript = GameObject.Find("PathRoot").GetComponent<PathControl>();
		
		vertPos = transform.position.y;
		
		skipModel = GameObject.Find("skip07");
		
		playerMesh = GameObject.Find("Skip");
		
		lastPos = transform.position;
		targetRot = transform.rotation;
		
		GunNozzle = GameObject.Find("GunNozzle");
		
		
		//load the saved values for horiz and vert pos
		horizPos = PlayerPrefs.GetFloat("HorizPos",horizPos);
		vertPos = PlayerPrefs.GetFloat("VertPos",vertPos);
		
		transform.position = pathScript.GetPointFromHoriz(horizPos);
		transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
		
		maxhealth = PlayerPrefs.GetInt("MaxHealth",3);
		health = maxhealth;
		
		//create the health ui bar thingy
		healthBar = new GameObject[15];
		healthBar[0] = firstHealthThing;
		for(int hb = 1; hb < healthBar.Length ; hb++){
			GameObject tempHB = (GameObject)Instantiate(healthBar[0]);
			tempHB.transform.position = healthBar[hb-1].transform.position + Vector3.right * 0.25f + Vector3.forward * 0.5f;
			healthBar[hb] = tempHB;
		}
		for(int corr = 0; corr < healthBar.Length; corr++){
			if(corr < health)
				healthBar[corr].renderer.enabled = true;
			else
				healthBar[corr].renderer.enabled = false;
		}
		
		//create the empty health ui bar thingy
		healthBarB = new GameObject[15];
		healthBarB[0] = firstEmptyHealthThing;
		for(int hb = 1; hb < healthBar.Length ; hb++){
			GameObject tempHB = (GameObject)Instantiate(healthBarB[0]);
			tempHB.transform.position = healthBarB[hb-1].transform.position + Vector3.right * 0.25f + Vector3.forward * 0.5f;
			healthBarB[hb] = tempHB;
		}
		for(int corr = 0; corr < healthBarB.Length; corr++){
			if(corr < maxhealth)
				healthBarB[corr].renderer.enabled = true;
			else
				healthBarB[corr].renderer.enabled = false;
		}
		
		lastPos = transform.position;
	}
	
	/// <summary>
	/// Called by TakeDamage and by the pickup scripts after they change health or maxhealth; values
	/// above 15 simply show all 15 pieces.
	/// </summary>
	public void UpdateHealth(){
		
		for(int corr = 0; corr < healthBar.Length; corr++){
			if(corr < health)
				healthBar[corr].renderer.enabled = true;
			else
				healthBar[corr].renderer.enabled = false;
		}
		
		for(int corr = 0; corr < healthBarB.Length; corr++){
			if(corr < maxhealth)
				healthBarB[corr].renderer.enabled = true;
			else
				healthBarB[corr].renderer.enabled = false;
		}
	}
	
	void FixedUpdate () {
		
		if(isFrozen == false){
			
			print(horizPos.ToString() + " - " + vertPos.ToString());
			
			if(flashing >= 0){
				flashing--;
				playerMesh.renderer.enabled = !playerMesh.renderer.enabled;
			}else{
				playerMesh.renderer.enabled = true;
			}
			
			//get the players aim dir
			if(Input.GetAxis("Vertical") > 0.1f){
				aimDir = "UP";
			}else if(Input.GetAxis("Vertical") < -0.1f){
				aimDir = "DOWN";
			}else{
				aimDir = "HORIZ";
			}
		
			// Each held step adds 0.02 and then everything is damped by 0.9, so holding a
			// direction settles at xMove = 0.18 per step (x = 0.9x + 0.018).
			if(Input.GetAxis("Horizontal") > 0){
				xMove += 0.02f;
			}
		
			if(Input.GetAxis("Horizontal") < 0){
				xMove -= 0.02f;
			}
			xMove *= 0.9f;
		
			// Airborne gravity is 0.01 per step. A fresh Jump press in the air starts pogo, and
			// releasing Jump ends it.
			if(grounded == false){
				yMove -= 0.01f;
				
				if(Input.GetButton("Jump")){
					if(allowJump == true){
						allowJump = false;
						isPogo = true;
					}
				}else{
					allowJump = true;
					isPogo = false;
				}
				
			}else{
				// A jump sets yMove to 0.2, which then falls by 0.01 per step, so the rise is 0.2
				// + 0.19 + … + 0.01 = 2.1 units over 20 steps.
				yMove = 0;
				if(Input.GetButton("Jump")){
					if(allowJump == true){
						audio.PlayOneShot(jumpSound);
						allowJump = false;
						grounded = false;
						yMove = 0.2f;
					}
				}else{
					allowJump = true;
				}
			}
		
			horizPos += xMove;
			vertPos += yMove;
		
			//limit how far you can move on path
			if(horizPos > pathScript.totalLength - 0.1f){
				horizPos = pathScript.totalLength - 0.1f;
			}else if (horizPos < 0){
				horizPos = 0 ;
			}
		
			//shooting controls
			if(isPogo == false){
				if(Input.GetButton("Fire1")){
					if(fireTimer <= 0){
						audio.PlayOneShot(laserSound);
						fireTimer = 4;
						GameObject bullet = (GameObject)Instantiate(bulletThing);
						bullet.transform.position = GunNozzle.transform.position;
						bullet.transform.rotation = GunNozzle.transform.rotation;
					}
					fireTimer -= 1;
				}else{
					fireTimer = 0;
				}
			}
		
			// Stored before moving, so ceiling and wall hits can put the player back.
			lastPos = transform.position;
		
			transform.position = pathScript.GetPointFromHoriz(horizPos);
			transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
		
			// The ray starts 1 unit above the feet and reaches 0.1 below them, on layers 8 and 0,
			// plus 9 and 10 in pogo. Landing happens only while not rising (yMove <= 0).
			Ray feetRay = new Ray(transform.position + Vector3.up, -Vector3.up);
			RaycastHit feetInfo = new RaycastHit();
		
			int collMask = (1<<8)+(1<<0);
		
			if(isPogo == true)
				collMask = (1<<8) + (1<<0) + (1<<9) + (1<<10);
		
			if(Physics.Raycast(feetRay,out feetInfo, 1.1f, collMask)){
				if(yMove <= 0){
					if(isPogo == false){
						vertPos = feetInfo.point.y;
						grounded = true;
						yMove = 0;
					}else{
						// A bounce reverses the fall at 85%, with a minimum of 0.09: falling at
						// -0.3 gives 0.255, and falling at -0.05 gives 0.0425, which is raised to
						// 0.09.
						vertPos = feetInfo.point.y;
						yMove *= -0.85f;
						if(yMove < 0.09f){
							yMove = 0.09f;
						}
						// On a non-zero layer, a VitalityScript's rebound replaces the bounce speed;
						// ground without one keeps the bounce.
						if(feetInfo.collider.gameObject.layer != 0 && feetInfo.collider.gameObject.GetComponent<VitalityScript>() != null){
							yMove = feetInfo.collider.gameObject.GetComponent<VitalityScript>().reboundStrength;
							feetInfo.collider.gameObject.GetComponent<VitalityScript>().TakeHit(5);
						}
						// Layer 10 surfaces get the bubble sound; everything else hit in pogo gets
						// the normal pogo sound.
						if(feetInfo.collider.gameObject.layer == 10)
							audio.PlayOneShot(pogoBubbleSound);
						else
							audio.PlayOneShot(pogoSound);
					}
				}
			}else{
				grounded = false;
			}
		
		
			//front feet
		
			Vector3 moveDir = transform.position - lastPos;
			moveDir.y = 0;
			Vector3 newMoveDir = moveDir;
			newMoveDir.Normalize();
		
		
			// While still airborne, extra feet rays 0.2 ahead and 0.2 behind apply the same
			// landing and bounce rules, so the edge of a ledge can be caught even when the centre
			// ray misses.
			if(grounded == false){
				Ray feetRayF = new Ray((transform.position + Vector3.up) + newMoveDir * 0.2f, -Vector3.up);
				RaycastHit feetInfoF = new RaycastHit();
			
				collMask = (1<<8)+(1<<0);
		
				if(isPogo == true)
					collMask = (1<<8) + (1<<0) + (1<<9) + (1<<10);
				
				if(Physics.Raycast(feetRayF, out feetInfoF, 1.1f,collMask)){
					if(yMove <= 0){
						if(isPogo == false){
							vertPos = feetInfoF.point.y;
							grounded = true;
							yMove = 0;
						}else{
							vertPos = feetInfoF.point.y;
							yMove *= -0.85f;
							if(yMove < 0.09f){
								yMove = 0.09f;
							}
							
							if(feetInfoF.collider.gameObject.layer != 0 && feetInfoF.collider.gameObject.GetComponent<VitalityScript>() != null){
								yMove = feetInfoF.collider.gameObject.GetComponent<VitalityScript>().reboundStrength;
								feetInfoF.collider.gameObject.GetComponent<VitalityScript>().TakeHit(5);
							}
							if(feetInfoF.collider.gameObject.layer == 10)
								audio.PlayOneShot(pogoBubbleSound);
							else
								audio.PlayOneShot(pogoSound);
						}
					}
				}else{
					grounded = false;
				}
			}
		
			if(grounded == false){
				Ray feetRayBack = new Ray((transform.position + Vector3.up) + newMoveDir * -0.2f, -Vector3.up);
				RaycastHit feetInfoBack = new RaycastHit();
			
				collMask = (1<<8)+(1<<0);
		
				if(isPogo == true)
					collMask = (1<<8) +(1<<0) + (1<<9) + (1<<10);
				
				
				if(Physics.Raycast(feetRayBack, out feetInfoBack, 1.1f,collMask)){
					if(yMove <= 0){
						if(isPogo == false){
							vertPos = feetInfoBack.point.y;
							grounded = true;
							yMove = 0;
						}else{
							vertPos = feetInfoBack.point.y;
							yMove *= -0.85f;
							if(yMove < 0.09f){
								yMove = 0.09f;
							}
							
							if(feetInfoBack.collider.gameObject.layer != 0 && feetInfoBack.collider.gameObject.GetComponent<VitalityScript>() != null){
								yMove = feetInfoBack.collider.gameObject.GetComponent<VitalityScript>().reboundStrength;
								feetInfoBack.collider.gameObject.GetComponent<VitalityScript>().TakeHit(5);
							}
							if(feetInfoBack.collider.gameObject.layer == 10)
								audio.PlayOneShot(pogoBubbleSound);
							else
								audio.PlayOneShot(pogoSound);
						}
					}
				}else{
					grounded = false;
				}
			}
		
		
		
		
			// The ray starts 0.5 above the feet with length 1.0, so it covers up to 1.5 above
			// them. A hit while rising restores lastPos and oldVertPos and stops upward speed. In
			// pogo it also checks layer 9, but not layer 10.
			if(grounded == false){
				Ray ceilingRay = new Ray(transform.position + Vector3.up * 0.5f, Vector3.up);
				RaycastHit ceilingInfo = new RaycastHit();
			
				collMask = (1<<8)+(1<<0);
		
				if(isPogo == true)
					collMask = (1<<8) + (1<<0) + (1<<9);
				
				
				if(Physics.Raycast(ceilingRay,out ceilingInfo, 1.0f, collMask)){
					if(yMove >= 0){
						transform.position = lastPos;
						vertPos = oldVertPos;
						transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
						yMove = 0;
					}
				}
			}
		
		
			// Three wall rays at heights 1, 0.5 and 1.5 start 0.2 ahead and reach this step's
			// movement plus 0.1. They always use layers 8 and 0 only, and any hit reverts
			// horizontal movement and zeroes xMove.
			Ray rightRay = new Ray((transform.position + Vector3.up) + newMoveDir * 0.2f , moveDir);
			RaycastHit rightInfo = new RaycastHit();
		
			collMask = (1<<8)+(1<<0);
		
		
			if(Physics.Raycast(rightRay,out rightInfo, moveDir.magnitude + 0.1f, collMask)){
				transform.position = lastPos;
				transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
				horizPos = oldHorizPos;
				xMove = 0;
			}
		
			Ray rightRayB = new Ray((transform.position + Vector3.up * 0.5f) + newMoveDir * 0.2f , moveDir);
			RaycastHit rightInfoB = new RaycastHit();
		
			collMask = (1<<8)+(1<<0);
		
			if(Physics.Raycast(rightRayB,out rightInfoB, moveDir.magnitude + 0.1f, collMask)){
				transform.position = lastPos;
				transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
				horizPos = oldHorizPos;
				xMove = 0;
			}
		
			Ray rightRayC = new Ray((transform.position + Vector3.up * 1.5f) + newMoveDir * 0.2f , moveDir);
			RaycastHit rightInfoC = new RaycastHit();
		
			collMask = (1<<8)+(1<<0);
			
			if(Physics.Raycast(rightRayC,out rightInfoC, moveDir.magnitude + 0.1f, collMask)){
				transform.position = lastPos;
				transform.position = new Vector3(transform.position.x,vertPos,transform.position.z);
				horizPos = oldHorizPos;
				xMove = 0;
			}
		
			// Above 0.01 speed the model faces its motion with yaw only. In pogo it also turns
			// 180° when moving left and pitches by xMove*100 degrees (0.18 gives 18°). The model
			// then slerps 20% per step toward the target rotation.
			Quaternion oldRot = skipModel.transform.rotation;
		
			if(xMove > 0.01f || xMove < -0.01f){
				skipModel.transform.LookAt(skipModel.transform.position + (transform.position - lastPos));
				skipModel.transform.eulerAngles = new Vector3(0,skipModel.transform.eulerAngles.y,0);
				targetRot = skipModel.transform.rotation;
				if(isPogo == true){
					if(xMove < 0)
						skipModel.transform.Rotate(0,180,0);
					skipModel.transform.Rotate(xMove*100,0,0);
					pogoRot = skipModel.transform.rotation;
				}
			}
		
			if(isPogo == false){
				skipModel.transform.rotation = Quaternion.Slerp(oldRot,targetRot,0.2f);
			}else{
				skipModel.transform.rotation = Quaternion.Slerp(oldRot,pogoRot,0.2f);
			}
				
			// The clip name is the state (run, idle, rise or fall) plus the aimDir letter, for
			// example runU or fallD.
			if(isPogo == false){
				if(grounded == true){
					if(xMove > 0.01f || xMove < -0.01f){
						if(aimDir == "HORIZ")
							skipModel.animation.CrossFade("runH",0.1f);
						if(aimDir == "UP")
							skipModel.animation.CrossFade("runU",0.1f);
						if(aimDir == "DOWN")
							skipModel.animation.CrossFade("runD",0.1f);
					}else{
						if(aimDir == "HORIZ")
							skipModel.animation.CrossFade("idleH",0.1f);
						if(aimDir == "UP")
							skipModel.animation.CrossFade("idleU",0.1f);
						if(aimDir == "DOWN")
							skipModel.animation.CrossFade("idleD",0.1f);
					}
				}else{
					if(yMove > 0){
						if(aimDir == "HORIZ")
							skipModel.animation.CrossFade("riseH",0.1f);
						if(aimDir == "UP")
							skipModel.animation.CrossFade("riseU",0.1f);
						if(aimDir == "DOWN")
							skipModel.animation.CrossFade("riseD",0.1f);
					}
					if(yMove < 0){
						if(aimDir == "HORIZ")
							skipModel.animation.CrossFade("fallH",0.1f);
						if(aimDir == "UP")
							skipModel.animation.CrossFade("fallU",0.1f);
						if(aimDir == "DOWN")
							skipModel.animation.CrossFade("fallD",0.1f);
					}
				}
			}else{
				skipModel.animation.CrossFade("pogo",0.3f);
			}
		
			// Saves the position that survived all collision checks, for the next step's reverts.
			oldHorizPos = horizPos;
			oldVertPos = vertPos;
		}else{
			skipModel.animation.CrossFade("idleH",0.1f);
		}
	}
	
	/// <summary>
	/// Layer 11 triggers spike damage. Layer 9 hurts unless the player is in pogo and not rising,
	/// so falling onto it in pogo is harmless. The flashing check stops hits while invulnerable.
	/// </summary>
	void OnTriggerStay(Collider other){
		if(other.gameObject.layer == 11){
			health -= 1000;
			TakeDamage("spikes",1000);
		}
		if(other.gameObject.layer == 9){
			if(isPogo == false || (isPogo && yMove > 0)){
				if(flashing <= 0){
					TakeDamage("enemy",1);
				}
			}
		}
	}
	
	/// <summary>
	/// Damage is skipped while flashing is above 0, except spikes, which always apply. A bolt hit
	/// starts 70 steps of invulnerability; an enemy hit also knocks the player up with yMove 0.2.
	/// At 0 health or below, it spawns 20 clouds 0 to 2 units above, places a death sound object
	/// and destroys the player; otherwise it plays the hurt sound.
	/// </summary>
	public void TakeDamage(string damageType,int damageAmount){
		
		if(flashing <= 0 || damageType == "spikes")
			health -= damageAmount;
		
		if(damageType == "bolt" && flashing <= 0){
			grounded = false;
			flashing = 70;
		}
		
		if(damageType == "enemy"){
			yMove = 0.2f;
			grounded = false;
			flashing = 70;
		}
		
		UpdateHealth();
		if(health <= 0){
			for(int tempbuild = 0; tempbuild < 20;tempbuild++){
				GameObject tempCloud = (GameObject)Instantiate(cloudPrefab);
				tempCloud.transform.position = transform.position + Random.Range(0,2f)*Vector3.up;
			}
			GameObject deathSound = (GameObject)Instantiate(deathSoundPrefab);
			deathSound.transform.position = transform.position;
			Destroy(gameObject);
		}else{
			audio.PlayOneShot(playerHurtSound);
		}
	}
}
