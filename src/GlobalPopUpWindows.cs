/*
 * Persistent singleton that holds the three popup windows, tracks which are open in lockObjects,
 * and shows a background while any is open. Each frame it runs the next queued request from
 * GlobalPopupMessageQueue, but only when no window is open. Windows report their opening and
 * closing through PopUpWindowOpened and PopUpWindowClosed, so queued messages appear one at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class GlobalPopUpWindows : MonoBehaviour
{
    public static GlobalPopUpWindows instance;
    /// <summary>
    /// Holds the windows that are currently open; as a set, opening the same window twice counts
    /// once.
    /// </summary>
    public HashSet<object> lockObjects = new HashSet<object>();
    public RectTransform background;
    public ModalPopupWindow modalPopup;
    public ModalTwoOptionPopupWindow modalTwoOptionPopup;
    public ProgressPopupWindow progressPopup;

    /// <summary>
    /// The first instance is kept across scene loads, and later copies destroy themselves.
    /// </summary>
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy() {
    }

    void Update()
    {
        // Shows the next queued message once no popup is open.
        if (lockObjects.Count == 0 && GlobalPopupMessageQueue.messageQueue.Count > 0)
        {
            // Runs at most one request per frame. The queued actions open a window, which adds it
            // to lockObjects and holds back the rest of the queue until it closes.
            GlobalPopupMessageQueue.messageQueue.Dequeue()();
        }
    }

    /// <summary>
    /// Raises progress by a random step of up to 1% every 0.05 seconds until it reaches 1, then
    /// shows the completion text, waits 2 seconds and closes the window.
    /// </summary>
    IEnumerator TestProgressBar(ProgressPopupWindow progressWindow)
  {
    float progress = 0;
    float progressMax = 1;
    while (progress < progressMax)
    {
      progress += progressMax * 0.01f * UnityEngine.Random.value;
      progressWindow.SetProgress(progress / progressMax).SetStatusMessage("Update Status: " + (progress / progressMax * 100).ToString("F2") + "%");
      yield return new WaitForSeconds(0.05f);
    }
    progressWindow
      .SetProgress(1f)
      .SetStatusMessage("All items updated! Wait a moment. Closing progress window.")
      .SetMessage("Fake update complete!");
    yield return new WaitForSeconds(2);
    progressWindow.Close();
  }

    public void PopUpWindowOpened(object e) {
        PopupWindow.GlobalPopupWindowEvent popupEvent = e as PopupWindow.GlobalPopupWindowEvent;
        lockObjects.Add(popupEvent.popupWindow);
        if(lockObjects.Count != 0)
            background.gameObject.SetActive(true);
    }

    /// <summary>
    /// The background is hidden only when the last open window closes.
    /// </summary>
    public void PopUpWindowClosed(object e) {
        PopupWindow.GlobalPopupWindowEvent popupEvent = e as PopupWindow.GlobalPopupWindowEvent;
        lockObjects.Remove(popupEvent.popupWindow);
        if(lockObjects.Count == 0)
            background.gameObject.SetActive(false);
    }
}
