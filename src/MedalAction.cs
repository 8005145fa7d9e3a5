/*
 * Caches a medal's two visuals in Awake, the first child as unlocked and the second as locked; at
 * least two children are needed.
 */
using UnityEngine;

public class MedalAction : MonoBehaviour
{
    public int idMedal;
    public bool isUnlocked;
    public GameObject unlockedMedal = null;
    public GameObject lockedMedal = null;

    public void Awake()
    {
        unlockedMedal = transform.GetChild(0).gameObject;
        lockedMedal = transform.GetChild(1).gameObject;
    }
}
