using UnityEngine;

/// <summary>
/// Turns a placed viewpoint into offset and direction data, then deletes its helper child objects.
/// </summary>
public class CamTargetScript : MonoBehaviour {
	
	public Vector3 camOffset = new Vector3(0, 0, 0);
	public Vector3 camDirection = new Vector3(0, 0, 0);


	// Use this for initialization
	void Start () {
		GameObject camObj;
		camObj = GameObject.Find ("Main Camera");
		CamScript camScript = camObj.GetComponent<CamScript>();
		camScript.camTargets.Add (this);
		
		// Requires children named Camera and DummyChara; the offset is measured from the child
		// camera to this target.
		Transform c2 = transform.Find("Camera");
		c2.camera.enabled = false;
		
		camDirection = c2.transform.forward;
		camOffset = transform.position - c2.transform.position;
		
		Destroy (c2.gameObject);
		
		Transform c3 = transform.Find("DummyChara");
		Destroy (c3.gameObject);
	}
}
