/*
 * Tracks hit points for an object: each TakeHit subtracts damage and plays a hurt clip while
 * health stays positive. When health reaches zero, it spawns cloudCount cloud prefab copies and an
 * optional death-sound object, then destroys the object.
 */
using UnityEngine;

public class VitalityScript : MonoBehaviour
{
    public void TakeHit(int damage)
    {
        // Guards against a second death, since Destroy takes effect only at frame end and further
        // hits in the same frame would otherwise spawn the clouds again.
        if (this.health <= 0)
        {
            return;
        }
        this.health -= damage;
        if (this.health <= 0)
        {
            for (int i = 0; i < this.cloudCount; i++)
            {
                GameObject cloud = Instantiate(this.cloudPrefab) as GameObject;
                cloud.transform.position = transform.position + this.cloudOffset;
            }
            if (this.deathsoundprefab != null)
            {
                GameObject deathSound = Instantiate(this.deathsoundprefab) as GameObject;
                deathSound.transform.position = transform.position;
            }
            Destroy(gameObject);
            return;
        }
        if (this.takeDamage != null)
        {
            audio.PlayOneShot(this.takeDamage);
        }
    }

    public int health = 1;

    public float reboundStrength = 0.4f;

    public GameObject deathsoundprefab;

    public AudioClip takeDamage;

    public GameObject cloudPrefab;

    public Vector3 cloudOffset = new Vector3(0f, 0f, 0f);

    public int cloudCount = 5;
}
