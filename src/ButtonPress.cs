/*
 * Tracks whether a UI element is being held, so other code can poll Press. Pointer down or drag
 * sets the press and records which pointer and button did it, while up, drop or end drag clear it
 * only for that same pointer.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//Used in the GameController class to show continuous pressing
public class ButtonPress : EventTrigger
{
    public bool pressed = false;                            // This shows if Palm press is detected = press is TRUE
    int pointerId = -1;
    PointerEventData.InputButton button;

    void Update()
    {
           // Pointer id -1 is the left mouse button in Unity's input module. If its release event
           // is missed, polling the recorded mouse button clears the press.
           if(pressed && pointerId == -1 && !Input.GetMouseButton((int) button)) {
            pressed = false;
        }
        // While nothing is pressed, the id is reset so that a later event from any pointer can
        // take over.
        if(!pressed) {
            pointerId = -1;
        }
    }

    public override void OnPointerDown(PointerEventData data)
    {
        pointerId = data.pointerId;
        button = data.button;
        pressed = true;
    }

    public override void OnPointerUp(PointerEventData data)
    {
        if(pointerId == data.pointerId) {
            pressed = false;
        }
    }

    public override void OnDrag(PointerEventData data)
    {
        pointerId = data.pointerId;
        button = data.button;
        pressed = true;
    }

    public override void OnDeselect(BaseEventData data)
    {
    }

    public override void OnCancel(BaseEventData data)
    {
    }

    public override void OnDrop(PointerEventData data)
    {
        if(pointerId == data.pointerId) {
            pressed = false;
        }
    }

    public override void OnEndDrag(PointerEventData data)
    {
        if(pointerId == data.pointerId) {
            pressed = false;
        }
    }

    public bool Press
    {
        get { return pressed; }
    }

    public void UnPressOnPause()
    {
        pressed = false;
        pointerId = -1;
    }
}
