/*
 * Switches which of two joystick objects is shown: the right one starts active, and each public
 * button handler activates one side and deactivates the other, first playing the button click when
 * the sound toggle is on.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualJoystickPosition : MonoBehaviour
{
    public GameObject leftJoystick;
    public GameObject rightJoystick;

    public AudioSource UISoundManager;
    public AudioClip buttonSound;

    public Toggle soundsTogle;

    // Use this for initialization
    void Start()
    {
        leftJoystick.SetActive(false);
        rightJoystick.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void LeftVirtualJoystick()
    {
        if (soundsTogle.isOn == true)
        {
            UISoundManager.clip = buttonSound;
            UISoundManager.Play();
        }

        // Setting both sides on every call leaves exactly one joystick active.
        leftJoystick.SetActive(true);
        rightJoystick.SetActive(false);
    }

    public void RightVirtualJoystick()
    {
        if (soundsTogle.isOn == true)
        {
            UISoundManager.clip = buttonSound;
            UISoundManager.Play();
        }

        leftJoystick.SetActive(false);
        rightJoystick.SetActive(true);
    }


}
