/*
 * Shows a Unity Ads rewarded video and, whatever its outcome, resumes the paused game. ShowAd
 * checks that the rewardedVideo placement is ready and resumes at once if it is not.
 * HandleAdResultForEarningWithAds runs when the video ends; for each result it marks
 * PlayerMovement's ad checkpoint, sets normal time scale, continues Rotator, sets UI state 7 and
 * starts a coroutine that restores the player's direction.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

// Podešavanje ponašanja core igre u slučaju kada se UnityEngine.Advertisements ad pokaže ili je prekinut

public class PlayAd : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake so other code can reach this component.
    /// </summary>
    public static PlayAd instance;
    int addGemPoints;
    public int minFinished, maxFinished;
    public int minSkip, maxSkip;

    public Text debugLogText;
    public bool debug;

    public int androidGameId; //Android game id

    public int iOsGameId; //iOS game id

    public bool debugAd;

    public void Start()
    {
            // Initialization receives only androidGameId, converted to a string.
            Advertisement.Initialize(androidGameId.ToString());
    }

    public void Awake()
    {
        instance = this;
    }

    public void ShowAd()
    {

        if (Advertisement.IsReady("rewardedVideo"))
        {
            ShowOptions options = new ShowOptions();
            // The callback receives the outcome after the video closes.
            options.resultCallback = HandleAdResultForEarningWithAds;
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            // With no ad ready, play resumes without the checkpoint, time-scale and direction
            // handling done in the result callback.
            Rotator.Continue();
            UI.instance.State = 7;
        } 
    }

    private void HandleAdResultForEarningWithAds(ShowResult result)
    {
        // Finished and Skipped do the same work, except that Finished skips the debug text when
        // reverseDirection is set.
        switch (result)
        {
            case ShowResult.Finished:
                {
                    PlayerMovement.instance.adCheckPoint = true;

                    PlayerMovement.instance.rndNum = 0;
                    Time.timeScale = 1f;
                    Rotator.Continue();
                    UI.instance.State = 7;

                    // When the player is reversed, this coroutine restores direction, and the
                    // break skips the debug text below.
                    if(PlayerMovement.instance.reverseDirection == true)
                    {
                        StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterAd());
                        break;
                    }

                    PlayerMovement.instance.reverseDirection = false;
                    Rotator.SetInitialDirection();
                    // Changes only the x scale of this component's own transform and keeps y and
                    // z.
                    transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
                    // Coroutines started here run on this component, so they stop if it is
                    // disabled or destroyed.
                    StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterSeconds(3));
                    if (debug == true)
                        debugLogText.text = "Successful";
                    break;
                }
            case ShowResult.Skipped:
                {
                    PlayerMovement.instance.adCheckPoint = true;

                    PlayerMovement.instance.rndNum = 0;
                    Time.timeScale = 1f;
                    Rotator.Continue();
                    UI.instance.State = 7;

                    if (PlayerMovement.instance.reverseDirection == true)
                    {
                        StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterAd());
                    }
                    else
                    {
                        PlayerMovement.instance.reverseDirection = false;
                        Rotator.SetInitialDirection();
                        transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
                        StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterSeconds(3));
                    }
                    if (debug == true)
                        debugLogText.text = "Successful";
                    break;
                }
            // Failed still resumes play and sets the checkpoint, but leaves rndNum unchanged.
            case ShowResult.Failed:
                {
                    PlayerMovement.instance.adCheckPoint = true;

                    Time.timeScale = 1f;
                    Rotator.Continue();
                    UI.instance.State = 7;

                    Debug.Log("Is failed to play");

                    if (PlayerMovement.instance.reverseDirection == true)
                    {
                        StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterAd());
                    }
                    else
                    {
                        PlayerMovement.instance.reverseDirection = false;
                        Rotator.SetInitialDirection();
                        transform.localScale = new Vector3(0.5f, transform.localScale.y, transform.localScale.z);
                        StartCoroutine(PlayerMovement.instance.RestoreDirectionAfterSeconds(3));
                    }
                    if (debug == true)
                        debugLogText.text = "Unable to load";
                    break;
                }
        }
    }
}
