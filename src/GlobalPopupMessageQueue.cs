/*
 * Static queue of deferred popup requests. Each method captures its texts and actions in a closure
 * and enqueues it, and GlobalPopUpWindows.Update later runs it, which resets the matching shared
 * window, configures it and opens it. Because a window is configured only when its request is
 * dequeued, a queued message does not overwrite a window already on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using System;
using System.Collections.Generic;
using System.Collections;
using DG.Tweening;

public class GlobalPopupMessageQueue : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared across scenes; requests run in the order they were enqueued.
    /// </summary>
    public static Queue<System.Action> messageQueue = new Queue<System.Action>();
    public static void ModalPopUpMessage(string messageText, string buttonText, System.Action buttonAction = null){
        messageQueue.Enqueue(() =>
        {
            GlobalPopUpWindows.instance.modalPopup
                .Reset()
                .SetButtonAction(() =>
                {
                    // With no action, the button still closes the window, because SetButtonAction
                    // registers Close before this wrapper.
                    if (buttonAction != null) buttonAction();
                }
                )
                .SetButtonText(buttonText)
                .SetMessage(messageText)
                .Open();
        });
    }

    /// <summary>
    /// Each button closes the window before running its own action; a null action leaves only the
    /// close.
    /// </summary>
    public static void ModalTwoOptionPopUpMessage(string messageText, string leftButtonText, string rightButtonText,System.Action leftButtonAction = null, System.Action rightButtonAction = null){
        messageQueue.Enqueue(() =>
        {
            GlobalPopUpWindows.instance.modalTwoOptionPopup
                .Reset()
                .SetLeftButtonAction(() =>
                {
                    if (leftButtonAction != null) leftButtonAction();
                }
                )
                .SetLeftButtonText(leftButtonText)
                .SetRightButtonAction(() =>
                {
                    if (rightButtonAction != null) rightButtonAction();
                }
                )
                .SetRightButtonText(rightButtonText)
                .SetMessage(messageText)
                .Open();
        });
    }
}
