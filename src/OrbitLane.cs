/*
 * Draws a wire sphere of radius scale in laneColor in the editor to mark a lane.
 */
using UnityEngine;

public class OrbitLane : MonoBehaviour
{
    public float scale = 0f;
    public Color laneColor = default(Color);

    void OnDrawGizmos()
    {
        Gizmos.color = laneColor;
        Gizmos.DrawWireSphere(transform.position, scale);
    }
}
