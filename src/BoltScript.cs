/*
 * Moves a projectile along the level path in path coordinates (distance along, height), and does
 * nothing until InitiateBolt has been called. Each fixed step adds the given vector to those
 * coordinates, maps them back to world space through PathControl, and raycasts the swept segment.
 * It also checks the distance to the player in path space. A raycast hit on layer 12 damages that
 * object's PlayerControl, and any hit, player contact or spent life destroys the bolt.
 */
using UnityEngine;

public class BoltScript : MonoBehaviour {
	
	PathControl pathScript;
	bool isGo = false;
	float horizPos;
	float vertPos;
	Vector3 moveVector;
	
	Vector3 lastPos;
	float life;

	PlayerControl playerScript;
	
	void Start () {
	}

	/// <summary>
	/// Snaps the spawn position onto the path and keeps its height, so the world position and the
	/// path coordinates agree before the first step.
	/// </summary>
	public void InitiateBolt(Vector3 inVec, int inLife){
		
		pathScript = GameObject.Find ("PathRoot").GetComponent<PathControl>();
		
		Vector3 p = pathScript.GetHorizFromPoint (transform.position);
		horizPos = p.x;
		vertPos = p.y;
		
		transform.position = pathScript.GetPointFromHoriz (horizPos);
		transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
		
		lastPos = transform.position;
		moveVector = inVec;
		life = inLife;

		isGo = true;

		playerScript = GameObject.Find ("Player").GetComponent<PlayerControl>();
		
	}
	
	void FixedUpdate () {
		if(isGo){
			horizPos += moveVector.x;
			vertPos += moveVector.y;
			
			transform.position = pathScript.GetPointFromHoriz (horizPos);
			transform.position = new Vector3 (transform.position.x, vertPos, transform.position.z);
			transform.LookAt (transform.position - (lastPos - transform.position));
			
			Ray boltRay=new Ray(lastPos, transform.position - lastPos);
			RaycastHit boltInfo=new RaycastHit();
			int layerCheck = (1 << 12) | (1 << 8) | (1 << 0);
			float dist = Vector3.Distance (lastPos, transform.position);
			
			if(Physics.Raycast(boltRay,out boltInfo,dist,layerCheck)){
				if(boltInfo.collider.gameObject.layer == 12){
					boltInfo.collider.gameObject.GetComponent<PlayerControl>().TakeDamage("bolt", 1);				
				}
				Destroy(gameObject);
				return;
			}

			if(playerScript != null){
				Vector3 thisPos = new Vector3(horizPos, vertPos, 0);
				Vector3 playerPos = new Vector3(playerScript.horizPos, playerScript.vertPos + 1, 0);
				if(Vector3.Distance(thisPos, playerPos) < 0.8f){
					playerScript.TakeDamage("bolt", 1);
					Destroy(gameObject);
				}
			}
			
			
			lastPos = transform.position;
			life -= 1;
			if(life <= 0){
				Destroy(gameObject);
			}
		}
		
	}

}
