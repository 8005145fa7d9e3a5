/*
 * Circles the origin at Generator's orbit speed about an axis that flips with Rotator.Direction,
 * and stops while paused.
 */
using UnityEngine;

public class OrbitMovement : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (!Rotator.Pause)
        {
            transform.RotateAround(Vector3.zero, -Rotator.Direction * Vector3.back,
                Generator.instance.OrbitSpeed * Time.smoothDeltaTime);
        }
    }
}
