/*
 * Spins the object about its local Z axis by angle degrees per second, stepped each physics tick.
 */
using UnityEngine;

public class ConstantLocalRotation : MonoBehaviour {
    public float angle;

    private void FixedUpdate () {
        this.transform.Rotate (Vector3.forward, angle * Time.deltaTime, Space.Self);
    }
}
