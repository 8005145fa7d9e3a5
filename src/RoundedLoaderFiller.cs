/*
 * Runs a countdown that fills a radial image, shows the remaining whole seconds and then hides
 * itself. Hiding triggers OnDisable, which unpauses Rotator and sets UI state 7 when
 * continueToPlay is set, or sets UI state 2 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundedLoaderFiller : MonoBehaviour
{
    public bool continueToPlay = false;
    public Image roundedLoader = null;
    public Text timerText = null;
    public float time;
    public float inTime;
    public float step;

    public bool start = false;

    void Start()
    {
        start = true;
        inTime = time;
    }

    public void Update()
    {
        if (start)
        {
            if (roundedLoader.fillAmount <= 1  && inTime > 0)
            {
                // Fill grows by step per second, e.g. time 5 and step 0.2 add a full 1.0 of fill
                // over the countdown.
                roundedLoader.fillAmount += step * 1f * Time.deltaTime;
                inTime -= 1f * Time.deltaTime;
                timerText.text = "" + Mathf.RoundToInt(inTime).ToString();
            }
            if (inTime < 0)
            {
                inTime = time;
                roundedLoader.fillAmount = 0.0f;
                this.gameObject.SetActive(false);
            }
        }
    }

    public void OnDisable ()
    {
        if(continueToPlay == true)
        {
            inTime = time;
            UI.instance.State = 7;
            Rotator.Pause = false;
            this.gameObject.SetActive(false);
        }
        else
        {
            inTime = time;
            UI.instance.State = 2;
            this.gameObject.SetActive(false);  
        }
    }
}
