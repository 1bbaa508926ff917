/*
 * Fires bolts on a fixed rhythm while a Player object exists. Every tickScale fixed steps it reads
 * the current shootPattern entry and spawns a bolt that uses that entry as its per-step path
 * velocity, unless the entry is zero. It moves to the next entry after patternScale such slots and
 * wraps at the end.
 */
using UnityEngine;

public class BoltShooterScript : MonoBehaviour {

	public AudioClip boltSound;
	public GameObject boltPrefab;
	public Vector3 spawnOffset = new Vector3(0, 0.5f, 0);
	public int patternScale = 1;
	public int tickScale = 5;
	public Vector3[] shootPattern;
	public int boltLife = 100;

	GameObject playerObj;

	int tick = 0;
	int patternTick = 1;
	int patternIndex = 0;
	

	// Use this for initialization
	void Start () {
		playerObj = GameObject.Find("Player");
	}
	
	void FixedUpdate () {
		if(playerObj != null){
			tick--;
			if(tick <= 0){
				tick = tickScale;
	
				if(shootPattern.Length > 0){
	
					if(shootPattern[patternIndex].magnitude != 0){
						audio.PlayOneShot(boltSound);
						GameObject bolt = (GameObject) Instantiate(boltPrefab);
						bolt.transform.position = transform.position + spawnOffset;
						bolt.GetComponent<BoltScript>().InitiateBolt(shootPattern[patternIndex], boltLife);
					}
	
					patternTick--;
					if(patternTick <= 0){
						patternTick = patternScale;
						patternIndex++;
						if(patternIndex >= shootPattern.Length){
							patternIndex = 0;
						}
					}
				}
			}
		}
	}
}
