/*
 * Base for the popup windows. Open and Close toggle the window object and report this window to
 * GlobalPopUpWindows, which tracks open windows to drive the background and the message queue. The
 * setters return the window for chaining.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public abstract class PopupWindow : MonoBehaviour
{
  public RectTransform window;
  public TextMeshProUGUI message;
  public PopupWindow Open()
  {
    window.gameObject.SetActive(true);
    // Requires GlobalPopUpWindows.instance to exist, because every open and close is reported to
    // it.
    GlobalPopUpWindows.instance.PopUpWindowOpened(new GlobalPopupWindowEvent() { popupWindow = this });
    return this;
  }

  public PopupWindow Close()
  {
    window.gameObject.SetActive(false);
    GlobalPopUpWindows.instance.PopUpWindowClosed(new GlobalPopupWindowEvent() { popupWindow = this });
    return this;
  }

  public class GlobalPopupWindowEvent {
      public PopupWindow popupWindow;
  }

  public PopupWindow SetMessage(string text)
  {
    message.text = text;
    return this;
  }

  /// <summary>
  /// Subclasses hide this with new so they can reset their own fields as well.
  /// </summary>
  public PopupWindow Reset(){
      this.SetMessage("");
      return this;
  }
}
