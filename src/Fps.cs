using UnityEngine;
using UnityEngine.UI;

public class Fps : MonoBehaviour
{
    float updateInterval = 0.5f;

    float accum = 0;
    float frames = 0;
    float timeleft;

    public Text text;

    void Start()
    {
        timeleft = updateInterval;
    }

    void Update()
    {
        timeleft -= Time.deltaTime;
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        // Interval ended - update GUI text and start new interval
        if (timeleft <= 0.0)
        {
            // display two fractional digits (f2 format)
            text.text = "" + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
