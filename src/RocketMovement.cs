/*
 * Rocket power-up that, once activated, leaves its parent and faces along the orbit. It circles
 * the origin in the direction the Rotator had at launch, slightly faster than the player. It
 * destroys asteroids and trap objects it touches, playing the player's pickup audio source when
 * the sound toggle is on. It removes itself after hitting counter asteroids or after six seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RocketMovement : PowerupActivator
{
    public float destroyedAsteroidsCounter;
    public float rocketSpeedDelta = 0.5f;
    public float counter = 1f;

    private float direction;
    private float speed;
    public AudioClip asteroidExplosion;
    public Toggle soundToggle;


    public void Start()
    {
        soundToggle = GameObject.FindGameObjectWithTag("SoundToggle").GetComponent<Toggle>();
    }

    void Update()
    {
        // This is the same rate formula as the Rotator's angle, in radians. With Rotator.speed 0.5
        // at launch, speed is 1.0, and direction -2 gives -2 rad/s against the player's -1 rad/s.
        float dAngle = speed * Time.smoothDeltaTime * direction;

        transform.RotateAround(Vector3.zero, Vector3.forward, dAngle * Mathf.Rad2Deg);
    }

    public override void ActivatePowerup()
    {
        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive object. Direction and speed are captured here and not updated later.
        direction = Rotator.direction;
        gameObject.SetActive(true);
        StartCoroutine(TimedSelfDestruct());
        transform.SetParent(null,true);
        transform.rotation = Quaternion.identity;
        transform.Rotate(0f, 0f, Rotator.ANGLE * Mathf.Rad2Deg - 90);
        speed = Rotator.speed + rocketSpeedDelta;
    }



    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Kill")
        {
            if (soundToggle.isOn)
            {
                PlayerMovement.instance.PickUpAudioSource.clip = asteroidExplosion;
                PlayerMovement.instance.PickUpAudioSource.Play();

            }
            UI.instance.AsteroidsDestroyed++;
            other.enabled = false;

            other.transform.DOComplete();
            other.transform.DOScale(0f, 0.1f);
            // With the default counter of 1, the first asteroid hit destroys the rocket.
            counter--;
            if(counter <= 0f)
            {
                Destroy(this.gameObject);
            } 
        }
        if (other.tag == "ReverseDirection")
        {
            other.gameObject.SetActive(false);
            if (soundToggle.isOn)
            {
                PlayerMovement.instance.PickUpAudioSource.clip = asteroidExplosion;
                PlayerMovement.instance.PickUpAudioSource.Play();

            }
        }

        if (other.tag == "ReverseVertical")
        {
            other.gameObject.SetActive(false);
            if (soundToggle.isOn)
            {
                PlayerMovement.instance.PickUpAudioSource.clip = asteroidExplosion;
                PlayerMovement.instance.PickUpAudioSource.Play();

            }
        }

        if (other.tag == "ReverseControls")
        {
            other.gameObject.SetActive(false);
            if (soundToggle.isOn)
            {
                PlayerMovement.instance.PickUpAudioSource.clip = asteroidExplosion;
                PlayerMovement.instance.PickUpAudioSource.Play();

            }
        }
    }

    IEnumerator TimedSelfDestruct()
    {
        yield return new WaitForSeconds(6.0f);
        Destroy(this.gameObject);
    }
}
