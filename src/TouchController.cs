/*
 * Turns FingerGestures drag and swipe events into public fields that other components poll.
 * Handlers are attached in OnEnable and detached in OnDisable, and every handler returns at once
 * while GUIController.Instance is in drawing mode. A drag that begins over a UI element sets
 * ignore_drag, so its moves leave deltaXValue alone until the drag ends. Swipes record the
 * velocity and, unless the pointer is over UI, set isSwipedRight or isSwipedLeft; nothing here
 * clears those flags.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchController : MonoBehaviour
{
    public Vector2 currentFingerPos = Vector2.zero;
    public Vector3 startPosition;

    public bool drag = false;
    public bool isSingleTap = false;
    public bool isSwipedRight = false;
    public bool isSwipedLeft = false;
    public int requiredTapCount = 1;

    public float swipeVelocity = 0;

    Vector2 oldFingerIndex = Vector2.zero;
    bool ignore_drag = false;
    /// <summary>
    /// Holds the x delta of the latest accepted drag move, and keeps that value after the drag
    /// ends.
    /// </summary>
    public float deltaXValue = -1f; // For drags 

    int dragFingerIndex = -1;

    void OnEnable()
    {
        FingerGestures.OnFingerDragBegin += FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd += FingerGestures_OnFingerDragEnd;

        FingerGestures.OnFingerSwipe += FingerGestures_OnFingerSwipe;
    }


    void OnDisable()
    {
        FingerGestures.OnFingerDragBegin -= FingerGestures_OnFingerDragBegin;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragMove;
        FingerGestures.OnFingerDragEnd -= FingerGestures_OnFingerDragEnd;

        FingerGestures.OnFingerSwipe -= FingerGestures_OnFingerSwipe;
    }


    void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {

        if (GUIController.Instance.IsInDrawingMode)
            return; 

        ignore_drag = false; 

        if (EventSystem.current.IsPointerOverGameObject())
        {
            ignore_drag = true; 
            return; 
        }
    }


    void FingerGestures_OnFingerDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {

        if (GUIController.Instance.IsInDrawingMode)
            return; 

        if (!ignore_drag)
            deltaXValue = delta.x;
    }




    void FingerGestures_OnFingerDragEnd(int fingerIndex, Vector2 fingerPos)
    {

        if (GUIController.Instance.IsInDrawingMode)
            return; 

        ignore_drag = false; 
    }


    void FingerGestures_OnFingerSwipe(int fingerIndex, Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {

        if (GUIController.Instance.IsInDrawingMode)
            return; 

        // Velocity is stored before the UI check, so a swipe over a UI element still updates
        // swipeVelocity without setting a direction flag.
        swipeVelocity = velocity;

        // Ignore if pointer over GUIElement
        if (EventSystem.current.IsPointerOverGameObject())
            return; 

        if (direction == FingerGestures.SwipeDirection.Right)
        {
            isSwipedRight = true;
        }

        if (direction == FingerGestures.SwipeDirection.Left)
        {
            isSwipedLeft = true;
        }

    }



}
