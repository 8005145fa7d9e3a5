/*
 * On-screen press forwards to the player's PressUp, which honours reversed controls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveUpButton : MonoBehaviour, IPointerDownHandler
{


    public void OnPointerDown(PointerEventData data)
    {
        PlayerMovement.instance.PressUp();
    }
}
