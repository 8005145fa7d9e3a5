/*
 * Holds the shared orbit state as statics: the angle, a lap angle, the direction and the speed,
 * read by the player, camera and rockets. Each unpaused Update ramps speed once the idle time has
 * passed and advances the angle by speed times direction. It adds the absolute step to the lap
 * angle, so laps keep counting when the direction flips. Crossing into a new lap runs the
 * achievement check and refreshes the score.
 */
using UnityEngine;
using DG.Tweening;

public class Rotator : MonoBehaviour
{
    public static Rotator instance;
    public static float speed = 1.2f;
    /// <summary>
    /// Magnitude 2 doubles the angular rate; Direction reduces it to its sign.
    /// </summary>
    public static float direction = -2.0f;
    public static float initalDirection = -2.0f;
    public static float reverseDirection = 2.0f;
    private static float _angle;
    private static float _lapAngle;
    public float startingIdleTime;
    public float speedDelta;
    public float startSpeed = 0.5f;
    public float endSpeed = 0.5f;
    [SerializeField]
    public static bool Pause = false;

    private int previousLap;
    private static float timeOffset;

    public static float Direction
    {
        get
        {
            return direction < 0 ? -1 : 1;
        }
    }


    public static float ANGLE
    {
        get { return _angle; }
    }

    public static Vector2 AngleVector
    {
        get { return new Vector2(Mathf.Cos(_angle), Mathf.Sin(_angle)); }
    }

    /// <summary>
    /// Counts whole turns of the lap angle: 13 radians over 2π is 2.07, so lap 2.
    /// </summary>
    public static int LAP
    {
        get
        {
            return Mathf.Abs(Mathf.FloorToInt(_lapAngle / 6.2831855f));
        }
    }

    void Start()
    {
       speed = startSpeed;
       DOTween.Init();
    }

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (Pause) return;

        previousLap = LAP;
        if (Time.time - timeOffset > startingIdleTime)
        {
            SpeedUp();
        }

        _lapAngle += Mathf.Abs((Time.smoothDeltaTime * speed * direction));
        _angle += Time.smoothDeltaTime * speed * direction;



        if (LAP > previousLap)
        {
            int points;
            AchievementSystem.instance.CheckAchievements(out points);
            UI.pointsToAdd += points;
            UI.instance.UpdateScoreText();

            Generator.instance.lapStartTime = Time.time;
        }

    }

    void SpeedUp()
    {
        // Speed climbs by speedDelta per second after the idle time, capped at endSpeed; with
        // startSpeed 0.5, endSpeed 1.5 and speedDelta 0.01, 30 s gives 0.8.
        float timeSinceStart = Time.time - startingIdleTime - timeOffset;

        float t = Mathf.Min(timeSinceStart * speedDelta, endSpeed - startSpeed);
        speed = startSpeed + t;
    }

    public static void Restart()
    {
        _angle = 0f;
        _lapAngle = 0f;
        UI.instance.Gems = 0;
        UI.instance.Traps = 0;
        // Idle and ramp times are measured from this moment.
        timeOffset = Time.time;
        Generator.instance.CleanAll();
        Pause = false;
    }


    public static void Continue()
    {
            Pause = true;
            PlayerMovement.instance.radialLoader2.SetActive(true);
    }

    public static void SetReverseDirection()
    {
        direction = reverseDirection;
    }

    public static void SetInitialDirection()
    {
        direction = initalDirection;
    }
    
}
