/*
 * Moves a player shot along the level path in path coordinates, taking its direction from the way
 * the spawn transform faces. Start raycasts from one unit above the player to the spawn point, so
 * the shot cannot pass through something in between. Each fixed step then moves the shot 0.4 path
 * units and raycasts the swept segment. The shot is destroyed on a hit, past either end of the
 * path, or after 30 steps.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {

	PathControl pathScript;
	float xMove;
	float yMove;
	float horizPos;
	float vertPos;

	int life = 30;
	float moveSpeed = 0.1f;
	
	Vector3 lastPos = new Vector3(0, 0, 0);

	// Use this for initialization
	void Start () {
		pathScript = GameObject.Find ("PathRoot").GetComponent<PathControl>();
		
		// Samples path coordinates here and 0.1 units ahead along local forward, then restores the
		// position. The normalized difference is the per-step direction in path space.
		Vector3 thisPos = pathScript.GetHorizFromPoint (transform.position);
		transform.Translate(0, 0, 0.1f);
		Vector3 otherPos = pathScript.GetHorizFromPoint (transform.position);
		transform.Translate(0, 0, -0.1f);
		
		xMove = (otherPos.x - thisPos.x) * 10;
		yMove = (otherPos.y - thisPos.y) * 10;
		
		Vector3 moveDir = new Vector3 (xMove, yMove, 0);
		moveDir.Normalize();
		xMove = moveDir.x;
		yMove = moveDir.y;
		
		horizPos = thisPos.x;
		vertPos = thisPos.y;

		transform.position = pathScript.GetPointFromHoriz (horizPos);
		transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
		lastPos = transform.position;
		
		Ray shotRay=new Ray(GameObject.Find ("Player").transform.position + Vector3.up, transform.position - (GameObject.Find ("Player").transform.position + Vector3.up));
		RaycastHit shotInfo=new RaycastHit();
		// Layers 8, 9 and 0 stop the shot; a hit deals damage only to a VitalityScript on a non-zero
		// layer.
		int layerCheck = (1 << 8) | (1 << 9) | (1 << 0);
		float dist = Vector3.Distance(GameObject.Find ("Player").transform.position + Vector3.up, transform.position);

		if(Physics.Raycast(shotRay,out shotInfo,dist,layerCheck)){
			if(shotInfo.collider.gameObject.layer != 0 && shotInfo.collider.gameObject.GetComponent<VitalityScript>() != null){
				shotInfo.collider.gameObject.GetComponent<VitalityScript>().TakeHit(1);
			}
			Destroy(gameObject);
		}	
	}
	
	void FixedUpdate () {
		// With a life of 30 and 0.4 units per step, a shot covers at most 12 path units.
		horizPos += xMove * 0.4f;
		vertPos += yMove * 0.4f;
		
		if(horizPos <= 0){
			Destroy(gameObject);
		}
		
		if(horizPos >= pathScript.totalLength){
			Destroy (gameObject);
		}
		
		transform.position = pathScript.GetPointFromHoriz (horizPos);
		transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
		// Looks at the current position plus the last step's displacement, so the shot faces its
		// direction of travel.
		transform.LookAt (transform.position - (lastPos - transform.position));
		
		Ray shotRay=new Ray(lastPos, transform.position - lastPos);
		RaycastHit shotInfo=new RaycastHit();
		int layerCheck = (1 << 8) | (1 << 9) | (1 << 0);
		float dist = Vector3.Distance(lastPos, transform.position);
		
		if(Physics.Raycast(shotRay,out shotInfo,dist,layerCheck)){
			if(shotInfo.collider.gameObject.layer != 0 && shotInfo.collider.gameObject.GetComponent<VitalityScript>() != null){
				shotInfo.collider.gameObject.GetComponent<VitalityScript>().TakeHit(1);
			}
			Destroy(gameObject);
		}
		
		lastPos = transform.position;
		
		life -= 1;
		if(life <= 0){
			Destroy (gameObject);
		}
	}
	
}
