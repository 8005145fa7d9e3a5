/*
 * On-screen press forwards to the player's PressDown, which honours reversed controls.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MoveDownButton :MonoBehaviour, IPointerDownHandler
{

    public void OnPointerDown(PointerEventData data)
    {
        PlayerMovement.instance.PressDown();
    }
}
