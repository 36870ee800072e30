/*
 * Turns taps, clicks and drags on a 2D tree scene into edits made through builderManager, and runs
 * the trays that choose what to add. Start builds ornament, garland and lights tray buttons from
 * sprite resources, and each button's click routes back into OrnamentIconClicked or ToggleTouched.
 * Update raycasts under the pointer on press and release: a press on a placeable starts a drag,
 * and a release ends that drag, selects the front-most placeable for edit mode, or adds the
 * selected ornament. The edit-mode buttons act on EditedObject, so a placeable must be selected
 * first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BuilderInteractionManager : MonoBehaviour
{
    // Tray selected
    private string currentSelectedOrnament;
    
    /// <summary>
    /// Tray button whose first child, its highlight, is currently shown; OrnamentIconsOff hides
    /// that highlight but keeps the reference.
    /// </summary>
    private GameObject currentPlaceableButton;
    public GameObject PlaceableMenuContent1;
    public GameObject PlaceableMenuContent2;
    public GameObject PlaceableMenuContent3;

    /// <summary>
    /// Current button per category, and the only one of it left highlighted after a toggle; null
    /// when that category was turned off.
    /// </summary>
    private GameObject currentGarlandButton;
    private GameObject currentLightsButton;
    public GameObject GarlandToggleMenuContent;
    public GameObject LightsToggleMenuContent;

    public BuilderManager builderManager;

    public GameObject PlaceableMenu1;
    public GameObject PlaceableMenu2;
    public GameObject PlaceableMenu3;
    public GameObject GarlandToggleMenu;
    public GameObject LightsToggleMenu;
    public GameObject EditModePanel;
    /// <summary>
    /// Placeable currently outlined and acted on by the edit-mode buttons; it is non-null exactly
    /// while EditModePanel is open.
    /// </summary>
    private GameObject EditedObject;

    //Dragging
    private bool isMouseDragging;
    /// <summary>
    /// Set once a pressed placeable moves past draggingThreshold, so a release can tell a real drag
    /// from a tap on a placeable.
    /// </summary>
    private bool draggingThresholdReached;
    /// <summary>
    /// Set by ClearButton and reset on the next press; while true, a release on the tree adds no
    /// ornament.
    /// </summary>
    private bool clearingTree = false;
    /// <summary>
    /// World-space gap between the object and the pointer at press, so the object keeps the point
    /// it was grabbed by instead of snapping its center to the pointer.
    /// </summary>
    private Vector3 dragOffset;
    /// <summary>
    /// Object position at press; the offset-adjusted pointer is measured against it to decide
    /// whether the drag threshold is passed.
    /// </summary>
    private Vector3 startingDragPos;
    private GameObject DraggedObject;
    public GameObject TrayButtonPrefab;
    

    //Edit Tools
    public float scaleModifier = 0.05f;
    public float rotationModifier = 20f;
    /// <summary>
    /// Bounds on localScale.x that ScaleModify keeps; a step that would cross a bound is skipped
    /// rather than clamped.
    /// </summary>
    private float scaleMax = 0.8f;
    private float scaleMin = 0.5f;

    public ConfirmModal confirmModal;

    // Mobile Input to make camera panning and zoom coexist
    public Vector3 BuilderCamPositionOrig;
    public ScrollingSceneCamera BuilderCam;
    /// <summary>
    /// Set by any touch of two or more fingers and held until no touches remain, so pinch or pan
    /// gestures cannot fall through to placement when one finger lifts before the other.
    /// </summary>
    private bool MobileInputZoomLock;

    /// <summary>
    /// World-space distance a pressed placeable's target position must move before it counts as
    /// dragged.
    /// </summary>
    private float draggingThreshold = 0.01f;

    //Startup: Fill decoration trays
    void Start()
    {
        //Fill placeable ornament menu with ornaments
        FillPlaceableMenu();
        //Fill garland and lights menus for search determined present garland and lights
        List<string> togglesToTurnOn = builderManager.GetToggleNamesForUI();
        // Garland and lights buttons whose names are in this list start highlighted and become the
        // current button of their category.
        FillToggleMenus(togglesToTurnOn);
    }

    /// Fill the trays with placement icons as buttons
    private void FillPlaceableMenu()
    {
        
        // Upper bounds are exclusive, so this tray gets ornament1-1 to ornament1-29 (29 icons);
        // the next two loops give 23 and 27 icons.
        for (int i = 1; i < 30; i++)
        {
            GameObject placeableButtonToAdd = Instantiate(TrayButtonPrefab);
            placeableButtonToAdd.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Icons/ornaments_tray/ornaments1/ornament1-" + i);
            // The lambda reads itemStr at click time, so assigning itemStr after AddListener still
            // takes effect; each iteration declares a new placeableButtonToAdd, so each closure
            // refers to its own button.
            placeableButtonToAdd.GetComponent<Button>().onClick.AddListener(() =>
            {
                OrnamentIconClicked(placeableButtonToAdd.GetComponent<TrayButton>().itemStr, placeableButtonToAdd);
            });
            placeableButtonToAdd.GetComponent<TrayButton>().itemStr = "ornament1-" + i;
            // Passing false keeps the prefab's local layout under the scroll content instead of
            // preserving its world transform.
            placeableButtonToAdd.transform.SetParent(PlaceableMenuContent1.transform, false);
        }
        // Closing a tray drops the ornament selection, so taps on the tree stop adding items.
        PlaceableMenu1.transform.Find("CloseButton").GetComponentInChildren<Button>().onClick.AddListener(() =>
            {
                OrnamentIconsOff();
            });
        for (int i = 1; i < 24; i++)
        {
            GameObject placeableButtonToAdd = Instantiate(TrayButtonPrefab);
            placeableButtonToAdd.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Icons/ornaments_tray/ornaments2/ornament2-" + i);
            placeableButtonToAdd.GetComponent<Button>().onClick.AddListener(() =>
            {
                OrnamentIconClicked(placeableButtonToAdd.GetComponent<TrayButton>().itemStr, placeableButtonToAdd);
            });
            placeableButtonToAdd.GetComponent<TrayButton>().itemStr = "ornament2-" + i;
            placeableButtonToAdd.transform.SetParent(PlaceableMenuContent2.transform, false);
        }
        PlaceableMenu2.transform.Find("CloseButton").GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            OrnamentIconsOff();
        });
        for (int i = 1; i < 28; i++)
        {
            GameObject placeableButtonToAdd = Instantiate(TrayButtonPrefab);
            placeableButtonToAdd.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Icons/ornaments_tray/ornaments3/ornament3-" + i);
            placeableButtonToAdd.GetComponent<Button>().onClick.AddListener(() =>
            {
                OrnamentIconClicked(placeableButtonToAdd.GetComponent<TrayButton>().itemStr,placeableButtonToAdd);
            });
            placeableButtonToAdd.GetComponent<TrayButton>().itemStr = "ornament3-" + i;
            placeableButtonToAdd.transform.SetParent(PlaceableMenuContent3.transform, false);
        }
        PlaceableMenu3.transform.Find("CloseButton").GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
            OrnamentIconsOff();
        });
    }
    private void FillToggleMenus(List<string> togglesToTurnOn)
    {
        //Garland Menu
        
        for (int i = 1; i < 11; i++)
        {
            GameObject placeableButtonToAdd = Instantiate(TrayButtonPrefab);
            placeableButtonToAdd.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Icons/garland_tray/garland" + i);
            placeableButtonToAdd.GetComponent<Button>().onClick.AddListener(() =>
            {
                ToggleTouched("Garland",placeableButtonToAdd.GetComponent<TrayButton>().itemStr, placeableButtonToAdd);
            });
            placeableButtonToAdd.GetComponent<TrayButton>().itemStr = "garland" + i;
            if (togglesToTurnOn.Contains("garland" + i))
            {
                // Child 0 of a tray button is its highlight; if several names from one category
                // are in the list, each match is highlighted and the last becomes the current
                // button.
                HelperChildren.GetChildren(placeableButtonToAdd)[0].SetActive(true);
                currentGarlandButton = placeableButtonToAdd;
            }
            placeableButtonToAdd.transform.SetParent(GarlandToggleMenuContent.transform, false);
        }
        for (int i = 1; i < 5; i++)
        {
            GameObject placeableButtonToAdd = Instantiate(TrayButtonPrefab);
            placeableButtonToAdd.GetComponent<Image>().sprite = Resources.Load<Sprite>("Images/Builders/Tree/Icons/lights_tray/lights" + i);
            placeableButtonToAdd.GetComponent<Button>().onClick.AddListener(() =>
            {
                ToggleTouched("Lights", placeableButtonToAdd.GetComponent<TrayButton>().itemStr, placeableButtonToAdd);
            });
            placeableButtonToAdd.GetComponent<TrayButton>().itemStr = "lights" + i;
            if (togglesToTurnOn.Contains("lights" + i))
            {
                HelperChildren.GetChildren(placeableButtonToAdd)[0].SetActive(true);
                currentLightsButton = placeableButtonToAdd;
            }
            placeableButtonToAdd.transform.SetParent(LightsToggleMenuContent.transform, false);
        }
    }
    // Update is called once per frame
    void Update()
    {
        // Mobile Input stuff to prevent tree from doing things while zooming and panning
        // If we just finished dragging no longer lock anything
        if (Input.touchCount == 0)
        {
            // The lock clears only when every finger is up, not when the count drops to one.
            MobileInputZoomLock = false;
        }
        // If there are two fingers then abort dragging and don't test another input until we clear
        if (Input.touchCount >= 2 || MobileInputZoomLock == true)
        {
            // Any drag in progress is abandoned without moving or removing the object, and the
            // camera lock is released.
            MobileInputZoomLock = true;
            isMouseDragging = false;
            draggingThresholdReached = false;
            DraggedObject = null;
            BuilderCam.LockCamera = false;
        }
        else
        {
            // Raycasting happens only on press and release frames; frames in between go to the
            // dragging branch below.
            if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))//Touch release or down
            {
                
                if (Input.GetMouseButtonDown(0))
                {
                    // A fresh press ends the suppression that ClearButton turned on.
                    clearingTree = false;
                }
                // If the pointer is over a UI element exit because we don't want to register our placement
                // behind the UI tray (and cause a bug to confuse user on first time play)
                if (IsPointerOverUIObject())
                {
                    // Returning here skips the drag reset at the end of the release branch, so a
                    // drag released over UI is ended next frame by the fail safe in the held
                    // branch, which removes the dragged placeable.
                    return;
                }
                
                
                // Infinite ray cast for blindly hitting things
                Vector3 worldTouch = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                // A zero direction makes RaycastAll a point test that returns every 2D collider
                // under the pointer.
                RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(worldTouch.x, worldTouch.y), Vector2.zero);
                // A ray was cast that hit something
                if (hits.Length != 0)
                {
                    bool foundPlaceable = false;
                    // The front-most placeable is the hit with the largest sortingOrder; for hits
                    // with orders 3, 7 and 5, index 1 wins, and because the test is strict, ties
                    // keep the earlier hit.
                    int highestLayerIndex = -1;
                    int highestLayer = 0;
                    bool foundTreeArea = false;
                    for (int i = 0; i < hits.Length; i++)
                    {
                        //If we touch or dragged the release on a placeable
                        if (hits[i].collider.tag == "BuilderPlaceable")
                        {
                            foundPlaceable = true;//meaning we higlight whichever one is in front the most
                            //Highest layer gets highlighted
                            int thisLayer = hits[i].transform.gameObject.GetComponent<SpriteRenderer>().sortingOrder;
                            if (thisLayer > highestLayer)
                            {
                                highestLayerIndex = i;
                                highestLayer = thisLayer;
                            }
                        }
                        //If any of the colliders hit are an interactable area
                        if (hits[i].collider.tag == "BuilderInteractableArea")
                        {
                            //Tap inside the tree bounds?
                            foundTreeArea = true;
                        }
                    }
                    // Release frame: either finish a real drag or handle the gesture as a tap.
                    if (Input.GetMouseButtonUp(0))
                    {
                        //There was a drag going on, end the drag
                        if (isMouseDragging && draggingThresholdReached)
                        {
                            isMouseDragging = false;
                            draggingThresholdReached = false;
                            //If we dragged to outside the tree, remove it
                            if (foundTreeArea == false)
                            {
                                // A drag dropped where no hit carries the interactable-area tag
                                // deletes the placeable through builderManager.
                                builderManager.RemovePlaceable(DraggedObject);
                            }
                        }
                        else
                        {
                            //if the camera position has changed, the user probably dragged it instead of tapped on it.
                            if (Vector3.Distance(BuilderCamPositionOrig,BuilderCam.transform.position) > 0.3f)
                            {
                                // A pan dismisses any selection instead of selecting or placing.
                                DisableEditModeIfActive();
                            }
                            else
                            {
                                //found something, highlight it, or place it.
                                //we found a placeable
                                if (foundPlaceable == true)
                                {
                                    //disable currently edited object
                                    if (EditedObject != null)
                                    {
                                        // Hide the outline (child 0) of the previous selection
                                        // before the outline moves to the new one.
                                        HelperChildren.GetChildren(EditedObject)[0].SetActive(false);
                                    }

                                    // Selecting a placeable uses the front-most hit found above.
                                    EditModePanel.SetActive(true);

                                    //assign base object of the collider as the edited object
                                    EditedObject = hits[highestLayerIndex].collider.gameObject;
                                    //outline this object
                                    HelperChildren.GetChildren(EditedObject)[0].SetActive(true);
                                }//There was nothing clicked on, add placeable
                                else if (foundTreeArea == true)
                                {
                                    // Adding needs an ornament picked in a tray; without one, the
                                    // tap only closes edit mode.
                                    if (currentSelectedOrnament != null)
                                    {
                                        // While something is selected, the first tap on the tree
                                        // only deselects it, and the next tap adds.
                                        if (DisableEditModeIfActive() == false)
                                        {
                                            if (clearingTree == false)
                                            {
                                                // Put the world touch point into local space because the tree isn't at zero
                                                // anymore
                                                Vector3 worldToBuilderTouch =
                                                    builderManager.transform.InverseTransformPoint(worldTouch);
                                                // Only x and y of the local point are passed; z is
                                                // dropped.
                                                builderManager.AddPlaceable(currentSelectedOrnament,
                                                    worldToBuilderTouch.x, worldToBuilderTouch.y, 0f, .65f, -1, false,
                                                    false);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DisableEditModeIfActive();
                                    }
                                }
                                else //It was outside the tree
                                {
                                    DisableEditModeIfActive();
                                }
                            }
                        }
                        // This reset runs after every release that hit at least one collider,
                        // whichever branch above ran.
                        isMouseDragging = false;
                        draggingThresholdReached = false;
                        DraggedObject = null;
                        foundTreeArea = false;
                        BuilderCam.LockCamera = false;
                    }
                    else //click down on placeable
                    {
                        // Press frame: remember the camera position for the tap-versus-pan test on
                        // release, and grab the front-most placeable if one is under the pointer.
                        if (Input.GetMouseButtonDown(0) && isMouseDragging == false)
                        {
                            BuilderCamPositionOrig = BuilderCam.transform.position;
                            if (foundPlaceable == true) //mouse down
                            {
                                // Drags start only here, so a press on empty tree or background
                                // starts no drag and leaves the camera free to pan.
                                isMouseDragging = true;
                                //drag the placeable that is in front the most
                                DraggedObject = hits[highestLayerIndex].collider.gameObject;
                                startingDragPos = DraggedObject.transform.position;
                                // The starting location minus the mouse click
                                dragOffset = DraggedObject.transform.position -
                                             Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x,
                                                 Input.mousePosition.y, 0));
                            }
                        }
                    }
                }
                else //TOUCHED OUTSIDE SCREEN
                {
                    //If nothing was clicked, return to no outline around placeable
                    DisableEditModeIfActive();
                }
            }
            //Holding mouse down
            else if (isMouseDragging)
            {
                //action if mouse lifted off, fail safe.
                if (Input.GetMouseButton(0) == false)
                {
                    // Fail safe for a release frame that was skipped, such as a release over UI or
                    // a release with no collider hit; the held placeable is removed rather than
                    // left mid-drag.
                    isMouseDragging = false;
                    draggingThresholdReached = false;
                    if (DraggedObject != null)
                    {
                        builderManager.RemovePlaceable(DraggedObject);
                    }
                }
                //Key is held down to hold Placeable
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
                // Reusing the press offset makes the object follow the pointer's movement without
                // jumping.
                Vector3 worldPoint = Camera.main.ScreenToWorldPoint(mousePos) + dragOffset;
                //Check if we have passed movement threshold
                if(Vector3.Distance(worldPoint,startingDragPos) > draggingThreshold)
                {
                    // Once past the threshold, edit mode closes and the camera is locked, so the
                    // drag does not also pan the view.
                    DisableEditModeIfActive();
                    BuilderCam.LockCamera = true;
                    draggingThresholdReached = true;
                    DraggedObject.transform.position = worldPoint;
                    //Now check if whatever we are hovering over is the tree, if its not the tree, make it half transparent.
                    Vector3 pointerWorldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    // The hit test uses the raw pointer rather than the offset object position; if
                    // nothing is hit at all, the color keeps its last value.
                    RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(pointerWorldPoint.x, pointerWorldPoint.y), Vector2.zero);
                    if (hits.Length != 0)
                    {
                        bool foundTreeArea = false;
                        for (int i = 0; i < hits.Length; i++)
                        {
                            //If any of the colliders hit are an interactable area
                            if (hits[i].collider.tag == "BuilderInteractableArea")
                            {
                                //Tap inside the tree bounds?
                                foundTreeArea = true;
                            }
                        }
                        // Alpha previews the result of release: opaque over the tree area, where
                        // the item stays, and half-transparent elsewhere, where it will be
                        // removed.
                        if (foundTreeArea)
                        {
                            DraggedObject.GetComponent<SpriteRenderer>().color =
                                HelperAlpha.SetAlphaValue(DraggedObject.GetComponent<SpriteRenderer>().color, 1f);
                        }
                        else
                        {
                            DraggedObject.GetComponent<SpriteRenderer>().color =
                                HelperAlpha.SetAlphaValue(DraggedObject.GetComponent<SpriteRenderer>().color, 0.5f);
                        }
                    }
                }
                
            }
            else //No dragging, touch/mouse up state
            {
                // Idle frames keep the camera unlocked.
                BuilderCam.LockCamera = false;
            }
        }
    }
    /// <summary>
    /// Raycasts through every EventSystem raycaster at the current mouse position; true when any UI
    /// element is under it, whatever its kind.
    /// </summary>
    private bool IsPointerOverUIObject() {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        return results.Count > 0;
    }
    //returns if the edit mode was open and just disabled
    private bool DisableEditModeIfActive()
    {
        // Returns true only when something was selected, which lets the tap handler tell a
        // deselecting tap from a placing tap.
        if (EditedObject != null)
        {
            HelperChildren.GetChildren(EditedObject)[0].SetActive(false);
            EditedObject = null;
            EditModePanel.SetActive(false);
            return true;
        }
        return false;
    }
    //Buttons and such

    //Toggles
    public void ToggleTouched(string category, string item, GameObject tb)
    {
        // builderManager decides the new on or off state, and the button's highlight mirrors its
        // answer.
        bool ToggleOn = builderManager.ToggleOn(category, item);
        HelperChildren.GetChildren(tb)[0].SetActive(ToggleOn);

        // Turning an item on un-highlights the previous current button of the same category,
        // keeping one highlight per category.
        if (ToggleOn)
        {
            if (category == "Garland")
            {
                if (currentGarlandButton != null)
                {
                    HelperChildren.GetChildren(currentGarlandButton)[0].SetActive(false);
                }

                currentGarlandButton = tb;
            }
            else if(category == "Lights")
            {
                if (currentLightsButton != null)
                {
                    HelperChildren.GetChildren(currentLightsButton)[0].SetActive(false);
                }

                currentLightsButton = tb;
            }
        }
        else
        {
            // Turning off clears the current button, so a later selection has no stale highlight
            // to hide.
            if (category == "Garland")
            {
                currentGarlandButton = null;
            }
            else if (category == "Lights")
            {
                currentLightsButton = null;
            }
        }
    }
    
    //Save Load Clear
    public void SaveButton()
    {
        builderManager.SaveToFile();
    }
    public void LoadButton()
    {
        // Reloads the saved design; BuildFromFile builds on top, so clear first without saving.
        DisableEditModeIfActive();
        builderManager.ClearDesign(false);
        builderManager.BuildFromFile();
    }

    public void ClearButton()
    {
        // Set before clearing, so that until the next press a release on the tree cannot place an
        // ornament.
        clearingTree = true;
        DisableEditModeIfActive();
        // Passes true, unlike LoadButton, which passes false before rebuilding.
        builderManager.ClearDesign(true);
    }
    
    public void OnClickConfirmClear()
    {
        // Clearing runs only from the confirm callback; the cancel callback does nothing.
        confirmModal.SetupModal(
            delegate() { ClearButton(); },
            delegate() {                 
            } );
        confirmModal.showModal();
    }
    
    //PlaceableTrays
    public void OrnamentIconClicked(string prefabName, GameObject tb)
    {
        // The chosen name is what a later tap on the tree adds; the highlight moves from the
        // previous tray button to this one.
        currentSelectedOrnament = prefabName;
        //If we've already clicked on, turn it off.
        if (currentPlaceableButton != null)
        {
            HelperChildren.GetChildren(currentPlaceableButton)[0].SetActive(false);
        }
        currentPlaceableButton = tb;
        HelperChildren.GetChildren(tb)[0].SetActive(true);
    }
    //Hide the placeable tray we just opened up
    private void OrnamentIconsOff()
    {
        // Only the highlight is hidden; the button reference stays, so the next selection hides it
        // again.
        if (currentPlaceableButton != null)
        {
            HelperChildren.GetChildren(currentPlaceableButton)[0].SetActive(false);
        }

        currentSelectedOrnament = null;
    }

    //Change tray
    public void ChangeTray(string tray)
    {
        // Switching trays clears the ornament selection and hides all five menus before showing
        // the requested one; an unrecognised name leaves all of them hidden.
        OrnamentIconsOff();
        PlaceableMenu1.SetActive(false);
        PlaceableMenu2.SetActive(false);
        PlaceableMenu3.SetActive(false);
        GarlandToggleMenu.SetActive(false);
        LightsToggleMenu.SetActive(false);
        switch (tray)
        {
            case "Placeable1":
                PlaceableMenu1.SetActive (true);
                break;
            case "Placeable2":
                PlaceableMenu2.SetActive(true);
                break;
            case "Placeable3":
                PlaceableMenu3.SetActive(true);
                break;
            case "Garland":
                GarlandToggleMenu.SetActive(true);
                break;
            case "Lights":
                LightsToggleMenu.SetActive(true);
                break;
        }
    }
    
    //Edit Mode Buttons
    public void ScaleModify(bool IncreaseScale)
    {
        // Edit-mode methods need a selected placeable; EditModePanel is shown only while
        // EditedObject is set. Only localScale.x is checked against the bounds, while y moves by
        // the same step.
        Vector3 amountToChange = new Vector3(scaleModifier, scaleModifier, 1);
        if (IncreaseScale)
        {
            // For example, at x 0.65 an increase compares 0.70 with scaleMax and applies the step;
            // a step beyond the bound is ignored.
            if (EditedObject.transform.localScale.x + amountToChange.x <= scaleMax)
            {
                EditedObject.transform.localScale += amountToChange;
            }
        }
        else
        {
            if (EditedObject.transform.localScale.x - amountToChange.x >= scaleMin)
            {
                EditedObject.transform.localScale -= amountToChange;
            }
        }
    }
    public void RotationModify(bool IncreaseAngle)
    {
        if (IncreaseAngle)
        {
            // In the default 2D view, a negative z rotation turns clockwise, so an increase turns
            // by rotationModifier (20 degrees) that way.
            EditedObject.transform.Rotate(0,0,-rotationModifier);
        }
        else
        {
            EditedObject.transform.Rotate(0,0,rotationModifier);
        }
    }
    public void LayerModify(bool IncreaseLayer)
    {
        // Sorting order changes are delegated to builderManager for the edited object.
        builderManager.LayerModify(IncreaseLayer, EditedObject);
    }
    public void FlipModify(bool HorizontalFlip)
    {
        if (HorizontalFlip)
        {
            // Each flip toggles the renderer flag in place and leaves scale and rotation
            // untouched.
            EditedObject.GetComponent<SpriteRenderer>().flipX = !EditedObject.GetComponent<SpriteRenderer>().flipX;
        }
        else
        {
            EditedObject.GetComponent<SpriteRenderer>().flipY = !EditedObject.GetComponent<SpriteRenderer>().flipY;
        }
    }
}
