/*
 * Runs the scene's on-screen controls and camera navigation. Arrow buttons, keys, mouse swipes and
 * scroll-wheel gestures move the camera between neighbouring entries of CameraPositions. A double
 * click toggles a half-size zoom in which the camera is dragged freely inside clamped bounds.
 * Update routes each frame to double-click detection, then to dragging when zoomed or swiping when
 * not, and it arms scroll handling for OnGUI. Swipe and scroll share initialCameraPosition, the
 * move flags and pauseTouch. The file also fades in the counter, runs a timer that reveals the
 * help button, and handles completion, promo, menu and help scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ProCamera2D = Com.LuisPedroFonseca.ProCamera2D;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts can use it only after this component has woken; if a
    /// second instance wakes later, it replaces this one.
    /// </summary>
    public static UIController instance;

    [Header("Cheats")]
    public bool enableCheatButton;

    [Header("Properties")]
    public VirtualInputModule virtualInputModule;
    public StandaloneInputModule standaloneInputModule;
    public Button leftButton;
    public Button rightButton;
    public Button downButton;
    public Button topButton;
    public Button closeButton;
    public Button completedButton;
    public RuntimeAnimatorController normalButtonAnimator;
    public RuntimeAnimatorController activeButtonAnimator;
    public GameObject promoPanel;

    public CanvasGroup counter;
    public Text counterLabel;
    public Image counterIcon;

    public Button helpButton;
    public Button cheatButton;

    public GameObject doubleClickHelp;
    /// <summary>
    /// Seconds counted up in Update while helpCounterActive is set. Once the count passes
    /// helpDuration, ShowHelp runs once and the timer stops.
    /// </summary>
    float helpCounter;
    bool helpCounterActive;
    public GameObject appleTVControllerLeft;
    public GameObject appleTVControllerRight;
    public HiddenObjectType tutorialLevel;
    public GameObject appleTVMenuHelp;
    float helpDuration = 45;
    public float orthoZoomSpeed = 0.01f;
    public float minCameraSize = 2.5f;
    /// <summary>
    /// World units per second for arrow or WASD panning while zoomed; with 1 at 60 frames per
    /// second, each frame moves the camera about 0.017 units.
    /// </summary>
    public float keyboardDragSpeed = 1;

    public Vector3 cameraTarget;

    /// <summary>
    /// World point under the pointer when a drag, swipe or zoom began. It is built from the screen
    /// position with z set to 10 before ScreenToWorldPoint.
    /// </summary>
    Vector3 initialPosition;
    /// <summary>
    /// Camera position when a swipe or scroll began. A move of more than 3 units away from it
    /// triggers a move to a neighbouring position.
    /// </summary>
    Vector2 initialCameraPosition;
    Vector3 mousePosition;
    /// <summary>
    /// The four move flags say which directions the current swipe or scroll may push the camera.
    /// They are set once the gesture's axis is decided, only for directions whose button is active,
    /// and they are cleared when the gesture ends.
    /// </summary>
    bool moveUp;
    bool moveDown;
    bool moveRight;
    bool moveLeft;

    /// <summary>
    /// Set once a gesture has triggered a neighbour move. It blocks further triggers in the same
    /// gesture and stops the end of the gesture from snapping the camera back.
    /// </summary>
    bool pauseTouch;
    float defaultCameraSize;

    public bool dragging;
    bool swiping;
    bool directionDecided;
    /// <summary>
    /// Cleared at the start of every Update and set only when the frame was neither a double click
    /// nor zoomed, so OnGUI handles the scroll wheel only in those frames.
    /// </summary>
    bool updateMouseScroll;
    bool mouseScrollStarted;
    bool mouseScrollDirectionDecided;
    Vector2 mouseScrollDelta;
    /// <summary>
    /// Seconds since the last scroll-wheel event; Update ends the scroll once this passes 0.1.
    /// </summary>
    float mouseScrollCounter;
    /// <summary>
    /// Axis values sampled when a touch begins, ends or is cancelled; UpdateTVOSInput measures a
    /// click against this baseline.
    /// </summary>
    Vector2 virtualTouchDelta;

    /// <summary>
    /// Seconds since the last mouse press; DetectDoubleClick compares it with 0.2.
    /// </summary>
    public float doubleClickCounter;
    public bool zoomed;
    /// <summary>
    /// Zoom bounds, computed in ToggleZoom and used to clamp every zoomed move. screenY is the
    /// world height of the area the zoomed view may cover.
    /// </summary>
    float screenX;
    float minX;
    float maxX;
    float minY;
    float maxY;
    float screenY = 10.8f;
    float vertExtent;
    float horzExtent;

    public AnimationCurve foundAnimationCurve;
    public AudioClip audioBackToMenuCompleted;
    public AudioClip audioBackToMenuUncompleted;

    void Awake()
    {
        instance = this;

        // Hides both controller hint objects and builds the move buttons for the starting camera
        // index. The ignore flag keeps the first-run button highlight from being cleared and saved
        // at load.
        appleTVControllerRight.SetActive(false);
        appleTVControllerLeft.SetActive(false);
        UpdateMoveButtons(ignoreCameraWasNotChanged: true);

        promoPanel.SetActive(false);

        // On a save whose help is not yet completed, the counter fades in and the help button
        // appears at once. The flag is then cleared in memory; this method makes no Save call.
        if (!SaveManager.data.helpSystem.helpNotCompleted)
            HideCounterAndHelp();
        else
        {
            ShowCounterAndHelp();
            ShowHelp();
            SaveManager.data.helpSystem.helpNotCompleted = false;
        }

        cheatButton.gameObject.SetActive(enableCheatButton);
        doubleClickHelp.gameObject.SetActive(false);

        // Starts with the standalone input module active and the virtual one off.
        virtualInputModule.enabled = false;
        standaloneInputModule.enabled = true;

        appleTVMenuHelp.SetActive(false);

        // Until the player first changes the camera, all four buttons use the active animator. The
        // first UpdateMoveButtons call without the ignore flag switches them back.
        if (SaveManager.data.cameraWasNotChanged)
        {
            leftButton.animator.runtimeAnimatorController = activeButtonAnimator;
            rightButton.animator.runtimeAnimatorController = activeButtonAnimator;
            topButton.animator.runtimeAnimatorController = activeButtonAnimator;
            downButton.animator.runtimeAnimatorController = activeButtonAnimator;
        }

        completedButton.gameObject.SetActive(false);

        // In the WebGL demo both the close and completed buttons stay hidden; SceneCompleted shows
        // the promo panel instead.
        if(QuestController.Instance.webGlDemo)
        {
            closeButton.gameObject.SetActive(false);
            completedButton.gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Captured once. ToggleZoom halves this size to zoom in and restores it to zoom out.
        defaultCameraSize = ProCamera2D.ProCamera2D.Instance.GameCamera.orthographicSize;
    }

    /// <summary>
    /// Requests a move to the current cameraIndex again. A swipe or scroll that ends below the
    /// threshold uses this to return the camera to where it started.
    /// </summary>
    void MoveCameraBack()
    {
        GameController.Instance.MoveCamera(GameController.Instance.cameraIndex, true);
    }

    /// <summary>
    /// Looks up the current position's left neighbour, passes its index in the list to
    /// GameController, then rebuilds the buttons for whatever cameraIndex is afterwards. Buttons,
    /// keys and the tvOS path call this only while leftButton is active, which requires a non-null
    /// neighbour.
    /// </summary>
    public void MoveCameraLeft()
    {
        GameController.Instance.MoveCamera(CameraPositions.Instance.cameraPositions.IndexOf(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionLeft), false);
        UpdateMoveButtons();
    }

    public void MoveCameraRight()
    {
        GameController.Instance.MoveCamera(CameraPositions.Instance.cameraPositions.IndexOf(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionRight), false);
        UpdateMoveButtons();
    }

    public void MoveCameraTop()
    {
        GameController.Instance.MoveCamera(CameraPositions.Instance.cameraPositions.IndexOf(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionTop), false);
        UpdateMoveButtons();
    }

    public void MoveCameraDown()
    {
        GameController.Instance.MoveCamera(CameraPositions.Instance.cameraPositions.IndexOf(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionDown), false);
        UpdateMoveButtons();
    }

    /// <summary>
    /// Hides all four buttons and then shows only those whose neighbour is set, so the visible
    /// buttons always match the current position. The first call without the ignore flag on a save
    /// whose camera was never changed resets the animators and saves that fact once. While zoomed,
    /// every button stays hidden.
    /// </summary>
    public void UpdateMoveButtons(bool ignoreCameraWasNotChanged = false)
    {
        leftButton.gameObject.SetActive(false);
        rightButton.gameObject.SetActive(false);
        topButton.gameObject.SetActive(false);
        downButton.gameObject.SetActive(false);

        if (SaveManager.data.cameraWasNotChanged && !ignoreCameraWasNotChanged)
        {
            leftButton.animator.runtimeAnimatorController = normalButtonAnimator;
            rightButton.animator.runtimeAnimatorController = normalButtonAnimator;
            topButton.animator.runtimeAnimatorController = normalButtonAnimator;
            downButton.animator.runtimeAnimatorController = normalButtonAnimator;

            SaveManager.data.cameraWasNotChanged = false;
            SaveManager.Save();
        }

        if (zoomed) return;

        if (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionLeft != null) {
            leftButton.gameObject.SetActive(true);
		}
        if (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionRight != null) {
            rightButton.gameObject.SetActive(true);
        }
        if (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionTop != null) {
            topButton.gameObject.SetActive(true);
        }
        if (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].positionDown != null) {
            downButton.gameObject.SetActive(true);
        }
    }

    public void OpenMenu()
    {
        // The close button is hidden only by SceneCompleted or in the WebGL demo, so a visible
        // close button selects the uncompleted sound.
        if (closeButton.gameObject.activeSelf) MenuController.PlayClip(audioBackToMenuUncompleted);
        else MenuController.PlayClip(audioBackToMenuCompleted);
        Quest quest = QuestController.Instance.GetQuest(SaveManager.data.currentAnimal);
        // Reports the achievement only for a completed quest whose ID is not "NONE".
        if (quest != null && quest.completed && quest.type.achievementID != "NONE") AchievementManager.ReportAchievement(quest.type.achievementID);
        AutoFade.LoadLevel("menu", 0.3f, 0.3f, Color.black);
    }

    /// <summary>
    /// Rated and declined both mark the app as rated; remind leaves the flag as it is. Every result
    /// saves and then loads the menu.
    /// </summary>
    void OnRatePopUpClose(MNDialogResult result)
    {
        //parse the result
        switch (result)
        {
            case MNDialogResult.RATED:
                Debug.Log("Rate Option picked");
                SaveManager.data.appRated = true;
                break;

            case MNDialogResult.REMIND:
                Debug.Log("Remind Option picked");
                break;

            case MNDialogResult.DECLINED:
                Debug.Log("Declined Option picked");
                SaveManager.data.appRated = true;
                break;
        }

        SaveManager.Save();
        AutoFade.LoadLevel("menu", 0.3f, 0.3f, Color.black);
    }

    void Update()
    {
        // The order matters: a double-click frame skips dragging and swiping, so the second press
        // is spent only on the zoom toggle.
        updateMouseScroll = false;

        if (DetectDoubleClick()) ToggleZoom();
        else
        {
            if (zoomed) UpdateDragging();
            else
            {
                UpdateSwiping();
                updateMouseScroll = true;
            }
        }

        if (helpCounterActive)
        {
            helpCounter += Time.deltaTime;

            if (helpCounter > helpDuration)
            {
                helpCounterActive = false;
                ShowHelp();
            }
        }

        // The counter grows every frame and OnGUI resets it on each wheel event, so a scroll ends
        // 0.1 seconds after its last event.
        mouseScrollCounter += Time.deltaTime;
        if (mouseScrollCounter > 0.1f && mouseScrollStarted)
            EndMouseScrolling();

        // KeyboardControl runs even while zoomed, but the buttons are hidden then, so WASD and
        // arrow keys only pan inside UpdateDragging.
        KeyboardControl();
        if (Input.GetKeyDown(KeyCode.Escape)) OpenMenu();
    }

    /// <summary>
    /// Handles remote input. A click counts only if the axes moved less than 0.3 since the touch
    /// baseline. It then picks a direction when one axis is past 0.8 and the other is under 0.5;
    /// for example, Horizontal -0.9 with Vertical 0.2 moves left, if the left button is active.
    /// </summary>
    void UpdateTVOSInput()
    {
        if (Input.touches.Length > 0)
        {
            if (Input.touches[0].phase == TouchPhase.Began || Input.touches[0].phase == TouchPhase.Canceled || Input.touches[0].phase == TouchPhase.Ended)
                virtualTouchDelta = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }

        if (Input.GetButtonDown("VirtualMouseClick"))
        {
            if ((new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical")) - virtualTouchDelta).magnitude < 0.3f)
            {
                if (Input.GetAxis("Horizontal") < -0.8f && Mathf.Abs(Input.GetAxis("Vertical")) < 0.5f && leftButton.gameObject.activeSelf) MoveCameraLeft();
                else if (Input.GetAxis("Horizontal") > 0.8f && Mathf.Abs(Input.GetAxis("Vertical")) < 0.5f && rightButton.gameObject.activeSelf) MoveCameraRight();
                else if (Input.GetAxis("Vertical") > 0.8f && Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f && topButton.gameObject.activeSelf) MoveCameraTop();
                else if (Input.GetAxis("Vertical") < -0.8f && Mathf.Abs(Input.GetAxis("Horizontal")) < 0.5f && downButton.gameObject.activeSelf) MoveCameraDown();
            }
        }

        if (Input.GetButtonDown("Pause")) OpenMenu();
    }

    /// <summary>
    /// Each key works only while its button is active, so directions with no neighbour, and all
    /// directions while zoomed, ignore keys.
    /// </summary>
    void KeyboardControl()
    {
        if (leftButton.gameObject.activeSelf)
            if (Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow)) MoveCameraLeft();
        if (rightButton.gameObject.activeSelf)
            if (Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow)) MoveCameraRight();
        if (topButton.gameObject.activeSelf)
            if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow)) MoveCameraTop();
        if (downButton.gameObject.activeSelf)
            if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow)) MoveCameraDown();
    }

    /// <summary>
    /// Works as a double-click detector. The count includes this frame's time before the press is
    /// tested. Example: a press at 0 s resets the count to 0. A press at 0.15 s finds 0.15 &lt;
    /// 0.2, returns true and sets the count to 0.2. A third press soon after then finds at least
    /// 0.2 and only resets.
    /// </summary>
    bool DetectDoubleClick()
    {
        // While the double-click help overlay is shown, detection is off until
        // CloseDoubleClickHelp hides it.
        if (doubleClickHelp.activeInHierarchy)
            return false;

        doubleClickCounter += Time.deltaTime;

        if (Input.GetMouseButtonDown(0))
        {
            if (doubleClickCounter < 0.2f)
            {
                doubleClickCounter = 0.2f;
                return true;
            }
            else
                doubleClickCounter = 0;
        }

        return false;
    }

    public void ToggleZoom()
    {
        // Zooming in is allowed only after the camera has settled within 0.1 units of its current
        // position, because the bounds are computed from that position. Zooming out is always
        // allowed.
        if (!zoomed && Vector2.Distance(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform.position, ProCamera2D.ProCamera2D.Instance.transform.position) > 0.1f)
            return;

        zoomed = !zoomed;
        UpdateMoveButtons(ignoreCameraWasNotChanged: true);

        if (zoomed)
        {
            // Clears the camera targets so the camera no longer pulls toward its position, which
            // lets the zoomed view be moved directly.
            ProCamera2D.ProCamera2D.Instance.CameraTargets.Clear();
            ProCamera2D.ProCamera2D.Instance.GameCamera.orthographicSize = defaultCameraSize * 0.5f;

            screenX = screenY * ProCamera2D.ProCamera2D.Instance.GameCamera.aspect;

            vertExtent = ProCamera2D.ProCamera2D.Instance.GameCamera.orthographicSize;
            horzExtent = vertExtent * Screen.width / Screen.height;

            // For example, with a restored size of 5.4, the zoomed vertExtent is 2.7 and screenY
            // is 10.8. That gives minY = centre - 2.7 and maxY = centre + 2.7, so the half-size
            // view stays inside the full-size area.
            minX = (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform.position.x + (horzExtent - screenX / 2f));
            maxX = (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform.position.x + (screenX / 2f - horzExtent));
            minY = (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform.position.y + (vertExtent - screenY / 2f));
            maxY = (CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform.position.y + (screenY / 2f - vertExtent));

            // Centres the zoomed view on the clicked world point, clamped into the bounds.
            initialPosition = Input.mousePosition;
            initialPosition.z = 10;
            initialPosition = ProCamera2D.ProCamera2D.Instance.GameCamera.ScreenToWorldPoint(initialPosition);

            Vector3 clampedPosition = initialPosition;
            clampedPosition.x = Mathf.Clamp(clampedPosition.x, minX, maxX);
            clampedPosition.y = Mathf.Clamp(clampedPosition.y, minY, maxY);
            ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(clampedPosition);
        }
        else
        {
            // Re-targets the camera on the current position and restores the captured size before
            // calling Reset.
            ProCamera2D.ProCamera2D.Instance.CameraTargets.Clear();
            ProCamera2D.ProCamera2D.Instance.AddCameraTarget(CameraPositions.Instance.cameraPositions[GameController.Instance.cameraIndex].transform);
            ProCamera2D.ProCamera2D.Instance.GameCamera.orthographicSize = defaultCameraSize;
            ProCamera2D.ProCamera2D.Instance.Reset();
        }
    }

    void UpdateDragging()
    {
        Vector2 inputForce = Vector2.zero;
        // Opposite keys cancel each other: holding A and D together leaves the x force at 0.
        if (Input.GetKey(KeyCode.LeftArrow) || Input.GetKey(KeyCode.A))
            inputForce.x += -1;
        if (Input.GetKey(KeyCode.RightArrow) || Input.GetKey(KeyCode.D))
            inputForce.x += 1;
        if (Input.GetKey(KeyCode.UpArrow) || Input.GetKey(KeyCode.W))
            inputForce.y += 1;
        if (Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.S))
            inputForce.y += -1;

        Vector2 newPosition = (Vector2)ProCamera2D.ProCamera2D.Instance.transform.position + inputForce * keyboardDragSpeed * Time.deltaTime;
        newPosition.x = Mathf.Clamp(newPosition.x, minX, maxX);
        newPosition.y = Mathf.Clamp(newPosition.y, minY, maxY);
        ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(newPosition);

        // Mouse drag: each frame the camera moves by the offset between the grabbed world point
        // and the point now under the pointer. That offset shrinks to zero once the grabbed point
        // is back under the cursor, so the scene follows the pointer.
        if (Input.GetMouseButtonDown(0) && !dragging)
        {
            initialPosition = Input.mousePosition;
            initialPosition.z = 10;
            initialPosition = ProCamera2D.ProCamera2D.Instance.GameCamera.ScreenToWorldPoint(initialPosition);
            initialCameraPosition = ProCamera2D.ProCamera2D.Instance.transform.position;
            dragging = true;
        }
        else if (Input.GetMouseButton(0) && dragging)
        {
            mousePosition = Input.mousePosition;
            mousePosition.z = 10;
            mousePosition = ProCamera2D.ProCamera2D.Instance.GameCamera.ScreenToWorldPoint(mousePosition);

            Vector2 clampedPosition = ProCamera2D.ProCamera2D.Instance.transform.position + (initialPosition - mousePosition);
            clampedPosition.x = Mathf.Clamp(clampedPosition.x, minX, maxX);
            clampedPosition.y = Mathf.Clamp(clampedPosition.y, minY, maxY);
            ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(clampedPosition);
        }
        else if (Input.GetMouseButtonUp(0) && dragging)
            dragging = false;
	}

    /// <summary>
    /// The last branch also ends a swipe when swiping is still set but the button is no longer
    /// held.
    /// </summary>
    void UpdateSwiping()
    {
        if (Input.GetMouseButtonDown(0)) StartSwiping();
        else if (Input.GetMouseButton(0) && swiping) UpdateSwipingDragging();
        else if (Input.GetMouseButtonUp(0) || swiping) EndSwiping();
    }

    void OnGUI()
    {
        // Wheel events are handled only in frames where Update allowed it, that is, not zoomed and
        // not a double click.
        if (!updateMouseScroll) return;

        Event ev = Event.current;

        if (ev.type == EventType.ScrollWheel)
        {
            // The first wheel event only starts the scroll; its delta is not applied.
            if (!mouseScrollStarted)
            {
                StartMouseScrolling();
                mouseScrollCounter = 0;
            }
            else
            {
                UpdateMouseScrolling(ev);
                mouseScrollCounter = 0;
            }
        }
    }

    /// <summary>
    /// Clears the camera targets so the camera can be moved freely during the scroll, and records
    /// the start position for the 3-unit threshold.
    /// </summary>
    void StartMouseScrolling()
    {
        mouseScrollStarted = true;
        ProCamera2D.ProCamera2D.Instance.CameraTargets.Clear();
        initialCameraPosition = ProCamera2D.ProCamera2D.Instance.transform.position;
        mouseScrollDirectionDecided = false;
        mouseScrollDelta = Vector2.zero;
    }

    void UpdateMouseScrolling(Event ev)
    {
        mouseScrollDelta += ev.delta;
        // The axis is chosen once, after the summed delta passes a magnitude of 5, from whichever
        // component is larger. The directions whose button is hidden stay blocked.
        if (mouseScrollDelta.magnitude > 5 && !mouseScrollDirectionDecided)
        {
            mouseScrollDirectionDecided = true;

            if (Mathf.Abs(mouseScrollDelta.x) > Mathf.Abs(mouseScrollDelta.y))
            {
                moveRight = rightButton.gameObject.activeSelf;
                moveLeft = leftButton.gameObject.activeSelf;
            }
            else
            {
                moveUp = topButton.gameObject.activeSelf;
                moveDown = downButton.gameObject.activeSelf;
            }
        }

        if (mouseScrollDirectionDecided && !pauseTouch)
        {
            // For example, a delta x of 3 gives a change of 0.6. The camera moves +0.6 only if
            // moveRight is set; a negative change needs moveLeft.
            Vector2 change = ev.delta * 0.2f;

            if (moveRight || moveLeft)
            {
                float futurePosition = ProCamera2D.ProCamera2D.Instance.transform.position.x + change.x;

                if ((futurePosition > ProCamera2D.ProCamera2D.Instance.transform.position.x && moveRight)
                    || (futurePosition < ProCamera2D.ProCamera2D.Instance.transform.position.x && moveLeft))
                    ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(ProCamera2D.ProCamera2D.Instance.transform.position + new Vector3(change.x, 0, 0));
            }

            if (moveUp || moveDown)
            {
                float futurePosition = ProCamera2D.ProCamera2D.Instance.transform.position.y + change.y;

                if ((futurePosition > ProCamera2D.ProCamera2D.Instance.transform.position.y && moveUp)
                    || (futurePosition < ProCamera2D.ProCamera2D.Instance.transform.position.y && moveDown))
                    ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(ProCamera2D.ProCamera2D.Instance.transform.position + new Vector3(0, change.y, 0));
            }

            if (!pauseTouch)
            {
                // Past 3 units of travel, the move goes to the neighbour on that side. The camera
                // having dropped means down; having moved left of its start means left. pauseTouch
                // then stops further triggers.
                if (Mathf.Abs(initialCameraPosition.y - ProCamera2D.ProCamera2D.Instance.transform.position.y) > 3)
                {
                    if (initialCameraPosition.y - ProCamera2D.ProCamera2D.Instance.transform.position.y > 3)
                        MoveCameraDown();
                    else
                        MoveCameraTop();

                    pauseTouch = true;
                }

                if (Mathf.Abs(initialCameraPosition.x - ProCamera2D.ProCamera2D.Instance.transform.position.x) > 3)
                {
                    if (initialCameraPosition.x - ProCamera2D.ProCamera2D.Instance.transform.position.x > 0)
                        MoveCameraLeft();
                    else
                        MoveCameraRight();

                    pauseTouch = true;
                }
            }
        }
    }

    /// <summary>
    /// Snaps back unless a neighbour move was triggered, then resets the flags for the next
    /// gesture.
    /// </summary>
    void EndMouseScrolling()
    {
        mouseScrollStarted = false;
        if (!pauseTouch)
        {
            MoveCameraBack();
        }

        moveLeft = moveRight = moveDown = moveUp = false;
        pauseTouch = false;
    }

    /// <summary>
    /// Clears the targets, records the grabbed world point and the camera start, and leaves the
    /// axis undecided until the pointer moves 0.2 world units.
    /// </summary>
    void StartSwiping()
    {
        swiping = true;

        ProCamera2D.ProCamera2D.Instance.CameraTargets.Clear();

        initialPosition = Input.mousePosition;
        initialPosition.z = 10;
        initialPosition = ProCamera2D.ProCamera2D.Instance.GameCamera.ScreenToWorldPoint(initialPosition);
        initialCameraPosition = ProCamera2D.ProCamera2D.Instance.transform.position;
        directionDecided = false;
    }

    void UpdateSwipingDragging()
    {
        mousePosition = Input.mousePosition;
        mousePosition.z = 10;
        mousePosition = ProCamera2D.ProCamera2D.Instance.GameCamera.ScreenToWorldPoint(mousePosition);

        if (Vector2.Distance(initialPosition, mousePosition) > 0.2f && !directionDecided)
        {
            directionDecided = true;

            if (Mathf.Abs(initialPosition.x - mousePosition.x) > Mathf.Abs(initialPosition.y - mousePosition.y))
            {
                moveRight = rightButton.gameObject.activeSelf;
                moveLeft = leftButton.gameObject.activeSelf;
            }
            else
            {
                moveUp = topButton.gameObject.activeSelf;
                moveDown = downButton.gameObject.activeSelf;
            }
        }

        if (directionDecided)
        {
            if (moveRight || moveLeft)
            {
                // The offset is from the grabbed point to the pointer, so dragging the pointer
                // left moves the camera right. A move is applied only toward an allowed direction.
                float futurePosition = ProCamera2D.ProCamera2D.Instance.transform.position.x + (initialPosition.x - mousePosition.x);

                if ((futurePosition > ProCamera2D.ProCamera2D.Instance.transform.position.x && moveRight)
                    || (futurePosition < ProCamera2D.ProCamera2D.Instance.transform.position.x && moveLeft))
                    ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(ProCamera2D.ProCamera2D.Instance.transform.position + new Vector3(initialPosition.x - mousePosition.x,0,0));
            }

            if (moveUp || moveDown)
            {
                float futurePosition = ProCamera2D.ProCamera2D.Instance.transform.position.y + (initialPosition.y - mousePosition.y);

                if ((futurePosition > ProCamera2D.ProCamera2D.Instance.transform.position.y && moveUp)
                    || (futurePosition < ProCamera2D.ProCamera2D.Instance.transform.position.y && moveDown))
                    ProCamera2D.ProCamera2D.Instance.MoveCameraInstantlyToPosition(ProCamera2D.ProCamera2D.Instance.transform.position + new Vector3(0, initialPosition.y - mousePosition.y, 0));
            }

            if (!pauseTouch)
            {
                // Same 3-unit trigger as the scroll path: past it, the camera switches to the
                // neighbour and the rest of the swipe only moves within the allowed directions.
                if (Mathf.Abs(initialCameraPosition.y - ProCamera2D.ProCamera2D.Instance.transform.position.y) > 3)
                {
                    if (initialCameraPosition.y - ProCamera2D.ProCamera2D.Instance.transform.position.y > 3)
                        MoveCameraDown();
                    else
                        MoveCameraTop();

                    pauseTouch = true;
                }

                if (Mathf.Abs(initialCameraPosition.x - ProCamera2D.ProCamera2D.Instance.transform.position.x) > 3)
                {
                    if (initialCameraPosition.x - ProCamera2D.ProCamera2D.Instance.transform.position.x > 0)
                        MoveCameraLeft();
                    else
                        MoveCameraRight();

                    pauseTouch = true;
                }
            }
        }
    }

    /// <summary>
    /// Snaps back unless a neighbour move was triggered, then resets the flags and pauseTouch.
    /// </summary>
    void EndSwiping()
    {
        swiping = false;
        if (!pauseTouch)
        {
            MoveCameraBack();
        }

        moveLeft = moveRight = moveDown = moveUp = false;
        pauseTouch = false;
    }

    public void SceneCompleted(bool pulsingButton = true)
    {
        // The WebGL demo shows only the promo panel and leaves the buttons unchanged.
        if(QuestController.Instance.webGlDemo)
        {
            ShowPromo();
            return;
        }
        closeButton.gameObject.SetActive(false);
        completedButton.gameObject.SetActive(true);

        // Passing false swaps the completed button to the normal animator; the default leaves its
        // current animator in place.
        if (!pulsingButton)
            completedButton.animator.runtimeAnimatorController = normalButtonAnimator;
    }

    void ShowPromo()
    {
        promoPanel.SetActive(true);
        Debug.Log("Show promo");
    }

    public void UpdateCounter(string label, Sprite icon)
    {
        counterLabel.text = label;

        // A null icon keeps the previous sprite and changes only the label.
        if (icon)
        {
            counterIcon.sprite = icon;
        }
    }

    /// <summary>
    /// Fades the counter in and starts the help timer; Update reveals the help button after
    /// helpDuration seconds.
    /// </summary>
    public void ShowCounterAndHelp()
    {
        StartCoroutine(ShowCounterAndHelpCoroutine());

        helpCounter = 0;
        helpCounterActive = true;
    }

    public void HideHelp()
    {
        // A duration of 0 hides the image at once. The button is also made non-interactable, so it
        // cannot be clicked while invisible.
        helpButton.image.CrossFadeAlpha(0, 0, true);
        helpButton.interactable = false;

        helpCounterActive = false;
    }

    public void HideCounterAndHelp()
    {
        counter.alpha = 0;
        helpButton.image.CrossFadeAlpha(0, 0, true);
        helpButton.interactable = false;

        helpCounterActive = false;
    }

    public void ShowHelp()
    {
        // With no help asset for the current animal, this returns without changes and the button
        // stays hidden.
        if (SaveManager.data.currentAnimal.helpAsset == null) return;
        helpCounterActive = false;

        helpButton.interactable = true;
        helpButton.image.CrossFadeAlpha(1, 0.5f, true);
    }

    IEnumerator ShowCounterAndHelpCoroutine()
    {
        float elapsed = 0;
        float duration = 0.5f;

        while (true)
        {
            // Clamping makes the last step land exactly on duration, so the equality test ends the
            // loop after about 0.5 seconds.
            elapsed = Mathf.Clamp(elapsed + Time.deltaTime, 0, duration);

            counter.alpha = Mathf.Lerp(0, 1, elapsed / duration);

            if (elapsed == duration)
                break;

            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// After the fade to the help scene is requested, the current camera index and active quest
    /// type are written into the help-system save data. No Save call is made here.
    /// </summary>
    public void OpenHelp()
    {
        AutoFade.LoadLevel("help", 0.3f, 0.3f, Color.black);

        SaveManager.data.helpSystem.activeCameraIndex = GameController.Instance.cameraIndex;
        SaveManager.data.helpSystem.activeQuest = GameController.Instance.GetActiveQuestAssigner().type;
	}

    /// <summary>
    /// Marks as found every active hidden object that has its Collider2D enabled and whose type
    /// matches the current animal.
    /// </summary>
    public void FindAllObjects()
    {
        HiddenObject[] Objs = FindObjectsOfType<HiddenObject>();
        for (int i = 0; i < Objs.Length; i++)
        {
            if (!Objs[i].gameObject.activeSelf)
                continue;

            if (!Objs[i].GetComponent<Collider2D>().enabled)
                continue;

            if (Objs[i].type != SaveManager.data.currentAnimal)
                continue;

            Objs[i].Found();
        }
    }

    /// <summary>
    /// Hiding the overlay turns double-click detection back on; the used flag is saved at once.
    /// </summary>
    public void CloseDoubleClickHelp()
    {
        doubleClickHelp.SetActive(false);

        SaveManager.data.doubleClickHelpUsed = true;
        SaveManager.Save();
    }
}
