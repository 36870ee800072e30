/*
 * Turns a short tap in the homebase scene into an action on the topmost world object under the
 * pointer. A press stores its viewport position. On release, the tap counts only if the pointer is
 * off UI and has moved no farther than clickThreshold. A 2D ray at the pointer then collects every
 * hit, the hit on the highest layer wins, and its tag picks the component to call. Toggle and
 * cycle results go to homebaseDataManager with the object's name, and the winner fields are reset
 * after each counted release.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class HomebaseInteraction : MonoBehaviour
{
    /// <summary>
    /// Measured in viewport units, where the screen spans 0 to 1; a press at (0.2, 0.5) released at
    /// (0.4, 0.5) moves 0.2 and still counts as a tap.
    /// </summary>
    [SerializeField] float clickThreshold = 0.3f;
    [SerializeField] HomebaseDataManager homebaseDataManager;
    /// <summary>
    /// Starting at -1 lets a hit on layer 0 still win.
    /// </summary>
    int highLayer;
    Collider2D highestCollider;
    string highTag;
    Vector2 MouseDownPos;

    void Start()
    {
        ResetHighestVars();
    }

    void ResetHighestVars()
    {
        highLayer = -1;
        highestCollider = null;
        highTag = "";
    }

    void Update()
    {
        // Recorded before the UI check below, so a press over UI still sets the start point.
        if (Input.GetMouseButtonDown(0))
        {
            var pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            MouseDownPos = new Vector2(pos.x, pos.y);
        }

        // Releases over UI are ignored, so taps on buttons never reach world objects behind them.
        if (IsPointerOverUIObject())
        {
            return;
        }

        if (Input.GetMouseButtonUp(0))
        {
            var pos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            var dist = Vector2.Distance(MouseDownPos, new Vector2(pos.x, pos.y));
            if (dist > clickThreshold)
            {
                return;
            }
        
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            RaycastHit2D[] hits = Physics2D.RaycastAll(new Vector2(mousePos.x, mousePos.y), Vector2.zero);
            if (hits.Length != 0){
                for (int i = 0; i < hits.Length; i++){
                    // Ties keep the earlier hit because the layer test is strict, and once a
                    // scene-nav object is chosen no later hit replaces it.
                    if (hits[i].collider != null && hits[i].collider.gameObject.layer > highLayer && highTag != "HomebaseSceneNav")
                    {
                        highestCollider = hits[i].collider;
                        highLayer = highestCollider.gameObject.layer;
                        highTag = highestCollider.gameObject.tag;
                    }
                }
            }

            if (highestCollider != null)
            {
                // Tags outside these cases do nothing.
                switch (highTag)
                {
                    case "HomebaseSceneNav":
                        var sceneNav = highestCollider.transform.gameObject.GetComponent <HomebaseSceneNav>();
                        sceneNav.NavigateToScene();
                        break;
                    case "HomebaseEEToggle":
                        var EEToggleComp = highestCollider.transform.gameObject.GetComponent <IHomebaseEEToggle>();
                        int ret = EEToggleComp.playEE();
                        homebaseDataManager.StateUpdate(highestCollider.transform.gameObject.name, ret);
                        break;
                    case "HomebaseEECycle":
                        var EECyclerComp = highestCollider.transform.gameObject.GetComponent <IHomebaseEECycle>();
                        ret = EECyclerComp.cycleDecor();
                        homebaseDataManager.StateUpdate(highestCollider.transform.gameObject.name, ret);
                        break;
                    case "HomebaseEEClickToPlay":
                        var EEClickToPlayComp = highestCollider.transform.gameObject.GetComponent <IHomebaseClickToPlay>();
                        EEClickToPlayComp.playEE();
                        break;
                }
            }
            ResetHighestVars();
        }
    }

    /// <summary>
    /// True when the event system's raycast at the pointer hits any UI element.
    /// </summary>
    bool IsPointerOverUIObject()
    {
		PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
		eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		List<RaycastResult> results = new List<RaycastResult>();
		EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
		return results.Count > 0;
    }
}
