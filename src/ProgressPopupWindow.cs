/*
 * Popup with a fill bar and a status line. SetProgress clamps its input to 0..1, so 1.02 shows a
 * full bar, and Reset also empties the bar and the status text.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class ProgressPopupWindow : PopupWindow
{
  public Image progressBar;
  public TextMeshProUGUI statusMessage;

  public ProgressPopupWindow SetProgress(float normalizedProgress)
  {
    progressBar.fillAmount = Mathf.Clamp01(normalizedProgress);
    return this;
  }

  public ProgressPopupWindow SetStatusMessage(string text)
  {
    statusMessage.text = text;
    return this;
  }

  public new ProgressPopupWindow Reset()
  {
    base.Reset();
    this.SetProgress(0);
    this.SetStatusMessage("");
    return this;
  }
}
