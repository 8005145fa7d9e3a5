/*
 * Lets Left Alt plus 1, 2, 3 or 4 set Unity's global Time.timeScale to 1, 2, 4 or 8, checked on
 * every physics step. The scale persists after the keys are released, and if several digits are
 * held, the later check and so the higher speed wins.
 */
using UnityEngine;

public class TimeManagment : MonoBehaviour {

    static void SetTimeScaleToNormal()
    {
        Time.timeScale = 1.0f;
    }

    static void SetTimeScaleToDouble()
    {
        Time.timeScale = 2.0f;
    }

    static void SetTimeScaleToFastFowrard()
    {
        Time.timeScale = 4.0f;
    }

    static void SetTimeScaleToSuperFastForward()
    {
        Time.timeScale = 8.0f;
    }

    public void FixedUpdate()
    {

        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Alpha1))
        {
            SetTimeScaleToNormal();
        }
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Alpha2))
        {
            SetTimeScaleToDouble();
        }
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Alpha3))
        {
            SetTimeScaleToFastFowrard();
        }
        if (Input.GetKey(KeyCode.LeftAlt) && Input.GetKey(KeyCode.Alpha4))
        {
            SetTimeScaleToSuperFastForward();
        }
    }
}
