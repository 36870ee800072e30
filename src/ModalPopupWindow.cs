/*
 * Single-button popup whose setters return the window for chaining. The button closes the window
 * and then runs the supplied action. Reset restores an empty message, the label "Ok" and an action
 * that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class ModalPopupWindow : PopupWindow
{
  public Button button;
  public TextMeshProUGUI buttonText;

  public ModalPopupWindow SetButtonText(string text)
  {
    buttonText.text = text;
    return this;
  }

  public ModalPopupWindow SetButtonAction(UnityAction action)
  {
    // Clears the listeners added by earlier calls, so actions from a previous message do not pile
    // up on the button.
    button.onClick.RemoveAllListeners();
    button.onClick.AddListener(() =>
    {
      this.Close();
    });
    button.onClick.AddListener(action);
    return this;
  }

  /// <summary>
  /// new hides the base Reset so a chain keeps the ModalPopupWindow type; a call through a
  /// PopupWindow reference runs only the base Reset.
  /// </summary>
  public new ModalPopupWindow Reset()
  {
    base.Reset();
    this.SetButtonText("Ok");
    this.SetButtonAction(() =>
    {
    });
    return this;
  }

  public ModalPopupWindow OpenSimpleWindow(string message, string buttonText){
      this.Reset().SetButtonText(buttonText).SetMessage(message).Open();
      return this;
  }

}
