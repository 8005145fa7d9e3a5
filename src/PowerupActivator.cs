/*
 * Empty virtual hook for activating a powerup, which derived components can override.
 */
using UnityEngine;

public class PowerupActivator : MonoBehaviour
{
    public virtual void ActivatePowerup()
    {

    }
}
