/*
 * Erases every PlayerPrefs key, including saved achievements and gems, and logs that it did.
 */
using UnityEngine;

public class DeletaALlDataPlayerPrefsUI : MonoBehaviour {
    public void DeleteAllPlayerPrefsData () {
        PlayerPrefs.DeleteAll ();
        Debug.Log ("Delete prefs ");
    }
}
