/*
 * Drives the player ship, which rides the Rotator's orbit angle on one of three radii and steps
 * between them from the arrow keys or the on-screen buttons. Update places and rotates the ship
 * each frame and eases its radius toward the chosen lane. OnTriggerEnter2D sorts contacts by tag.
 * Asteroids end the run or are destroyed by a shield, gems and power-ups are collected, and traps
 * reverse the orbit, flip the sprite or swap the controls for ten seconds. A fatal hit either
 * offers an ad-funded continue or banks the run's gems in PlayerPrefs and resets the stage.
 */
using System.Collections;
using UnityEngine.Advertisements;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class PlayerMovement : MonoBehaviour
{

    /// <summary>
    /// These are the lane radii. The lane checks compare floats exactly, which holds because
    /// targetPlayerHeight is only ever assigned one of these three values.
    /// </summary>
    public static readonly float HEIGHTMiddle = 13f;
    public static readonly float HEIGHTLow = 11.5f;
    public static readonly float HEIGHTHigh = 14.5f;

    public GameObject shieldObject;
    public MedalAction medalActionInstance;
    public AudioSource playerAudioSource;
    public AudioSource PickUpAudioSource;
    public AudioClip powerUpPickupSound;
    public AudioClip gemPickupSound;
    public AudioClip crashSound;
    public AudioClip thrustSound1;
    public AudioClip thrustSound2;
    public AudioClip thrustSound3;
    public AudioClip shieldSound;
    public AudioClip asteroidExplosion;
    public AudioClip trapPickUpSound;
    public AudioClip shieldHitSound;
    public Toggle soundsToggle;
    public Animator shieldAnimatior;
    public Animator  gemCollector;
    public SpriteRenderer myImage;

    float currentPlayerHeight;
    float targetPlayerHeight;
    float startHeightChangeTime;
    /// <summary>
    /// Seconds for a lane change, measured from the press time stored in startHeightChangeTime.
    /// </summary>
    float heightChangetimeDuration = 0.02f;

    public Button UpBtn;
    public Button DownBtn;
    public Sprite UpBtnSprite;
    public Sprite DownBtnSprite;
    public PlayAd playAdInstance;
    bool reverseCtrl;

    public GameObject radialLoader1;
    public GameObject radialLoader2;
    public Image loaderRef;

    public Button WatchAd;
    /// <summary>
    /// Seconds left on a direction trap; Update counts it down while reversed, and
    /// RestoreDirectionAfterAd waits this long plus three seconds.
    /// </summary>
    public float timeSpent = 10f;

    public Canvas gameOverCanvas;

    /// <summary>
    /// Swapping the two button sprites keeps the arrows pointing the way each button now moves the
    /// ship.
    /// </summary>
    public bool ReverseCtrl
    {
        get
        {
            return reverseCtrl;
        }

        set
        {
            reverseCtrl = value;
            if (reverseCtrl == true)
            {
                UpBtn.image.sprite = DownBtnSprite;
                DownBtn.image.sprite = UpBtnSprite;
            }
            else
            {
                UpBtn.image.sprite = UpBtnSprite;
                DownBtn.image.sprite = DownBtnSprite;
            }
        }
    }
    public bool adCheckPoint = false;
    public bool endSession = false;
    public int rndNum;

    /// <summary>
    /// Set in Awake and used by the on-screen buttons and the rockets to reach the player.
    /// </summary>
    public static PlayerMovement instance;
    private bool shieldActive = false;

    public float timer;
    public bool reverseDirection = false;

    /// <summary>
    /// The setter also shows or hides the shield visual; code that only reads the state uses the
    /// field directly.
    /// </summary>
    public bool ShieldActive
    {
        get { return shieldActive; }
        set
        {
            shieldActive = value;
            shieldObject.SetActive(shieldActive);
        }
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        UI.currentGems = PlayerPrefs.GetInt("Current Gems");
        UI.instance.UpdateGems();
        targetPlayerHeight = currentPlayerHeight = HEIGHTMiddle;
    }
    void Update()
    {
        // Counts only while a direction trap is active, the orbit is unpaused and the value has
        // not dropped below zero.
        if (reverseDirection && timeSpent >= 0f && !Rotator.Pause)
        {
            timeSpent -= 1f * Time.deltaTime;
        }

        // GetKey is true on every frame the key is held, not just on the press.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
            
        }

        // Places the sprite on the orbit circle at the current radius. The extra -90 degree turn
        // makes its up axis point away from the centre.
        transform.position = Rotator.AngleVector * currentPlayerHeight;
        transform.rotation = Quaternion.identity;

        transform.Rotate(0f, 0f, Rotator.ANGLE * Mathf.Rad2Deg - 90);


        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            PressUp();
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            PressDown();
        }

        // Each frame lerps from the current radius, not the starting one. At 60 fps the press
        // frame gives t = 0 and no change, the next frame covers about 83 percent of the gap, and
        // the one after that snaps to the target.
        if (currentPlayerHeight != targetPlayerHeight)
        {
            var t = Time.time - startHeightChangeTime;

            if (t < heightChangetimeDuration)
            {
                currentPlayerHeight = Mathf.Lerp(currentPlayerHeight, targetPlayerHeight, t / heightChangetimeDuration);
            }
            else
            {
                currentPlayerHeight = targetPlayerHeight;
            }
        }
    }

    /// <summary>
    /// The float overload of Random.Range can return max itself; a value of exactly 3 matches no
    /// case, so the previous clip stays assigned.
    /// </summary>
    public void PlayThrustRandom()
    {
        float min = 0f;
        float max = 3f;

        switch ((int)Random.Range(min, max))
        {
            case 0:
                playerAudioSource.clip = thrustSound1;
                break;
                
            case 1:
                playerAudioSource.clip = thrustSound2;
                break;
                
            case 2:
                playerAudioSource.clip = thrustSound3;
                break;
                
        }
    }

    /// <summary>
    /// The thrust sound plays even when paused; the pause check lives in MoveUp and MoveDown.
    /// </summary>
    public void PressUp()
    {
        PlayThrustRandom();
        playerAudioSource.Play();
        if (ReverseCtrl)
        {
            MoveDown();
        }
        else
        {
            MoveUp();
        }

    }

    public void PressDown()
    {
        PlayThrustRandom();
        playerAudioSource.Play();
        if (ReverseCtrl)
        {
            MoveUp();
        }
        else
        {
            MoveDown();
        }
    }



    /// <summary>
    /// Steps one lane outward, from Low to Middle to High; at High the call does nothing.
    /// </summary>
    void MoveUp()
    {
        if (Rotator.Pause) return;

        if (targetPlayerHeight == HEIGHTLow)
        {
            targetPlayerHeight = HEIGHTMiddle;
            startHeightChangeTime = Time.time;
        }
        else if (targetPlayerHeight == HEIGHTMiddle)
        {
            targetPlayerHeight = HEIGHTHigh;
            startHeightChangeTime = Time.time;
        }
    }

    /// <summary>
    /// Mirror of MoveUp: steps from High to Middle to Low, and does nothing at Low.
    /// </summary>
    void MoveDown()
    {
        if (Rotator.Pause) return;

        if (targetPlayerHeight == HEIGHTHigh)
        {
            targetPlayerHeight = HEIGHTMiddle;
            startHeightChangeTime = Time.time;
        }
        else if (targetPlayerHeight == HEIGHTMiddle)
        {
            targetPlayerHeight = HEIGHTLow;
            startHeightChangeTime = Time.time;
        }
    }

    /// <summary>
    /// Switches the UI to state 2 after one second of scaled time.
    /// </summary>
    public IEnumerator WaitForSec()
    {
        yield return new WaitForSeconds(1f);

        UI.instance.State = 2;
    }

    /// <summary>
    /// Hides the trap banner two seconds after a trap is triggered.
    /// </summary>
    public IEnumerator TurnOffAfterSeconds()
    {
        yield return new WaitForSeconds(2f);
        UI.instance.trapIndicatorGO.SetActive(false);
        StopCoroutine("TurnOffAfterSeconds");
    }

    /// <summary>
    /// Clearing endSession keeps the final game-over block from running on the next crash. The
    /// loader's fill restarts from zero with the full timer, and the game-over canvas stays hidden
    /// while the ad plays.
    /// </summary>
    public void WatchAdonClick()
    {
        endSession = false;
        loaderRef.fillAmount = 0f;
        radialLoader1.GetComponent<RoundedLoaderFiller>().inTime = timer;
        radialLoader1.SetActive(false);
        playAdInstance.ShowAd();
        
        gameOverCanvas.enabled = false;

    }

    /// <summary>
    /// Marks the run as waiting on the continue offer and shows the countdown loader for timer
    /// seconds; endSession stays true unless WatchAdonClick clears it.
    /// </summary>
    public IEnumerator DeathTimePause()
    {
        endSession = true;
        radialLoader1.SetActive(true);
        yield return new WaitForSeconds(timer);
        radialLoader1.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any running tweens are finished first, so a second contact does not leave the ship or
        // the object mid-animation. The object then shrinks away over 0.1 s, and its collider is
        // disabled so it cannot trigger again.
        myImage.transform.DOComplete();
        other.transform.DOComplete();
        other.transform.DOScale(0f, 0.1f);
        other.enabled = false;

        // With a shield up, the three trap tags are simply destroyed; the matching branches below
        // require no shield, so they do not also fire.
        if (other.tag == "ReverseDirection" && shieldActive)
        {
            other.gameObject.SetActive(false);
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = asteroidExplosion;
                PickUpAudioSource.Play();
            }
        }

        if (other.tag == "ReverseVertical" && shieldActive)
        {
            other.gameObject.SetActive(false);
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = asteroidExplosion;
                PickUpAudioSource.Play();
            }
        }

        if (other.tag == "ReverseControls" && shieldActive)
        {
            other.gameObject.SetActive(false);
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = asteroidExplosion;
                PickUpAudioSource.Play();
            }
        }

        if (other.tag == "Kill")
        {
            // God mode or a shield turns a crash into an asteroid kill, and the handling ends
            // here.
            if (shieldActive || Generator.instance.GodMode)
            {
                UI.instance.AsteroidsDestroyed++;

                if (soundsToggle.isOn)
                {
                    PickUpAudioSource.clip = asteroidExplosion;
                    PickUpAudioSource.Play();
                }
                return;
            }

            // && binds tighter than ||, so debugAd alone forces the continue offer. Otherwise the
            // offer needs a lap within three below the high score, not lap zero, no earlier
            // checkpoint and a ready rewarded video; with highScoreLaps 10, laps 7 to 9 qualify.
            if (Rotator.LAP >= UI.highScoreLaps - 3 && 
                Rotator.LAP < UI.highScoreLaps && Rotator.LAP != 0
            && adCheckPoint == false && Advertisement.IsReady("rewardedVideo") 
                || PlayAd.instance.debugAd == true)
            {
                gameOverCanvas.enabled = false;
                UI.instance.State = 6;
                StartCoroutine(DeathTimePause());
                return;
            }
            else
            {
                // Int Range excludes its max, so rndNum is 1 to 8 when an ad is available and 0
                // otherwise. Values up to 6 end the game, while 7 or 8, a 2 in 8 chance, offer the
                // continue instead.
                rndNum = 0;
                if (adCheckPoint == false && Advertisement.IsReady("rewardedVideo"))
                {
                    rndNum = UnityEngine.Random.Range(1, 9);
                }
                 
                if (rndNum <= 6)
                {
                    // On game over, the reversal flag and timer reset, the game-over canvas shows
                    // and the UI moves to state 2.
                    reverseDirection = false;
                    timeSpent = 10f;
                    gameOverCanvas.enabled = true;

                    UI.instance.State = 2;

                    StopCoroutine("RestoreDirectionAfterSeconds");

                    if (soundsToggle.isOn)
                    {
                        PickUpAudioSource.clip = shieldHitSound;
                        PickUpAudioSource.Play();
                    }

                    if (soundsToggle.isOn)
                    {
                        playerAudioSource.clip = crashSound;
                        playerAudioSource.Play();
                    }

                    UI.instance.trapIndicatorText.text = string.Empty;
                    UI.instance.trapIndicatorGO.SetActive(false);

                    // Achievement points join pointsToAdd, that reward is banked and previewed,
                    // then the run's gems are banked too. For example, a reward of 8 and 12 gems
                    // raise currentGems by 20 before it is saved under Current Gems.
                    UI.instance.HighScoreCheck(Rotator.LAP, UI.instance.Gems);

                    int points;
                    AchievementSystem.instance.CheckAchievements(out points);
                    UI.pointsToAdd += points;

                    UI.currentGems += UI.pointsToAdd;

                    UI.instance.rewardPreviewText.text = "Reward: " + UI.pointsToAdd.ToString();

                    UI.currentGems += UI.instance.Gems;
                    UI.instance.UpdateGems();
                    UI.instance.gemPreview.text = UI.currentGems.ToString();
                    PlayerPrefs.SetInt("Current Gems", UI.currentGems);

                    // Per-run bonuses reset so the next run starts without them. pointsToAdd is
                    // zeroed after banking so the next tally does not add it again.
                    BoostPowerUpBuy.instance.ResetAllButtons();
                    Generator.instance.chanceBoost = 1f;
                    UI.pointsToAdd = 0;

                    CleanUpStageForNewGame();


                }
                else
                {
                    reverseDirection = false;
                    gameOverCanvas.enabled = false;
                    UI.instance.State = 6;
                    StartCoroutine(DeathTimePause());
                    return;
                }
            }

            // Reached only after the game-over branch, since the continue paths return. If
            // endSession is still true from an unanswered continue offer, this also drops the
            // shield, pauses the Rotator and runs the same tally and cleanup.
            if (!Generator.instance.GodMode && !shieldActive && endSession == true)
            {
                StopCoroutine("RestoreDirectionAfterSeconds");

                UI.instance.HighScoreCheck(Rotator.LAP, UI.instance.Gems);

                if (soundsToggle.isOn)
                {
                    PickUpAudioSource.clip = shieldHitSound;
                    PickUpAudioSource.Play();
                }

                if (soundsToggle.isOn)
                {
                    playerAudioSource.clip = crashSound;
                    playerAudioSource.Play();
                }

                ShieldActive = false;
                Rotator.Pause = true;

                int points;
                AchievementSystem.instance.CheckAchievements(out points);

                UI.pointsToAdd += points;

                UI.currentGems += UI.pointsToAdd;

                UI.instance.rewardPreviewText.text = "Reward: " + UI.pointsToAdd.ToString();

                UI.currentGems += UI.instance.Gems;
                UI.instance.UpdateGems();
                UI.instance.gemPreview.text = UI.currentGems.ToString();
                PlayerPrefs.SetInt("Current Gems", UI.currentGems);

                BoostPowerUpBuy.instance.ResetAllButtons();
                Generator.instance.chanceBoost = 1f;
                UI.pointsToAdd = 0;

                CleanUpStageForNewGame();
            }

        }
        else if (other.tag == "Gem")
        {
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = gemPickupSound;
                PickUpAudioSource.Play();
            }

            // The collect animation is shared by gems, power-ups and traps.
            gemCollector.Play("CollectGems");
            UI.instance.Gems++;
        }
        else if (other.tag == "PowerUp")
        {
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = powerUpPickupSound;
                PickUpAudioSource.Play();
            }

            gemCollector.Play("CollectGems");
            // The true argument lets the search include an inactive child, such as a rocket
            // waiting to be launched.
            other.GetComponentInChildren<PowerupActivator>(true).ActivatePowerup();
        }
        else if (other.tag == "ReverseDirection"  && Rotator.Direction == -1 && !shieldActive)
        {
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = trapPickUpSound;
                PickUpAudioSource.Play();
            }

            reverseDirection = true;
            // The negative x scale mirrors the sprite to face the new direction;
            // RestoreDirectionAfterSeconds sets it back to 0.5 after ten seconds.
            transform.localScale = new Vector3(-0.5f, transform.localScale.y, transform.localScale.z);
            gemCollector.Play("CollectGems");
            Rotator.SetReverseDirection();

            StopCoroutine("RestoreDirectionAfterSeconds");
            StartCoroutine(RestoreDirectionAfterSeconds(10f));
            UI.instance.Traps++;
            UI.instance.trapIndicatorGO.SetActive(true);
            UI.instance.trapIndicatorAnim.SetTrigger("Up");
            UI.instance.trapIndicatorText.text = "WRONG DIRECTION";
            StartCoroutine(TurnOffAfterSeconds());
        }
        else if (other.tag == "ReverseVertical" )
        {
            // A positive y scale means the ship is not already flipped, so repeats during a flip
            // are consumed without effect.
            if (transform.localScale.y > 0f && !shieldActive)
            {
                if (soundsToggle.isOn)
                {
                    PickUpAudioSource.clip = trapPickUpSound;
                    PickUpAudioSource.Play();
                }
                    transform.localScale = new Vector3(transform.localScale.x, -0.5f, transform.localScale.z);
                gemCollector.Play("CollectGems");

                StopCoroutine("RestoreVerticalAfterSeconds");
                StartCoroutine(RestoreVerticalAfterSeconds(10f));
                UI.instance.Traps++;
                UI.instance.trapIndicatorGO.SetActive(true);
                UI.instance.trapIndicatorAnim.SetTrigger("Up");
                UI.instance.trapIndicatorText.text = "UPSAID DOWN";
                StartCoroutine(TurnOffAfterSeconds());
            }
        }
        else if (other.tag == "ReverseControls" && (!instance.ReverseCtrl && !shieldActive))
        {
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = trapPickUpSound;
                PickUpAudioSource.Play();
            }

            instance.ReverseCtrl = true;
            gemCollector.Play("CollectGems");

            StopCoroutine("RestoreControlsAfterSeconds");
            StartCoroutine(RestoreControlsAfterSeconds(10f));
            UI.instance.Traps++;
            UI.instance.trapIndicatorGO.SetActive(true);
            UI.instance.trapIndicatorAnim.SetTrigger("Up");
            UI.instance.trapIndicatorText.text = "CONTROL SWITCH";
            StartCoroutine(TurnOffAfterSeconds());

        }
        else if (other.tag == "ShieldPowerUp")
        {
            if (soundsToggle.isOn)
            {
                PickUpAudioSource.clip = shieldSound;
                PickUpAudioSource.Play();
            }

            Debug.Log("ShieldActive is set to " + shieldActive.ToString());
            ShieldActive = true;
            shieldAnimatior.Play("ShieldActive");
            // Both calls use the string form, so a fresh pickup cancels the pending timer and the
            // shield gets the full six seconds again.
            StopCoroutine("TurnOffTIme");
            StartCoroutine("TurnOffTIme");
        }

    }

    /// <summary>
    /// Resets what a run can leave behind. It destroys every object tagged Rocket and stops all of
    /// this component's coroutines, including the trap timers, the shield timer and the death
    /// countdown. It also restores the orbit direction, sets Rotator.speed to 0.4 and undoes the
    /// sprite flips and the control swap.
    /// </summary>
    public void CleanUpStageForNewGame()
    {
        BoostPowerUpBuy.instance.boostGiveAway++;
        GameObject[] objectsToDelete = GameObject.FindGameObjectsWithTag("Rocket");
        foreach (GameObject child in objectsToDelete)
            Destroy(child.gameObject);
        StopAllCoroutines();
        Rotator.SetInitialDirection();
        Rotator.direction = -2.0f;
        Rotator.speed = 0.4f;
        transform.localScale = new Vector3(0.5f, 0.5f, transform.localScale.z);
        ReverseCtrl = false;
    }

    public IEnumerator TurnOffTIme()
    {
        yield return new WaitForSeconds(6.0f);
        ShieldActive = false;
    }

    /// <summary>
    /// Waits in real seconds. In the usual unpaused case it skips the loop and restores after t
    /// seconds. If started while paused, it restores every t seconds until the pause ends, then
    /// waits t once more and restores again.
    /// </summary>
    public IEnumerator RestoreDirectionAfterSeconds(float t)
    {

        while(Rotator.Pause == true)
        {
            yield return new WaitForSecondsRealtime(t);
                reverseDirection = false;
                timeSpent = 10f;
                Rotator.SetInitialDirection();
                transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
        }

        if (Rotator.Pause == false)
        {
            yield return new WaitForSecondsRealtime(t);
            reverseDirection = false;
            timeSpent = 10f;
            Rotator.SetInitialDirection();
            transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
        }
    }

    /// <summary>
    /// Used after a continue. The reversal is put back with a short shake and lasts the remaining
    /// timeSpent plus three seconds, so 4.2 s left gives a 7.2 s wait.
    /// </summary>
    public IEnumerator RestoreDirectionAfterAd()
    {
        Rotator.SetReverseDirection();
        transform.localScale = new Vector3(-0.5f, transform.localScale.y, transform.localScale.z);
        this.myImage.transform.DOShakePosition(0.1f, 1.0f, 10, 90f);
        yield return new WaitForSecondsRealtime(timeSpent + 3);
        reverseDirection = false;
        timeSpent = 10f;
        Rotator.SetInitialDirection();
        StopCoroutine("RestoreDirectionAfterSeconds");
        transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Sets only the y scale back, keeping any direction flip on x.
    /// </summary>
    IEnumerator RestoreVerticalAfterSeconds(float t)
    {
        yield return new WaitForSecondsRealtime(t);
        transform.localScale = new Vector3(transform.localScale.x, 0.5f, transform.localScale.z);
    }

    /// <summary>
    /// Counts real seconds, so the swap ends ten seconds later even if the game is paused
    /// meanwhile.
    /// </summary>
    IEnumerator RestoreControlsAfterSeconds(float t)
    {
        yield return new WaitForSecondsRealtime(t);
        instance.ReverseCtrl = false;
    }

}
