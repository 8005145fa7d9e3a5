/*
 * Holds a spawned orbit object's angle in radians for Generator's cleanup.
 */
using UnityEngine;

public class AngleHolder : MonoBehaviour
{
    public float myAngle;
}
