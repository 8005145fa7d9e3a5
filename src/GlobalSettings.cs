/*
 * Persistent singleton holding a global speed multiplier and a clock, timeModified, that advances
 * by physics time scaled by that speed. SlowDown and SpeedUp start a coroutine that ramps speed
 * linearly over half a second. The setter raises SpeedChanged on every distinct value, so
 * listeners hear each intermediate step of a ramp. inTween blocks another change until the current
 * one finishes, including any hold and ramp back. inst() returns null once the application is
 * quitting.
 */
using System;
using System.Collections;
using UnityEngine;

public class GlobalSettings : MonoBehaviour
{
    public Material uiMat;
    public float timeModified;
    bool inTween;

    private static GlobalSettings _instance = null;
    public static bool isShuttingDown = false;
    private float _speed = 1f;
    float minSpeed = 0.33f;
    float speedTransitionDuration = 0.5f;
    public float SlowdownDuration = 5f;

    public float speed
    {
        get { return _speed; }
        set
        {
            if (value == _speed) return;
            _speed = value;
            OnSpeedChanged(new SpeedChangedEventArgs(value));
        }
    }

    public static bool IsMobile()
    {
        return true;
    }

    public static bool IsTablet()
    {
        if (Application.isEditor == true)
        {
            return false;
        }
        // Screen height in inches; for example 1920 pixels at 480 dpi gives 4, which counts as a
        // tablet.
        float width = Screen.height / Screen.dpi;
        if (width < 3.1f)
        {

            return false;
        }
        return true;
    }

    void Start()
    {
        QualitySettings.vSyncCount = 1;
        Application.targetFrameRate = 0;
    }

    void FixedUpdate()
    {
        // At speed 0.33, one second of physics steps adds about 0.33 to the clock.
        timeModified += Time.fixedDeltaTime * speed;
    }

    /// <summary>
    /// Only starts from normal speed 1 with no change running; after ramping to minSpeed it holds
    /// for duration seconds, then ramps back.
    /// </summary>
    public void SlowDown(float duration =5f)
    {
        if (speed != 1) return;
        if (inTween) return;
        StartCoroutine(DoSpeedChange(minSpeed, speed, duration));
    }

    public void SpeedUp()
    {
        if (speed != minSpeed) return;
        if (inTween) return;
        StartCoroutine(DoSpeedChange(1f, speed));
    }

    public event EventHandler<SpeedChangedEventArgs> SpeedChanged;

    IEnumerator DoSpeedChange(float target, float origSpeed, float animationDuration = 0f)
    {
        inTween = true;
        if (speedTransitionDuration != 0)
        {
            var startTime = Time.time;
            var startSpeed = speed;
            while (Time.time - startTime < speedTransitionDuration)
            {
                speed = Mathf.Lerp(startSpeed, target, (Time.time - startTime) / speedTransitionDuration);
                yield return null;
            }
        }

        speed = target;

        if (animationDuration > 0f)
        {
            yield return new WaitForSeconds(animationDuration);
            // The follow-up run ramps back to origSpeed without a hold and clears inTween when it
            // ends.
            StartCoroutine(DoSpeedChange(origSpeed, speedTransitionDuration));
        }
        else
        {
            inTween = false;
        }
    }


    protected virtual void OnSpeedChanged(SpeedChangedEventArgs e)
    {
        var handler = SpeedChanged;
        if (handler != null) handler(this, e);
    }

    public static GlobalSettings inst()
    {
        if (isShuttingDown)
        {
            return null;
        }
        if (_instance == null)
        {
            // Clones the Resources prefab named GlobalSettings and caches its component as the
            // instance.
            var settings = Instantiate(Resources.Load<GlobalSettings>("GlobalSettings"));
            _instance = settings.GetComponent<GlobalSettings>();
        }
        return _instance;
    }

    void Awake()
    {
        // Duplicates created by later scenes destroy themselves, so only the first instance
        // survives scene loads.
        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        timeModified = Time.time;
    }

    private void OnApplicationQuit()
    {
        isShuttingDown = true;
    }

    public class SpeedChangedEventArgs : EventArgs
    {
        public SpeedChangedEventArgs(float newSpeed)
        {
            newValue = newSpeed;
        }
        public float newValue { get; set; }
    }
}
