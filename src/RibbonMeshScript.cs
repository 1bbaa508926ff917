/*
 * Simulates a dangling chain of bones as a simple rope. Start follows the child hierarchy,
 * counting each child without a SkinnedMeshRenderer as a link. It wraps every bone in a new link
 * object, all parented to link 0, which takes this object's place in the hierarchy. FixedUpdate
 * moves the link positions under damping, gravity and an optional gel direction. LateUpdate then
 * places the links and aims each one at the link before it, so the bones follow.
 */
using UnityEngine;

public class RibbonMeshScript : MonoBehaviour {
	
	private GameObject rootBoneObject;
	private GameObject[] ropeLinksArray;
	private GameObject[] bonesArray;
	private int numLinks = 10;
	
	private Vector3[] positionArray;
	private Vector3[] ribbonForces;
	
	public float linkGravity = 0.015f;
	
	public float maxForceStrength = 0.5f;	
	
	private float[] linkLengths;
	
	private Vector3 worldUp = Vector3.up;
	
	public Vector3 hairGelDir = new Vector3(0,0,0);
	public float hairGelStrength = 0.05f;
	public float hairGelInfluence = 0.4f;
	
	void Start(){
	
		rootBoneObject = gameObject;
		
		// With the default 0.5, the force cap becomes 0.8 per step.
		maxForceStrength *= 1.6f;
		
		// A zero gelDir (the default) stays zero after Normalize, so no gel force is added.
		hairGelDir.Normalize();
		
		//find how many links are in the ribbon;
		numLinks = 1;
		bool tryingtofindchildrenattop = true;
		
		Transform currentRotater = rootBoneObject.transform;
		
		while(tryingtofindchildrenattop){
			int ribbonChildrenCount = 0;
			
			foreach (Transform child in currentRotater){
				ribbonChildrenCount++;
				if(child.GetComponent<SkinnedMeshRenderer>() == null){
					currentRotater = child;
					numLinks++;
				}

			}
			
			if(ribbonChildrenCount == 0)
				tryingtofindchildrenattop = false;

		}
		
		bonesArray = new GameObject[numLinks];
		positionArray = new Vector3[numLinks];
		ribbonForces = new Vector3[numLinks];
		linkLengths = new float[numLinks];
		
		bonesArray[0] = rootBoneObject;
		{
			int linkCounter = 1;
			tryingtofindchildrenattop = true;
		
			currentRotater = rootBoneObject.transform;
		
			while(tryingtofindchildrenattop){
				int ribbonChildrenCount = 0;
			
				foreach (Transform child in currentRotater){
					ribbonChildrenCount++;
									
					if(child.GetComponent<SkinnedMeshRenderer>() == null){
						bonesArray[linkCounter] = child.gameObject;
						positionArray[linkCounter] = bonesArray[linkCounter].transform.position;
						currentRotater = child;
						linkCounter++;
					}
					

				}
			
				if(ribbonChildrenCount == 0)
					tryingtofindchildrenattop = false;

			}
		
			ropeLinksArray = new GameObject[numLinks];
		
		
			ropeLinksArray[0] = new GameObject();
			ropeLinksArray[0].transform.position = bonesArray[0].transform.position;
			// Aims at bone 1 and then at its own back, so link 0 faces away from the chain.
			ropeLinksArray[0].transform.LookAt(bonesArray[1].transform.position);
			ropeLinksArray[0].transform.LookAt(ropeLinksArray[0].transform.position - ropeLinksArray[0].transform.forward);
			ropeLinksArray[0].transform.parent = transform.parent;

		
			transform.parent = ropeLinksArray[0].transform;
		
			for(int i = 1; i < bonesArray.Length; i++){
				ropeLinksArray[i] = new GameObject();
				ropeLinksArray[i].transform.position = bonesArray[i].transform.position;
				ropeLinksArray[i].transform.LookAt(bonesArray[i-1].transform.position);
			
				ropeLinksArray[i].transform.parent = ropeLinksArray[0].transform;
			
				bonesArray[i].transform.parent = ropeLinksArray[i].transform;
			}
		
			for(int i = 1; i < bonesArray.Length; i++){
				// Rest lengths from the starting pose; index 0 has no length because the root is
				// not simulated.
				linkLengths[i] = Vector3.Distance(ropeLinksArray[i].transform.position,ropeLinksArray[i-1].transform.position);
			}
		}
	}
	
	void FixedUpdate () {
		
		float tempHairGel = hairGelStrength;
		
		// The root follows link 0's transform instead of the simulation, so moving the parent
		// drags the chain.
		positionArray[0] = ropeLinksArray[0].transform.position;
		
		for(int i = 1; i < ropeLinksArray.Length; i++){
			positionArray[i] += ribbonForces[i];
			
			
			
			// Only stretching is corrected: a link farther than its rest length is pulled back
			// onto it, and 80% of that correction becomes velocity. Links closer than their length
			// are left alone.
			if(Vector3.Distance(positionArray[i-1],positionArray[i]) > linkLengths[i]){
				Vector3 oldPos = positionArray[i];
				Vector3 addDir = (positionArray[i] - positionArray[i-1]);
				addDir.Normalize();
				positionArray[i] = positionArray[i-1] + addDir * linkLengths[i];
				ribbonForces[i] += (positionArray[i] - oldPos) * 0.8f;
			}
			
			
			
			ribbonForces[i] *= 0.90f;
			
			ribbonForces[i] += worldUp * -linkGravity;
			
			// The gel pushes along the negated axes of link 0's frame, and its strength shrinks by
			// hairGelInfluence per link: with 0.05 and 0.4, links 1 to 3 get 0.05, 0.02 and 0.008.
			Vector3 dirAdding = (-ropeLinksArray[0].transform.right * hairGelDir.x + -ropeLinksArray[0].transform.up * hairGelDir.y + -ropeLinksArray[0].transform.forward * hairGelDir.z);
			dirAdding.Normalize();
			ribbonForces[i] += dirAdding * tempHairGel;
			
			
			if(ribbonForces[i].magnitude > maxForceStrength){
				ribbonForces[i].Normalize();
				ribbonForces[i] *= maxForceStrength;
			}
			
			tempHairGel *= hairGelInfluence;
		}
	}
	
	void LateUpdate(){
		
		for(int i = 1; i < ropeLinksArray.Length; i++){
			ropeLinksArray[i].transform.position = positionArray[i];
			// Each link uses the previous link's up vector, so twist carries down the chain.
			ropeLinksArray[i].transform.LookAt(positionArray[i-1],ropeLinksArray[i-1].transform.up);
		}
	}
}
