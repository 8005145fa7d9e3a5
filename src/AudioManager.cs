/*
 * Applies both toggles whenever ControllSound runs. Music is stopped and muted, or played at
 * volume 0.3. The button click plays only when the sounds toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {
    public Toggle musicToggle;
    public Toggle soundsToggle;

    public AudioSource sourceToAffect;
    public AudioClip buttonSound;

    public AudioSource UISoundManager;

    public bool isMainTheme = true;

    public void ControllSound () {
        if (musicToggle.isOn == false) {
            sourceToAffect.Stop ();
            sourceToAffect.volume = 0f;
        } else {
            // Play restarts the clip from its start, so each call with music on starts the track
            // over.
            sourceToAffect.Play ();
            sourceToAffect.volume = 0.3f;
        }



        if (soundsToggle.isOn == true) {
            UISoundManager.clip = buttonSound;
            UISoundManager.Play ();
        } else {
            UISoundManager.clip = buttonSound;
            UISoundManager.Stop ();
        }
    }
}
