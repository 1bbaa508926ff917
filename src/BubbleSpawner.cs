/*
 * Keeps one bubble alive at this hidden marker: the first bubble appears at once, and after a
 * bubble is gone it waits spawnDelay frames before spawning another.
 */
using UnityEngine;

public class BubbleSpawner : MonoBehaviour {

	public GameObject bubblePrefab;
	public int spawnDelay = 200;
	GameObject bubble;
	int bubbleSpawnTime = 0;

	void Start () {
		this.renderer.enabled = false;
	}
	
	void Update () {
		if(bubble == null){
			bubbleSpawnTime -= 1;
			if(bubbleSpawnTime <= 0){
				bubble = (GameObject)Instantiate(bubblePrefab);
				bubble.transform.position = this.transform.position;
			}
		}else{
			bubbleSpawnTime = spawnDelay;
		}
	}
}
