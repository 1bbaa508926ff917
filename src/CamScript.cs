/*
 * Steers the camera from nearby CamTargetScript markers. Each fixed step it blends the view
 * direction and offset of every registered target within 10 units of the player, then eases 10%
 * toward the resulting pose. Once the player object is gone, it waits 50 steps and reloads the
 * level.
 */
using UnityEngine;
using System.Collections;

public class CamScript : MonoBehaviour {
	
	public GameObject playerObject;
	
	public ArrayList camTargets = new ArrayList();

	
	float camDist = 5;
	
	
	Vector3 meanLookAtDir = new Vector3(0, 0, 0);
	Vector3 meanOffset = new Vector3(0, 0, 0);
	
	int deathCountdown = 50;


	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
		if(playerObject != null){
			ArrayList usedCamTargets = new ArrayList();
			ArrayList usedCamTargetDists = new ArrayList();
			for(int i = 0; i < camTargets.Count; i++){
				GameObject studyCamTarget = ((CamTargetScript)camTargets[i]).gameObject;
				float studyDist = Vector3.Distance(playerObject.transform.position, studyCamTarget.transform.position);
				if(studyDist < 10){
					usedCamTargets.Add(camTargets[i]);
					usedCamTargetDists.Add(studyDist);
				}
			}
			
			// With no target in range, the previous means are kept, so the camera holds its last
			// framing.
			if(usedCamTargets.Count > 0){
				meanLookAtDir = new Vector3(0,0,0);
				meanOffset = new Vector3(0,0,0);
			}
			
			float mDist = 0;
			for(int i = 0; i < usedCamTargets.Count; i++){
				// Each weight is the distance minus 10, so all weights are negative, and dividing
				// by their negative sum makes closer targets count more. Distances 2 and 8 give
				// weights -8 and -2, which become shares of 0.8 and 0.2.
				float useDist = (float)usedCamTargetDists[i] - 10;
				
				meanLookAtDir += ((CamTargetScript)usedCamTargets[i]).camDirection * useDist;
				meanOffset += ((CamTargetScript)usedCamTargets[i]).camOffset * useDist;

				mDist += useDist;
			}
			
			if(usedCamTargets.Count > 0){
				meanLookAtDir /= mDist;
				meanOffset /= mDist;
			}
			
			Vector3 lastPos = transform.position;
			Quaternion lastRot = transform.rotation;

			transform.position = playerObject.transform.position - meanOffset;
			transform.LookAt (transform.position + meanLookAtDir);
			
			transform.position = Vector3.Lerp(lastPos, transform.position, 0.1f);
			transform.rotation = Quaternion.Slerp(lastRot, transform.rotation, 0.1f);
		}else{
			deathCountdown -= 1;
			if(deathCountdown <= 0){
				Application.LoadLevel (Application.loadedLevel);
			}
		}
		
	}
}
