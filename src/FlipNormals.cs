/*
 * Negates every normal of this object's mesh at Start, so lighting treats the surfaces as
 * reversed.
 */
using UnityEngine;

public class FlipNormals : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Mesh m = GetComponent<MeshFilter>().mesh;
		
		Vector3[] norms = m.normals;
		for(int i = 0; i < norms.Length; i++){
			norms[i] *= -1;
		}
		m.normals = norms;
	}
}
