/*
 * Forwards mouse-down clicks on this object to the assigned rabbit controller, if one is set.
 */
using UnityEngine;

public class RabbitTouchReceiver : MonoBehaviour
{
    public RabbitController controller;
    
    void OnMouseDown()
    {
        if(controller != null)
            controller.RabbitTouch();
    }
}
