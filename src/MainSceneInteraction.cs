/*
 * Turns a short click or tap on the main scene into an action on the topmost tagged 2D collider
 * under the pointer. Update records where the press started and ignores releases over UI or
 * releases that moved too far. It then raycasts at the release point and picks one collider by
 * layer and tag. The chosen object's tag decides which interface is called, and toggle and cycle
 * results go to mainsceneDataManager, stored under the object's name. The highest-pick fields live
 * only for one release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class MainSceneInteraction : MonoBehaviour
{

    [SerializeField]
    private MainsceneDataManager mainsceneDataManager;


    /// <summary>
    /// Starts at 0, so a collider on layer 0 can only be picked through the equal-layer branch
    /// below, which requires one of three tags.
    /// </summary>
    private int highLayer = 0;
    private Collider2D highestCollider = null;
    private string highTag = "";

    private Vector2 MouseDownPos;

    /// <summary>
    /// Measured in viewport units, where the screen spans 0 to 1 on each axis.
    /// </summary>
    [SerializeField] private float clickThreshold = 0.3f;



    private void Start()
    {
        ResetHighestVars();
    }

    void ResetHighestVars()
    {
        highLayer = 0;
        highestCollider = null;
        highTag = "";
    }
    
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            MouseDownPos = new Vector2(pos.x, pos.y);
        }

        // A release over UI is ignored. A press on UI still records MouseDownPos.
        if (IsPointerOverUIObject())
            return;

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            Vector2 mouseUpPos = new Vector2(pos.x, pos.y);

            // A release too far from the press counts as a drag. Pressing at (0.5, 0.5) and
            // releasing at (0.6, 0.5) gives 0.1, within the default 0.3, so it is a click.
            if(Vector2.Distance(MouseDownPos, mouseUpPos) > clickThreshold)
                return;
            

            Vector3 clickLocation = Camera.main.ScreenToWorldPoint( Input.mousePosition );
            // A zero direction makes the cast return every collider overlapping the click point.
            RaycastHit2D[] hits = Physics2D.RaycastAll( new Vector2(clickLocation.x, clickLocation.y), Vector2.zero);
            
            if (hits.Length != 0)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    if (hits[i].collider != null)
                    {
                        // The collider on the highest layer number wins.
                        if (hits[i].collider.gameObject.layer > highLayer)
                        {
                            highestCollider = hits[i].collider;
                            highLayer = hits[i].collider.gameObject.layer;
                            highTag = hits[i].collider.gameObject.tag;
                        }
                        else if (hits[i].collider.gameObject.layer == highLayer)
                        {
                            // On a tie, one of these three tags replaces the current pick unless a
                            // Bauble is already picked. So a Bauble beats the other tags, the
                            // first of several equal-layer Baubles is kept, and a toggle never
                            // wins a tie.
                            if (hits[i].collider.gameObject.CompareTag("Bauble") || hits[i].collider.gameObject.CompareTag("MainsceneEEClickToPlay") || hits[i].collider.gameObject.CompareTag("MainsceneEECycle"))
                            {
                                if (highTag != "Bauble")
                                {
                                    highestCollider = hits[i].collider;
                                    highTag = hits[i].collider.gameObject.tag;
                                }
                            }
                        }
                    }
                }



                // An empty or unlisted tag, as when nothing qualified, matches no case and does
                // nothing.
                switch (highTag)
                {
                    case "Bauble":
                        highestCollider.gameObject.GetComponent<Bauble>().NavigateToDay();
                        break;

                    case "MainsceneEEToggle":
                        //update the database
                        int toggleValue = highestCollider.transform.gameObject.GetComponent<IMainsceneEEToggle>().playEE();
                        // The value is saved under the object's name, the same key the data
                        // manager looks up when it reapplies states at start.
                        mainsceneDataManager.StateUpdate(highestCollider.transform.gameObject.name, toggleValue);
                        break;

                    case "MainsceneEECycle":
                        //update the database
                        int cycleValue = highestCollider.transform.gameObject.GetComponent<IMainsceneEECycle>().cycleDecor();
                        mainsceneDataManager.StateUpdate(highestCollider.transform.gameObject.name, cycleValue);
                        break;
                    case "MainsceneEEClickToPlay":
                        //no need to update the database since there are no values to store
                        highestCollider.transform.gameObject.GetComponent<IMainsceneClickToPlay>().playEE();
                        break;
                }
            }

            // Clearing here makes the next release start its search from layer 0 again.
            ResetHighestVars();

        }
    }

    /// <summary>
    /// True when the event system's raycast finds any UI element at the mouse position.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

}
