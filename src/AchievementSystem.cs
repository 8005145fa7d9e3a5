/*
 * Tracks medal achievements. On Start it maps the scene's medal widgets by id and restores
 * unlocked achievements from a comma-separated id list in PlayerPrefs. CheckAchievements unlocks
 * each achievement whose rules all pass and is not yet achieved. For each one it plays one of two
 * clips through the player's audio source, shows the in-game popup for four seconds, adds the
 * reward to the out total, raises the counter and swaps the medal from locked to unlocked. It then
 * rewrites the saved id list. Awake sets the static instance before any Start runs, so other
 * scripts can reach CheckAchievements through it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementSystem : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake; if several instances exist, the last one to wake is the one used.
    /// </summary>
    public static AchievementSystem instance;



    /// <summary>
    /// Count of unlocked achievements shown in achievementsText; it is raised by loading in Start
    /// and by each new unlock in CheckAchievements.
    /// </summary>
    public int achievementsCount;
    public Text achievementsText;

    /// <summary>
    /// Maps idMedal to its MedalAction widget and is filled in Start. Every achievement's idMedal
    /// needs a matching tagged medal, because the dictionary indexer throws on a missing key.
    /// </summary>
    private Dictionary<int, MedalAction> UiMedals;
    /// <summary>
    /// Set up in the inspector; the Achieved flags on these entries are the runtime record that
    /// gets saved.
    /// </summary>
    public Achievement[] achievements;
    public AudioClip achievementSound1;

    public AudioClip achievementSound2;

    /// <summary>
    /// Popup turned on at each unlock and turned off by ShowHideAchievementsInGame.
    /// </summary>
    public GameObject AchievementsInGame;



    /// <summary>
    /// Resets the counter to zero and rewrites the label to match.
    /// </summary>
    public void InitializeAchievementsCount () {
        achievementsCount = 0;

        achievementsText.text = "Achievements: " + achievementsCount.ToString ();
    }



	private void Start () {
		InitializeAchievementsCount();

        UiMedals = new Dictionary<int, MedalAction> ();
        // Only active objects tagged Medal are found, and each one must carry a MedalAction
        // component.
        GameObject[] medalObjects = GameObject.FindGameObjectsWithTag ("Medal");
        foreach (GameObject iteratorMedal in medalObjects) {
            MedalAction medal = iteratorMedal.GetComponent<MedalAction> ();
            // Ids of 0 or below are skipped, so such widgets never link to an achievement; a
            // repeated positive id would make Add throw.
            if (medal.idMedal > 0) {
                UiMedals.Add (medal.idMedal, medal);
            }
        }

        achievementsCount = 0;
        // The saved format is ids with a trailing comma each, e.g. "3,7,". RemoveEmptyEntries
        // drops the empty piece after the last comma, which leaves ["3","7"].
        string s = PlayerPrefs.GetString ("Achievements", string.Empty);
        if (!string.IsNullOrEmpty (s)) {
            string[] ids = s.Split (new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string idMedal in ids) {
                List<Achievement> achi = new List<Achievement> (achievements);
                // Picks the configured achievement whose idMedal equals the parsed id.
                Achievement item = achi.Find (x => x.idMedal == int.Parse (idMedal));
                if (item == null) {
                    continue;
                }
                item.Achieved = true;
                MedalAction medal = UiMedals[item.idMedal];
                medal.unlockedMedal.SetActive (true);
                medal.lockedMedal.SetActive (false);
                // The counter is rebuilt from the saved list, one per stored id that names an
                // achievement.
                achievementsCount++;
            }
        }
        achievementsText.text = "Achievements: " + achievementsCount.ToString ();
    }



	/// <summary>
	/// Awake runs before any Start, so instance is set before other scripts use it in their own
	/// Start or later.
	/// </summary>
	private void Awake () {
		instance = this;
	}

    // Check status of all achievements, and give reward.
	public void CheckAchievements (out int newRewardPoints) {
        // initialize value to 0 first
        newRewardPoints = 0;

        // An achievement with an empty rules array keeps newAchieved true and unlocks on the first
        // check.
        foreach (var achievement in achievements) {
            // At first, consider newAchieved as true
            bool newAchieved = true;
            foreach (var rule in achievement.rules) {
                // If rule.Evaluate() is false, newAchieved = newAchieved && false = false;
                // Otherwise, remain as is.
                newAchieved = newAchieved && rule.Evaluate();

                // Early out - if one rule is false, whole achievement cannot be unlocked.
                if (!newAchieved) {
                    break;
                }
            }

            // if the rules are met, and it's the first time the achievement unlocked,
            // print achievement name and add reward to newRewardPoint.
            if (newAchieved && (achievement.Achieved == false)) {
                Debug.Log(string.Format("Achievement {0} achieved.", achievement.Name));
                int minNum = 0;
                int maxNum = 2; // max is exclusive: number of achievement sounds

                // The int overload of Random.Range gives 0 or 1, choosing between the two clips
                // with equal odds; both branches also show the popup.
                int rndNum = UnityEngine.Random.Range (minNum, maxNum);

                switch (rndNum) {
                    case 0:
                        PlayerMovement.instance.playerAudioSource.clip = achievementSound1;
                        PlayerMovement.instance.playerAudioSource.Play ();
                        AchievementsInGame.SetActive (true);
                        // Started by name, so the string-based StopCoroutine calls refer to the
                        // same coroutine.
                        StopCoroutine ("ShowHideAchievementsInGame");
                        StartCoroutine ("ShowHideAchievementsInGame");
                        break;
                    case 1:
                        PlayerMovement.instance.playerAudioSource.clip = achievementSound2;
                        PlayerMovement.instance.playerAudioSource.Play ();
                        AchievementsInGame.SetActive (true);
                        StopCoroutine ("ShowHideAchievementsInGame");
                        StartCoroutine ("ShowHideAchievementsInGame");
                        break;
                }

                // Rewards add up across the unlocks in one call, e.g. two new achievements worth 5
                // and 10 give newRewardPoints 15.
                newRewardPoints += achievement.reward;
                achievementsCount+= 1;
                achievementsText.text = "Achievements: " + achievementsCount.ToString ();

                // Once Achieved is set, later checks skip this achievement even while its rules
                // keep passing, so the reward is given once.
                achievement.Achieved = true;

                MedalAction medal = UiMedals[achievement.idMedal];
                medal.unlockedMedal.SetActive (true);
                medal.lockedMedal.SetActive (false);
            }
        }

        // Built from every Achieved entry, including those loaded in Start, so the saved string
        // always holds the full set; ids 3 and 7 give "3,7,".
        string achievedIds = string.Empty;
        foreach(var achievement in achievements) {
            if (achievement.Achieved == true) {
                achievedIds = achievedIds + achievement.idMedal + ',';
            }
        }
        PlayerPrefs.SetString ("Achievements", achievedIds);
    }

    /// <summary>
    /// Waits four seconds of scaled game time and then hides the popup. Each unlock stops the one
    /// before it, so the popup stays four seconds after the latest unlock.
    /// </summary>
    public IEnumerator ShowHideAchievementsInGame () {
        yield return new WaitForSeconds (4f);

        AchievementsInGame.SetActive (false);
        StopCoroutine ("ShowHideAchievementsInGame");
    }
}

/// <summary>
/// One configurable achievement: display name, medal id, unlocked flag, reward points and the rules
/// that must all pass.
/// </summary>
[System.Serializable]
public class Achievement {
    public static Achievement instanceAchievement1;

    public string Name = "New Achievement";

    /// <summary>
    /// Links this achievement to MedalAction.idMedal and to the ids saved in PlayerPrefs; it must
    /// be positive to be registered with a widget.
    /// </summary>
    public int idMedal;

    // Tells if the achievement unlocked or not.
    public bool Achieved;

    // how many achievement points given
    public int reward;

    public static int unlockId;

    [Header ("All rules must be met to activate an achievement.")]
    public AchievementRule[] rules;
}

// Define the details of an achievement by adding multiple rules.
// The rule will return true if a condition is fulfilled.
[System.Serializable]
public class AchievementRule {
    /// <summary>
    /// Chooses which game value is tested; achievementOperator chooses how it is compared with
    /// Value.
    /// </summary>
    public AchievementOperand achievementOperand;
    public AchievementOperator achievementOperator;
    [Header ("Value must be integer.")]
    public int Value;

    // this returns true if achievement achieved
    public bool Evaluate() {
        // In each case only the term whose operator matches can be true. For example, with Gems at
        // 50 and Value 50, GreaterOrEqualThan returns true and GreaterThan returns false.
        switch (achievementOperand)
        {
            case AchievementOperand.Laps:
                // Reads the static lap counter Rotator.LAP; the other cases read counters on
                // UI.instance.
                return (Rotator.LAP > Value && achievementOperator == AchievementOperator.GreaterThan) ||
                       (Rotator.LAP < Value && achievementOperator == AchievementOperator.LesserThan) ||
                       (Rotator.LAP >= Value && achievementOperator == AchievementOperator.GreaterOrEqualThan) ||
                       (Rotator.LAP <= Value && achievementOperator == AchievementOperator.LesserOrEqualThan) ||
                       (Rotator.LAP == Value && achievementOperator == AchievementOperator.EqualTo);
            case AchievementOperand.Gems:
                return (UI.instance.Gems > Value && achievementOperator == AchievementOperator.GreaterThan) ||
                       (UI.instance.Gems < Value && achievementOperator == AchievementOperator.LesserThan) ||
                       (UI.instance.Gems >= Value && achievementOperator == AchievementOperator.GreaterOrEqualThan) ||
                       (UI.instance.Gems <= Value && achievementOperator == AchievementOperator.LesserOrEqualThan) ||
                       (UI.instance.Gems == Value && achievementOperator == AchievementOperator.EqualTo);
            case AchievementOperand.Traps:
                return (UI.instance.Traps > Value && achievementOperator == AchievementOperator.GreaterThan) ||
                       (UI.instance.Traps < Value && achievementOperator == AchievementOperator.LesserThan) ||
                       (UI.instance.Traps >= Value && achievementOperator == AchievementOperator.GreaterOrEqualThan) ||
                       (UI.instance.Traps <= Value && achievementOperator == AchievementOperator.LesserOrEqualThan) ||
                       (UI.instance.Traps == Value && achievementOperator == AchievementOperator.EqualTo);
            case AchievementOperand.AsteroidsDestroyed:
                return (UI.instance.AsteroidsDestroyed > Value && achievementOperator == AchievementOperator.GreaterThan) ||
                       (UI.instance.AsteroidsDestroyed < Value && achievementOperator == AchievementOperator.LesserThan) ||
                       (UI.instance.AsteroidsDestroyed >= Value && achievementOperator == AchievementOperator.GreaterOrEqualThan) ||
                       (UI.instance.AsteroidsDestroyed <= Value && achievementOperator == AchievementOperator.LesserOrEqualThan) ||
                       (UI.instance.AsteroidsDestroyed == Value && achievementOperator == AchievementOperator.EqualTo);
            // Any operand not listed fails the rule, which blocks its achievement.
            default:
                return false;
        }
    }
}
