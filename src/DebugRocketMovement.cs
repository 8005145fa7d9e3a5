/*
 * Draws one gizmo ray along the object's local right axis, scale units long, in color.
 */
using UnityEngine;

public class DebugRocketMovement : MonoBehaviour {
    public Color color;
    public float scale;

    public void OnDrawGizmos () {
        // Right
        Gizmos.color = color;
        Gizmos.DrawRay (transform.position, transform.TransformDirection (Vector3.right * scale));
    }
}
