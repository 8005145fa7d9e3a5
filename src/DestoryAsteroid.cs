/*
 * When a collider tagged Kill enters this trigger, plays the explosion clip and deactivates the
 * object that entered, not this one.
 */
using UnityEngine;

public class DestoryAsteroid : MonoBehaviour {
    public AudioSource asteroidSource;
    public AudioClip asteroidExplosion;

    public void OnTriggerEnter2D (Collider2D collision) {
        // Tag comparison is an exact, case-sensitive string match.
        if(collision.tag == "Kill" ) {
            asteroidSource.clip = asteroidExplosion;
            asteroidSource.Play ();
            collision.gameObject.SetActive (false);
        }
    }
}
