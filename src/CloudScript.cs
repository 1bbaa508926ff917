/*
 * Creates a short-lived cloud puff that drifts in a random direction and faces the main camera. It
 * lowers its shader value _Transy by 0.02 per frame and destroys itself after 41 to 45 frames.
 */
using UnityEngine;

public class CloudScript : MonoBehaviour {

	GameObject mainCam;
	GameObject cloudPlane;

	Vector3 moveDir = new Vector3(0, 0, 0);
	
	int life = 40;
	float fadeness = 1;

	// Use this for initialization
	void Start () {
		mainCam = GameObject.Find ("Main Camera");
		moveDir.x = Random.Range (-0.1f, 0.1f);
		moveDir.y = Random.Range (-0.1f, 0.1f);
		moveDir.z = Random.Range (-0.1f, 0.1f);
		
		// Each drift component ends up within ±0.03 units per frame.
		moveDir *= 0.3f;
		
		life += Random.Range (0, 5);
		
		cloudPlane = transform.Find ("CloudPlane").gameObject;
		
		float scale = Random.Range(1.5f, 0.8f);
		transform.localScale = new Vector3(scale, scale, scale);

	}
	
	// Update is called once per frame
	void Update () {
		fadeness -= 0.02f;
		cloudPlane.renderer.material.SetFloat("_Transy", fadeness);
		transform.position += moveDir;
		transform.LookAt (mainCam.transform.position);
		
		life -= 1;
		if(life < 0){
			Destroy (gameObject);
		}
	}
}
