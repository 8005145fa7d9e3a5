/*
 * Draws four editor gizmo rays from the object's position along its local right, left, up and down
 * axes, each scale units long and in its own color, so its facing shows in the Scene view.
 */
using UnityEngine;

/// <summary>
/// Controls the debugging ability of the player movement.
/// </summary>
public class DebugPlayerMovement : MonoBehaviour {
    public float scale;
    public Color xPositiveDirection;
    public Color xNegativeDirection;
    public Color yPositiveDirection;
    public Color yNegativeDirection;

    // samples below in OnDrawGizmos uses these colors.
    public void OnDrawGizmos () {
        // Right
        Gizmos.color = xPositiveDirection;
        // TransformDirection applies rotation only, so each ray is scale world units long whatever
        // the object's scale.
        Gizmos.DrawRay (transform.position, transform.TransformDirection (Vector3.right * scale));

        // Left
        Gizmos.color = xNegativeDirection;
        Gizmos.DrawRay (transform.position, transform.TransformDirection (Vector3.left * scale));

        // Up
        Gizmos.color = yPositiveDirection;
        Gizmos.DrawRay (transform.position, transform.TransformDirection (Vector3.up * scale));

        // Down
        Gizmos.color = yNegativeDirection;
        Gizmos.DrawRay (transform.position, transform.TransformDirection (Vector3.down * scale));
    }
}
