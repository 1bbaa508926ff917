using UnityEngine;

/// <summary>
/// Hides this object's renderer at start so it can be placed in the editor but is invisible in
/// play.
/// </summary>
public class HideMe : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
		this.renderer.enabled = false;
	}

}
