using UnityEngine;

#if UNITY_TVOS
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TV_InputModule : BaseInputModule
{
    public static float padLeftEdge = -0.98f;
    public static float padRightEdge = 0.98f;
    public static float padUpEdge = -0.98f;
    public static float padDownEdge = 0.98f;

    //---------------------------------------------------
    //	Touch Input
    //---------------------------------------------------
    Vector2 sessionMovement;
    Vector2 sessionDistance;
    Vector2 prevTouchPos;

    Vector2 buttonMovement;

    Vector2 tapAxis;

    public override bool IsModuleSupported()
    {
        return StrikeDevice.IsTV;
    }

    public override void ActivateModule()
    {
        Debug.Log("Activating TV Input Module...");

        GameObject defaultSelected = eventSystem.firstSelectedGameObject;

        if (eventSystem.currentSelectedGameObject == null)
        {
            eventSystem.SetSelectedGameObject(defaultSelected);

        }
        
    }

    override public void Process()
    {
        GameObject currentUIObject = eventSystem.currentSelectedGameObject;
        if (currentUIObject == null)
            return;

        // If the pad is being pressed (like to swing) don't process navigation events
        if (Input.GetButtonDown("tvOS Pad Click") || Input.GetButton("tvOS Pad Click"))
            return;

        if (Input.GetButtonUp("tvOS Pad Click"))
        {
            ExecuteEvents.Execute(currentUIObject, null, ExecuteEvents.submitHandler);
        }
        else if (Input.GetButtonUp("tvOS Menu"))
        {
            ExecuteEvents.ExecuteHierarchy<ITVMenuHandler>(currentUIObject, null, (x, y) => x.OnTVMenu(y));
        }
        else if (Input.GetButtonUp("tvOS PlayPause"))
        {
            ExecuteEvents.ExecuteHierarchy<ITVPlayPauseHandler>(currentUIObject, null, (x, y) => x.OnTVPlayPause(y));
        }
        else
        {
            ProcessNavigation(currentUIObject);
        }
    }

    void ProcessNavigation(GameObject currentUIObject)
    {
        if (Input.touchCount <= 0)
            return;

        var touch = Input.GetTouch(0);      // We only work off the first touch, let this be important


        switch (touch.phase)
        {
            case TouchPhase.Began:
                // Perform any startup checks 
                prevTouchPos = touch.position;

                // Reset any relevant data for this interaction
                sessionMovement = Vector2.zero;
                sessionDistance = Vector2.zero;
                buttonMovement = Vector2.zero;
                tapAxis = new Vector2(Input.GetAxisRaw("tvOS Pad Horizontal"), Input.GetAxisRaw("tvOS Pad Vertical"));
                break;
            case TouchPhase.Moved:
                // First we need to measure to see if this is a button selection attempt, we will do this by first determining if it moved
                // more than a particular distance and is therefore 'swiped' rather than tapped

                sessionDistance.x += Mathf.Abs(Input.GetAxisRaw("tvOS Pad Horizontal"));
                sessionDistance.y += Mathf.Abs(Input.GetAxisRaw("tvOS Pad Vertical"));

                if (sessionDistance.magnitude > 1.0f)
                {
                    // Check if this is our first move, we'll need the ".Began" command to be sent initially to the Standalone Input (expects IBeginDragHandler handling by UI Game Objects)
                    bool isFirstMove = Mathf.Approximately(sessionMovement.sqrMagnitude, 0f);

                    // Add up the movement in the session, we'll need this to determine what selection etc
                    sessionMovement += (touch.position - prevTouchPos);
                    buttonMovement += (touch.position - prevTouchPos);

                    // Given the movement and input, describe the input with a pointer event data.  Very similar to touch screen inputs, but this is for the Pad, so its
                    // all virtualised, including buttons
                    PointerEventData pointerEventData = new PointerEventData(eventSystem);

                    pointerEventData.position = touch.position;

                    if (isFirstMove)
                    {
                        pointerEventData.delta = Vector2.zero;
                        ExecuteEvents.Execute(currentUIObject, pointerEventData, ExecuteEvents.beginDragHandler);
                    }
                    else
                    {
                        pointerEventData.delta = touch.position - prevTouchPos;
                        ExecuteEvents.Execute(currentUIObject, pointerEventData, ExecuteEvents.dragHandler);
                    }
                    
                    ProcessSwipeMenuNavigation(currentUIObject);
                }
                break;
            case TouchPhase.Ended:
                if (sessionDistance.magnitude <= 1.0f)
                    ProcessDPadMenuNavigation(currentUIObject);
                else
                {
                    // Otherwise it has to be an end drag message
                    PointerEventData pointerEventData = new PointerEventData(eventSystem);
                    pointerEventData.position = touch.position;
                    pointerEventData.delta = touch.position - prevTouchPos;
                    ExecuteEvents.Execute(currentUIObject, pointerEventData, ExecuteEvents.endDragHandler);
                }
                break;
            default:    // Cancelled and Stationary handled
                break;
        }

        prevTouchPos = touch.position;      // Mark this position for running diffs
    }

    //----------------------------------------------------
    //	Select UI items if the user taps an edge of the touch pad
    //----------------------------------------------------
    void ProcessDPadMenuNavigation(GameObject currentUIObject)
    {
        // Create an axis based on the touch to feed into the StandaloneInputModule.Move function, we are using the raw output here because we know that the pad
        // itself won't be continuously queued
        AxisEventData axisEventData = new AxisEventData(eventSystem);
        axisEventData.moveVector = Vector2.zero;
        axisEventData.moveDir = MoveDirection.None;

        if (tapAxis.x <= padLeftEdge)
            axisEventData.moveDir = MoveDirection.Left;
        else if (tapAxis.x >= padRightEdge)
            axisEventData.moveDir = MoveDirection.Right;
        else if (tapAxis.y <= padUpEdge)
            axisEventData.moveDir = MoveDirection.Up;
        else if (tapAxis.y >= padDownEdge)
            axisEventData.moveDir = MoveDirection.Down;

        if (axisEventData.moveDir != MoveDirection.None)
        {
            ExecuteEvents.Execute(currentUIObject, axisEventData, ExecuteEvents.moveHandler);
        }
    }

    void ProcessSwipeMenuNavigation(GameObject currentUIObject)
    {
        // Create an axis based on the touch to feed into the StandaloneInputModule.Move function
        AxisEventData axisEventData = new AxisEventData(eventSystem);
        axisEventData.moveVector = sessionMovement;
        axisEventData.moveDir = MoveDirection.None;    // Just set a default value, we'll work this out below

        // determine when the sessionMovement threshold is hit for a menu item selection change
        Vector2 requiredMove = new Vector2(700.0f / 3840.0f, 350.0f / 2160.0f);
        requiredMove.x *= Screen.width;
        requiredMove.y *= Screen.height;

        // Stop the initial swipe to be an over kill on the next item
        if (buttonMovement.x < -requiredMove.x)
            axisEventData.moveDir = MoveDirection.Left;
        else if (buttonMovement.x > requiredMove.x)
            axisEventData.moveDir = MoveDirection.Right;
        else if (buttonMovement.y > requiredMove.y)
            axisEventData.moveDir = MoveDirection.Up;
        else if (buttonMovement.y < -requiredMove.y)
            axisEventData.moveDir = MoveDirection.Down;

        // We'll always send the movement event as we need to be nice and smooth, and may want to handle something like alphs shifting etc
        ExecuteEvents.Execute(currentUIObject, axisEventData, ExecuteEvents.moveHandler);

        // Stop the same event firing multiple times in the same frame if the touch input stream moves way too much in one polling session
        if (axisEventData.moveDir != MoveDirection.None)
        {
            // Check that the button was actually moved, and the threshold was exceeded
            buttonMovement = Vector3.zero;
        }
    }
}
#endif
