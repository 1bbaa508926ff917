/*
 * Turns an editor-placed camera preview into data. At Start it registers with the Main Camera's
 * CamScript and stores the child Camera's forward direction and its offset from this marker. It
 * then deletes that camera and the DummyChara child.
 */
using UnityEngine;

public class CamTargetScript : MonoBehaviour {
	
	public Vector3 camOffset = new Vector3(0, 0, 0);
	public Vector3 camDirection = new Vector3(0, 0, 0);


	// Use this for initialization
	void Start () {
		GameObject camObj;
		camObj = GameObject.Find ("Main Camera");
		CamScript camScript = camObj.GetComponent<CamScript>();
		camScript.camTargets.Add (this);
		
		Transform camChild = transform.Find("Camera");
		camChild.camera.enabled = false;
		
		camDirection = camChild.transform.forward;
		camOffset = transform.position - camChild.transform.position;
		
		Destroy (camChild.gameObject);
		
		Transform charaChild = transform.Find("DummyChara");
		Destroy (charaChild.gameObject);
	}
}
