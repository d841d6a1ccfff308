/*
 * Turns a press, drag and release on this object's collider into an aimed shot. A press counts
 * only in Idel state, with the game unpaused, no message box open and the pointer off the UI.
 * Drags then keep updating the aim through BallManager.Drag. Release fires the shot, disables the
 * collider and moves the game to Moving. GameStateManager enables the collider again in Idel and
 * Clean.
 */
using UnityEngine;
using System.Collections.Generic;


using UnityEngine.UI;
using UnityEngine.EventSystems;    // To check pointer over the GUI 


public class SwipeDrag : SingleTon<SwipeDrag>
{
    public Vector2 endedPoint;


    List<GameObject> ballList = new List<GameObject>();

    /// <summary>
    /// Set on an accepted press and cleared on release, so drags and releases without an accepted
    /// press are ignored.
    /// </summary>
    bool isTouched = false;
    int moveTermIdx;




    float upDelayTime;

    public SwipeDrag()
    {
    }

    void OnMouseDown()
    {
        if (!EventSystem.current.IsPointerOverGameObject() &&
            !SingleTon<GameStateManager>.instance.IsPause &&
            !MessageBox.IsEnable &&
            SingleTon<GameStateManager>.instance.state == GameStateManager.G_State.Idel) { 
            isTouched = true;
        }
    }

    void OnMouseUp()
    {
        if (!EventSystem.current.IsPointerOverGameObject() &&
            !SingleTon<GameStateManager>.instance.IsPause &&
            !MessageBox.IsEnable &&
            isTouched &&
            SingleTon<GameStateManager>.instance.state == GameStateManager.G_State.Idel){
       

            isTouched = false;
            // Converted to world space with the main camera, the same way as during a drag.
            endedPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            // Drag runs with the release point first, so the shot uses the final aim.
            SingleTon<BallManager>.instance.Drag(endedPoint);
            SingleTon<BallManager>.instance.Shot();
            // Disabling the collider stops further mouse events until the next Idel.
            TouchOn(false);

            SingleTon<GameStateManager>.instance.SetState(GameStateManager.G_State.Moving);

        }
    }

    void FixedUpdate()
    {

    }

    public void OnMouseDrag()
    {
        // Unlike press and release, drag does not check the state; isTouched only becomes true in
        // Idel.
        if (!EventSystem.current.IsPointerOverGameObject() &&
            !SingleTon<GameStateManager>.instance.IsPause &&
            !MessageBox.IsEnable && 
            isTouched)
        {
 
            endedPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            SingleTon<BallManager>.instance.Drag(endedPoint);
        }
    }

    internal void TouchOn(bool b)
    {
        // Requires a Collider2D on this object, since OnMouse events fire only while it is
        // enabled.
        GetComponent<Collider2D>().enabled = b;
    }
}
