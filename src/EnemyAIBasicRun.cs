/*
 * Patrols an enemy back and forth along the level path between startPos - leftDistance and
 * startPos + rightDistance. It waits startDelay steps before the first move and pauses leftWait or
 * rightWait fixed steps at each end. With chargePlayer set, it runs at double speed toward a
 * player who is ahead of it within the patrol range. Its height follows the ground under it, and
 * the child model turns to face its horizontal movement.
 */
using UnityEngine;

public class EnemyAIBasicRun : MonoBehaviour {

	public bool chargePlayer = false;
	public float leftDistance = 1f;
	public float rightDistance = 1f;
	public bool goLeft = false;
	public int leftWait = 80;
	public int rightWait = 80;
	public int startDelay = 0;
	public float walkSpeed = 0.02f;
	public float dashSpeed = 0.04f;
	
	bool waiting = false;
	float horizPos;
	float vertPos;
	float startPos;
	GameObject pigA;

	PathControl pathScript;
	Vector3 lastPos;

	PlayerControl playerScript;

	// Use this for initialization
	void Start () {
		pathScript = GameObject.Find ("PathRoot").GetComponent<PathControl>();
		
		Vector3 p = pathScript.GetHorizFromPoint (transform.position);
		startPos = p.x;
		horizPos = startPos;
		// startDelay is also the countdown for every later pause at the ends.
		waiting = startDelay > 0;
		vertPos = transform.position.y;
		
		transform.position = pathScript.GetPointFromHoriz (horizPos);
		transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
		
		pigA = transform.Find ("pigA").gameObject;
		
		playerScript = GameObject.Find ("Player").GetComponent<PlayerControl>();
		
	}
	
	void FixedUpdate () {
		if(!waiting){
			if(goLeft){
				if(chargePlayer && playerScript.horizPos > startPos - leftDistance &&
				 playerScript.horizPos < horizPos){
					// This step is added on top of the normal step below, so a charge moves twice
					// walkSpeed: 0.02 becomes 0.04 per step.
					horizPos -= walkSpeed;
					pigA.animation["run"].speed = 2;
				}else{
					pigA.animation["run"].speed = 1;
				}
				horizPos -= walkSpeed;
				pigA.animation.CrossFade("run");
				if(horizPos < startPos - leftDistance){
					waiting = true;
					startDelay = leftWait;
					goLeft = false;
				}
			}else{
				if(chargePlayer && playerScript.horizPos < startPos + rightDistance &&
				 playerScript.horizPos > horizPos){
					horizPos += walkSpeed;
					pigA.animation["run"].speed = 2;
				}else{
					pigA.animation["run"].speed = 1;
				}
				horizPos += walkSpeed;
				pigA.animation.CrossFade("run");
				if(horizPos > startPos + rightDistance){
					waiting = true;
					startDelay = rightWait;
					goLeft = true;
				}
			}
		}else{
			startDelay -= 1;
			pigA.animation.CrossFade ("idle");
			if(startDelay <= 0){
				waiting = false;
			}
		}
		
		// Casts down 2 units from one unit above, on layers 8 and 0. With no hit, the height stays
		// as it was.
		Ray groundRay=new Ray(transform.position + Vector3.up, -Vector3.up);
		RaycastHit groundInfo=new RaycastHit();
		int layerGround = (1 << 8) | (1 << 0);
		if(Physics.Raycast(groundRay,out groundInfo,2,layerGround)){
			vertPos = groundInfo.point.y;
		}
		
		transform.position = pathScript.GetPointFromHoriz (horizPos);
		transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
		
		if(!waiting){
			// Matching the heights keeps the look direction level, so slopes do not tilt the
			// model.
			lastPos.y = transform.position.y;
			pigA.transform.LookAt (pigA.transform.position + (transform.position - lastPos));
		}
		
		lastPos = transform.position;
	}
}
