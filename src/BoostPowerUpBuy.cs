/*
 * Runs the boost shop. Buy methods spend gems to set Generator.instance.chanceBoost to 2, 3 or 4.
 * GiveAway methods grant the same values through a rewarded video, or directly when no video is
 * ready. BoostGiveAway randomly swaps one paid shop entry (ShopObjects 0 to 2) for its ad entry (3
 * to 5). After any purchase or ad, all three buttons are dimmed and disabled until ResetAllButtons
 * recomputes affordability from UI.currentGems, and the gem total is saved to PlayerPrefs "Current
 * Gems".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class BoostPowerUpBuy : MonoBehaviour {
    public static BoostPowerUpBuy instance;

    // pay for boosts
    public int payFor1oPercent;
    public int payFor2oPercent;
    public int payFor3oPercent;

    public Text buy10PercentText;
    public Text buy20PercentText;
    public Text buy30PercentText;
    public Text currentGemstext;

    public Button buy10PercentButton;
    public Button buy20PercentButton;
    public Button buy30PercentButton;

    /// <summary>
    /// Plays boostBuySound for purchases and for every ad outcome.
    /// </summary>
    public AudioSource UISoundManager;
    public AudioClip boostBuySound;

    /// <summary>
    /// Expected layout: 0, 1 and 2 are the paid 10, 20 and 30 entries, and 3, 4 and 5 are the
    /// matching ad entries, so the list needs at least six elements.
    /// </summary>
    public List<GameObject> ShopObjects;

    /// <summary>
    /// Read only by the multiple-of-5 test in BoostGiveAway.
    /// </summary>
    public int boostGiveAway;

    /// <summary>
    /// Last roll from BoostGiveAway, in the range 0 to 8.
    /// </summary>
    public int RnDBoost;

    public void Awake () {
        instance = this;
    }

    public void Start () {
    }

    public void BoostGiveAway () {
        // Acts only when boostGiveAway is a multiple of 5 (0 included), a rewarded video is ready
        // and PlayerMovement.instance.rndNum is at most 6; otherwise shop visibility is left as it
        // is.
        if ((boostGiveAway % 5) == 0 && Advertisement.IsReady("rewardedVideo") && PlayerMovement.instance.rndNum <= 6) {
            // The roll is 0 to 8. A roll of 0 to 3 swaps the 10% entry (4 chances in 9), 4 or 5
            // swaps the 20% entry, and 7 or 8 swaps the 30% entry. A roll of 6 matches no tier, so
            // all three paid entries stay shown.
            RnDBoost = UnityEngine.Random.Range (0, 9);
            // boost 10%
            if(RnDBoost <= 3) {
                ShopObjects[0].gameObject.SetActive (false);
                ShopObjects[3].gameObject.SetActive (true);
            } else {
                ShopObjects[0].gameObject.SetActive (true);
                ShopObjects[3].gameObject.SetActive (false);
            }

            // boost 20%
            if (RnDBoost > 3 && RnDBoost < 6) {
                ShopObjects[1].gameObject.SetActive (false);
                ShopObjects[4].gameObject.SetActive (true);
            } else {
                ShopObjects[1].gameObject.SetActive (true);
                ShopObjects[4].gameObject.SetActive (false);
            }

            // boost 30%
            if (RnDBoost > 6) {
                ShopObjects[2].gameObject.SetActive (false);
                ShopObjects[5].gameObject.SetActive (true);
            } else {
                ShopObjects[2].gameObject.SetActive (true);
                ShopObjects[5].gameObject.SetActive (false);
            }
        }
    }

    /// <summary>
    /// Dims each tier's label to 30% alpha and disables its Button when gems fall short. With 25
    /// gems and prices 10, 20 and 30, only the first two stay enabled.
    /// </summary>
    public void ResetAllButtons () {
        //not enough gems for +10 boost
        if (UI.currentGems < payFor1oPercent) {
            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            // Only the Button component is disabled, so the entry stays visible but does not
            // respond to clicks.
            buy10PercentButton.enabled = false;
        } else {
            buy10PercentText.color = new Color (1f, 1f, 1f, 1f); //buy text
            buy10PercentButton.enabled = true;
        }

        //not enough gems for +20 boost
        if (UI.currentGems < payFor2oPercent) {
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentButton.enabled = false;
        } else {
            buy20PercentText.color = new Color (1f, 1f, 1f, 1f); //buy text
            buy20PercentButton.enabled = true;
        }

        //not enough gems for +30 boost
        if (UI.currentGems < payFor3oPercent) {
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy30PercentButton.enabled = false;
        } else {
            buy30PercentText.color = new Color (1f, 1f, 1f, 1f); //buy text
            buy30PercentButton.enabled = true;
        }
    }

    /// <summary>
    /// Shared callback for the three GiveAway ads. Failed, Skipped and Finished get identical
    /// handling: sound, all buttons locked, paid entries restored, ad entries hidden and gems
    /// saved. The boost was set before the ad played, so the outcome does not change it.
    /// </summary>
    void HandleAdResultForEarningWithAds (ShowResult result) {
        switch(result) {
            case ShowResult.Failed:
                UISoundManager.clip = boostBuySound;
                UISoundManager.Play ();

                buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
                buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
                buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

                buy10PercentButton.enabled = false;
                buy20PercentButton.enabled = false;
                buy30PercentButton.enabled = false;

                ShopObjects[0].gameObject.SetActive (true);
                ShopObjects[1].gameObject.SetActive (true);
                ShopObjects[2].gameObject.SetActive (true);
                ShopObjects[5].gameObject.SetActive (false);
                ShopObjects[4].gameObject.SetActive (false);
                ShopObjects[3].gameObject.SetActive (false);

                // Saves the balance unchanged, since ad grants spend no gems.
                PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
                break;
            case ShowResult.Skipped:
                UISoundManager.clip = boostBuySound;
                UISoundManager.Play ();

                buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
                buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
                buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

                buy10PercentButton.enabled = false;
                buy20PercentButton.enabled = false;
                buy30PercentButton.enabled = false;

                ShopObjects[0].gameObject.SetActive (true);
                ShopObjects[1].gameObject.SetActive (true);
                ShopObjects[2].gameObject.SetActive (true);
                ShopObjects[5].gameObject.SetActive (false);
                ShopObjects[4].gameObject.SetActive (false);
                ShopObjects[3].gameObject.SetActive (false);

                PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
                break;
            case ShowResult.Finished:
                UISoundManager.clip = boostBuySound;
                UISoundManager.Play ();

                buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
                buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
                buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

                buy10PercentButton.enabled = false;
                buy20PercentButton.enabled = false;
                buy30PercentButton.enabled = false;

                ShopObjects[0].gameObject.SetActive (true);
                ShopObjects[1].gameObject.SetActive (true);
                ShopObjects[2].gameObject.SetActive (true);
                ShopObjects[5].gameObject.SetActive (false);
                ShopObjects[4].gameObject.SetActive (false);
                ShopObjects[3].gameObject.SetActive (false);

                PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
                break;
        }
    }

    /// <summary>
    /// If a video is ready, it shows with the shared callback. Otherwise the same shop reset runs
    /// at once without an ad. Both paths set chanceBoost to 2.
    /// </summary>
    public void GiveAway10Percent () {
        if (Advertisement.IsReady ("rewardedVideo")) {
            Advertisement.Show ("rewardedVideo", new ShowOptions () { resultCallback = HandleAdResultForEarningWithAds });
            // Set as soon as Show is called, not in the result callback.
            Generator.instance.chanceBoost = 2f;
        } else {
            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            ShopObjects[0].gameObject.SetActive (true);
            ShopObjects[1].gameObject.SetActive (true);
            ShopObjects[2].gameObject.SetActive (true);
            ShopObjects[5].gameObject.SetActive (false);
            ShopObjects[4].gameObject.SetActive (false);
            ShopObjects[3].gameObject.SetActive (false);

            Generator.instance.chanceBoost = 2f;

            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }

    /// <summary>
    /// Same flow as GiveAway10Percent, granting chanceBoost 3.
    /// </summary>
    public void GiveAway20Percent () {
        if (Advertisement.IsReady ("rewardedVideo")) {
            Advertisement.Show ("rewardedVideo", new ShowOptions () { resultCallback = HandleAdResultForEarningWithAds });
            Generator.instance.chanceBoost = 3f;
        } else {
            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            ShopObjects[0].gameObject.SetActive (true);
            ShopObjects[1].gameObject.SetActive (true);
            ShopObjects[2].gameObject.SetActive (true);
            ShopObjects[5].gameObject.SetActive (false);
            ShopObjects[4].gameObject.SetActive (false);
            ShopObjects[3].gameObject.SetActive (false);

            Generator.instance.chanceBoost = 3f;

            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }

    /// <summary>
    /// Same flow as GiveAway10Percent, granting chanceBoost 4.
    /// </summary>
    public void GiveAway30Percent () {
        if (Advertisement.IsReady ("rewardedVideo")) {
            Advertisement.Show ("rewardedVideo", new ShowOptions () { resultCallback = HandleAdResultForEarningWithAds });
            Generator.instance.chanceBoost = 4f;
        } else {
            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            ShopObjects[0].gameObject.SetActive (true);
            ShopObjects[1].gameObject.SetActive (true);
            ShopObjects[2].gameObject.SetActive (true);
            ShopObjects[5].gameObject.SetActive (false);
            ShopObjects[4].gameObject.SetActive (false);
            ShopObjects[3].gameObject.SetActive (false);

            Generator.instance.chanceBoost = 4f;

            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }

    /// <summary>
    /// Does nothing if gems are short. Otherwise it plays the sound, deducts the price, updates the
    /// label, locks all three buttons, sets the boost and saves. With 40 gems and a price of 15,
    /// the label and balance both become 25.
    /// </summary>
    public void Buy10Percent () {
        if(UI.currentGems >= payFor1oPercent) {
            UISoundManager.clip = boostBuySound;
            UISoundManager.Play ();

            // The label uses the same subtraction before currentGems is updated, so it already
            // shows the balance after purchase.
            currentGemstext.text = "" + (UI.currentGems - payFor1oPercent).ToString();
            UI.currentGems = UI.currentGems - payFor1oPercent;

            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            // chanceBoost is overwritten, not added to, so a later purchase replaces the earlier
            // tier.
            Generator.instance.chanceBoost = 2f;
            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }

    /// <summary>
    /// Same flow as Buy10Percent, using payFor2oPercent and chanceBoost 3.
    /// </summary>
    public void Buy20Percent () {
        if (UI.currentGems >= payFor2oPercent) {
            UISoundManager.clip = boostBuySound;
            UISoundManager.Play ();

            currentGemstext.text = "" + (UI.currentGems - payFor2oPercent).ToString ();
            UI.currentGems = UI.currentGems - payFor2oPercent;

            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            Generator.instance.chanceBoost = 3f;
            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }

    /// <summary>
    /// Same flow as Buy10Percent, using payFor3oPercent and chanceBoost 4.
    /// </summary>
    public void Buy30Percent () {
        if (UI.currentGems >= payFor3oPercent) {
            UISoundManager.clip = boostBuySound;
            UISoundManager.Play ();

            currentGemstext.text = "" + (UI.currentGems - payFor3oPercent).ToString ();
            UI.currentGems = UI.currentGems - payFor3oPercent;

            buy10PercentText.color = new Color (1f, 1f, 1f, 0.3f); //buy text
            buy20PercentText.color = new Color (1f, 1f, 1f, 0.3f);
            buy30PercentText.color = new Color (1f, 1f, 1f, 0.3f);

            buy10PercentButton.enabled = false;
            buy20PercentButton.enabled = false;
            buy30PercentButton.enabled = false;

            Generator.instance.chanceBoost = 4f;
            PlayerPrefs.SetInt ("Current Gems", UI.currentGems);
        }
    }
}
