/*
 * Starts the named animation at a set phase, or at a random phase when offsetAmount is -1, and
 * sets its playback speed.
 */
using UnityEngine;

public class OffsetAnimation : MonoBehaviour {

	public string theAnimation = "flap";
	public float offsetAmount = -1;
	public float animSpeed = 1;

	// Use this for initialization
	void Start () {
		if(offsetAmount == -1){
			animation[theAnimation].normalizedTime = Random.Range(0.01f, 0.99f);
		}else{
			animation[theAnimation].normalizedTime = offsetAmount;
		}
		animation[theAnimation].speed = animSpeed;
	}
}
