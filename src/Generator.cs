/*
 * Spawns asteroids, gems, traps and powerups on circular lanes ahead of the player and destroys
 * them once they fall far enough behind. Each unpaused frame, Update rescales the spawn intervals
 * from Rotator's current speed, then Generate decides what is due and CleanUp removes expired
 * objects. Every spawn goes through SpawnOrbitObject, which enforces one shared minimum gap
 * between spawns, records the object's angle in its AngleHolder and inserts it into a linked list
 * ordered by angle, so cleanup can stop at the first object still in range. Lap logic reads
 * Rotator.LAP and lapStartTime, which this class only reads.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pairs a powerup prefab with its spawn probability, which ChoosePowerup multiplies by chanceBoost
/// and compares with a uniform random value.
/// </summary>
[System.Serializable]
public class Powerup
{
    public GameObject powerupMaster;
    public float chance;
}

public class Generator : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so the scene is expected to hold a single Generator.
    /// </summary>
    public static Generator instance;

    [Header("Testing cheats")]
    public bool GodMode;

    [Header("Prefabs for instantiating")]
    public GameObject asteroidMaster;
    public GameObject trapMaster;
    public GameObject gemMaster;
    /// <summary>
    /// ChoosePowerup indexes this array at random each lap, so it needs at least one element.
    /// </summary>
    public Powerup[] powerups;


    [Header("Global chance boost")]
    public float chanceBoost = 1.0f;

    [Header("Tweakables")]
    public float OrbitSpeed = 10f;
    /// <summary>
    /// These two intervals and clearTimeDelta are overwritten every frame in Update, so their
    /// inspector values serve only as the starting values captured in Start.
    /// </summary>
    public float TimeBetweenAsteroidSpawns = 0.8f;
    public float TimeBetweenGemSpawns = 0.5f;
    public int FirstTrapLap = 5;
    public int SecondTrapLap = 7;
    /// <summary>
    /// Divisor for the end-of-range values: with 3, a 0.8 s interval shrinks to about 0.267 s at
    /// Rotator's end speed.
    /// </summary>
    public float timeStepFactor = 3f;
    float timeBetweenAsteroidSpawnsStart;
    float timeBetweenAsteroidSpawnsEnd;
    float timeBetweenGemSpawnsStart;
    float timeBetweenGemSpawnsEnd;
    float clearTimeDeltaStart;
    float clearTimeDeltaEnd;
    /// <summary>
    /// speedRange and speedOffset map Rotator.speed to 0 at startSpeed and 1 at endSpeed.
    /// </summary>
    float speedRange;
    float speedOffset;
    /// <summary>
    /// A spread of plus or minus 5.625 degrees, stored in radians, added only when SpawnOrbitObject
    /// is called with useVariation.
    /// </summary>
    float AngleVariationMin = -5.625f * Mathf.Deg2Rad;
    float AngleVariationMax = 5.625f * Mathf.Deg2Rad;
    /// <summary>
    /// Seconds after ResetTime during which Generate spawns nothing.
    /// </summary>
    public float noSpawnDuration = 1f;
    /// <summary>
    /// How far ahead of the player objects spawn and how far behind they must fall before CleanUp
    /// removes them, in radians.
    /// </summary>
    public float spawnAngleDelta = 120.0f * Mathf.Deg2Rad;
    /// <summary>
    /// Minimum seconds between any two spawns of any kind, and also the unit for the random powerup
    /// and trap delays.
    /// </summary>
    public float clearTimeDelta = 0.2f;
    public float beginIdleTime = 3.3f;

    //runtime variables
    LinkedList<AngleHolder> orbitObjectList = new LinkedList<AngleHolder>();
    /// <summary>
    /// Holds entries to remove after a walk, because the list cannot be changed while it is being
    /// traversed.
    /// </summary>
    List<AngleHolder> tmpForDeletion = new List<AngleHolder>();
    float lastAsteroidSpawnedTime = 0.0f;
    float lastGemSpawnedTime = 0.0f;
    /// <summary>
    /// Lap numbers of the last trap spawn, powerup roll and powerup spawn; comparing each with
    /// Rotator.LAP limits that action to once per lap.
    /// </summary>
    int lastTrapSpawnedLap = 0;
    int lastPowerupChoiceLap = 0;
    int lastPowerupSpawnedLap = 0;
    float lastSpawnTime = 0.0f;
    float newGameTime = 0.0f;
    public float lapStartTime;
    /// <summary>
    /// The integer Random.Range excludes its upper bound, so delays are 1 to 9 multiples of
    /// clearTimeDelta, e.g. 0.2 to 1.8 s at 0.2.
    /// </summary>
    int maxDelayUnits = 10;
    float trapDelay;
    float powerupDelay;
    Powerup spawnPowerup;

    void Awake()
    {
        instance = this;
        // Runs with the inspector clearTimeDelta, before Start captures the interval ranges.
        ResetTime();
    }

    // Use this for initialization
    void Start()
    {
        timeBetweenAsteroidSpawnsStart = TimeBetweenAsteroidSpawns;
        timeBetweenAsteroidSpawnsEnd = TimeBetweenAsteroidSpawns / timeStepFactor;
        timeBetweenGemSpawnsStart = TimeBetweenGemSpawns;
        timeBetweenGemSpawnsEnd = TimeBetweenGemSpawns / timeStepFactor;
        clearTimeDeltaStart = clearTimeDelta;
        clearTimeDeltaEnd = clearTimeDelta / timeStepFactor;
        // Requires Rotator.instance to be set before this Start runs.
        speedRange = Rotator.instance.endSpeed - Rotator.instance.startSpeed;
        speedOffset = Rotator.instance.startSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.G))
        {
            if (GodMode == false)
                GodMode = true;
            else
                GodMode = false;
        }

        // While paused, nothing spawns and nothing is cleaned up.
        if (Rotator.Pause == true)
            return;

        // Mathf.Lerp clamps factor to 0..1; halfway between start and end speed, a 0.8 s asteroid
        // interval with factor 3 becomes about 0.533 s.
        float factor = (Rotator.speed - speedOffset) / speedRange;
        TimeBetweenAsteroidSpawns = Mathf.Lerp(timeBetweenAsteroidSpawnsStart, timeBetweenAsteroidSpawnsEnd, factor);
        TimeBetweenGemSpawns = Mathf.Lerp(timeBetweenGemSpawnsStart, timeBetweenGemSpawnsEnd, factor);
        clearTimeDelta = Mathf.Lerp(clearTimeDeltaStart, clearTimeDeltaEnd, factor);

        Generate();
        CleanUp();
    }

    public void ResetTime()
    {
        // Restarts the no-spawn window and rolls fresh powerup and trap delays; the lap counters
        // are left unchanged.
        newGameTime = Time.time;
        powerupDelay = Random.Range(1, maxDelayUnits) * clearTimeDelta;
        trapDelay = Random.Range(1, maxDelayUnits) * clearTimeDelta;
    }

    /// <summary>
    /// The check order sets priority: once one spawn succeeds, lastSpawnTime equals Time.time and
    /// the clearTimeDelta check blocks every later spawn in that frame, so a powerup wins over a
    /// trap, a trap over an asteroid and an asteroid over a gem.
    /// </summary>
    void Generate()
    {
        if (Time.time - newGameTime < noSpawnDuration)
            return;

        //check if we are in new lap, and choose a powerup, if any
        if (Rotator.LAP != lastPowerupChoiceLap)
            ChoosePowerup();

        //check if we are in new lap, in which we want to spawn a powerup
        if (Rotator.LAP != lastPowerupSpawnedLap &&
            Time.time - lapStartTime > powerupDelay)
        {
            SpawnPowerups();
        }

        //check if we are in the new lap, in which we want to spawn a trap
        if (Rotator.LAP != lastTrapSpawnedLap
            && (Rotator.LAP == FirstTrapLap || Rotator.LAP >= SecondTrapLap)
            && Time.time - lapStartTime > trapDelay)
        {
            // Traps appear only in FirstTrapLap and in every lap from SecondTrapLap on, e.g. laps
            // 5, 7, 8, 9 and later with the defaults.
            SpawnTrap();
        }

        //regular asteroid
        if (Time.time - lastAsteroidSpawnedTime > TimeBetweenAsteroidSpawns)
        {
            // The asteroid and gem timers advance only when a spawn succeeds, so a spawn blocked
            // by the shared gap is retried on the next frame.
            SpawnAsteroid();
        }

        //regular gem
        if (Time.time - lastGemSpawnedTime > TimeBetweenGemSpawns)
        {
            SpawnGem();
        }
    }

    void SpawnPowerups()
    {
        // Null when this lap's roll gave no powerup or when it has already spawned; the lap is
        // recorded only on success, so a blocked powerup is retried.
        if (spawnPowerup != null)
        {
            if (SpawnOrbitObject(spawnPowerup.powerupMaster))
            {
                spawnPowerup = null;
                lastPowerupSpawnedLap = Rotator.LAP;
            }
        }
    }

    void ChoosePowerup()
    {
        // Records the lap first so the roll happens once per lap, then rerolls the delay, which is
        // measured from lapStartTime.
        lastPowerupChoiceLap = Rotator.LAP;
        powerupDelay = Random.Range(1, maxDelayUnits) * clearTimeDelta;
        spawnPowerup = null;

        int rndPowerup = Random.Range(0, powerups.Length);
        Powerup p = powerups[rndPowerup];

        // E.g. chance 0.25 with chanceBoost 2 gives about a 50% chance that the picked powerup
        // spawns this lap.
        if (Random.value < p.chance * chanceBoost)
            spawnPowerup = p;


    }

    float RandomHeight()
    {
        // Each of the three lane radii is picked with about one-third probability; the value
        // becomes the spawn radius.
        float rand = Random.Range(0f, 1f);
        if (rand < 0.33333f)
            return PlayerMovement.HEIGHTLow;
        else if (rand < 0.6666f)
            return PlayerMovement.HEIGHTHigh;
        else
            return PlayerMovement.HEIGHTMiddle;
    }

    string RandomTrapKind()
    {
        // The returned name becomes the trap's Unity tag, so each name must be defined in the
        // project's tag list.
        float rand = Random.Range(0f, 1f);

        if (rand < 0.33333f)
            return "ReverseDirection";
        else if (rand < 0.6666f)
            return "ReverseControls";
        else
            return "ReverseVertical";
    }

    void SpawnAsteroid()
    {
        if (SpawnOrbitObject(asteroidMaster))
            lastAsteroidSpawnedTime = Time.time;
    }

    void SpawnTrap()
    {
        if (SpawnOrbitObject(trapMaster, false, RandomTrapKind()))
        {
            // Rolls a new delay for the next trap lap.
            trapDelay = Random.Range(1, maxDelayUnits) * clearTimeDelta;
            lastTrapSpawnedLap = Rotator.LAP;
        }

    }

    void SpawnGem()
    {
        if (SpawnOrbitObject(gemMaster))
            lastGemSpawnedTime = Time.time;
    }

    bool SpawnOrbitObject(GameObject prefab, bool useVariation = false, string tag = "")
    {
        // One gap check shared by every spawn kind; returning false lets the callers keep their
        // timers and retry.
        if (Time.time - lastSpawnTime < clearTimeDelta)
            return false;
        lastSpawnTime = Time.time;

        // Places the object spawnAngleDelta ahead along Rotator.Direction, e.g. ANGLE 1.0 rad,
        // direction 1 and 120 degrees give about 3.094 rad.
        float angle = Rotator.ANGLE + Rotator.Direction * spawnAngleDelta + (useVariation ? RandomAngleVariation() : 0f);

        // A unit-circle point at the angle, scaled to the lane radius, with z left at 0.
        Vector3 pos = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        pos *= RandomHeight();

        GameObject go = Instantiate(prefab);

        go.transform.position = pos;
        // Turning by the angle minus 90 degrees points the object's local up axis away from the
        // centre.
        go.transform.Rotate(0f, 0f, angle * Mathf.Rad2Deg - 90f); //sa -90 radi

        // Every prefab passed here must carry an AngleHolder.
        AngleHolder ah = go.GetComponent<AngleHolder>();
        ah.myAngle = angle;

        if (!string.IsNullOrEmpty(tag))
            go.tag = tag;

        // The insertion end depends on direction, so the list runs from the oldest object at the
        // end CleanUp starts from to the newest at the other.
        if (Rotator.Direction == -1f)
            orbitObjectList.AddLast(ah);
        else
            orbitObjectList.AddFirst(ah);

        return true;
    }

    float RandomAngleVariation()
    {
        return Random.Range(AngleVariationMin, AngleVariationMax);
    }

    /// <summary>
    /// Walks from the oldest end and stops at the first object still within spawnAngleDelta behind
    /// the player, relying on the list order; e.g. with direction 1, ANGLE 5.0 rad and 120 degrees,
    /// objects below about 2.906 rad are destroyed.
    /// </summary>
    void CleanUp()
    {
        tmpForDeletion.Clear();

        if (Rotator.Direction == -1f)
        {
            for (LinkedListNode<AngleHolder> ah = orbitObjectList.First; ah != null; ah = ah.Next)
            {
                if ((Rotator.ANGLE + spawnAngleDelta) < ah.Value.myAngle)
                {
                    // Destroy takes effect at the end of the frame; the list entry is removed
                    // separately below.
                    Destroy(ah.Value.gameObject);
                    tmpForDeletion.Add(ah.Value);
                }
                else
                    break;
            }
        }
        else
        {
            for (LinkedListNode<AngleHolder> ah = orbitObjectList.Last; ah != null; ah = ah.Previous)
            {
                if ((Rotator.ANGLE - spawnAngleDelta) > ah.Value.myAngle)
                {
                    Destroy(ah.Value.gameObject);
                    tmpForDeletion.Add(ah.Value);
                }
                else
                    break;
            }
        }

        // Removal waits until after the walk because removing a node clears its Next and Previous
        // links.
        foreach (AngleHolder ah in tmpForDeletion)
        {
            orbitObjectList.Remove(ah);
        }
    }

    //this is called if player died
    public void CleanAll()
    {
        tmpForDeletion.Clear();

        // Entries are collected first because changing a LinkedList during foreach throws.
        foreach (AngleHolder ah in orbitObjectList)
        {
            Destroy(ah.gameObject);
            tmpForDeletion.Add(ah);
        }

        foreach (AngleHolder ah in tmpForDeletion)
        {
            orbitObjectList.Remove(ah);
        }
    }
}
