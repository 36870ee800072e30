/*
 * Two-button popup with the same chaining setters as the single-button window, one set per button.
 * Each button closes the window before running its own action, so the window closes whichever
 * button is pressed. Reset clears the message and gives both buttons the label "Ok" and an action
 * that does nothing, removing the previous listeners through the action setters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;
using DG.Tweening;

public class ModalTwoOptionPopupWindow : PopupWindow
{
  public Button leftButton;
  public TextMeshProUGUI leftButtonText;

  public Button rightButton;
  public TextMeshProUGUI rightButtonText;

  public ModalTwoOptionPopupWindow SetLeftButtonText(string text)
  {
    leftButtonText.text = text;
    return this;
  }
  public ModalTwoOptionPopupWindow SetRightButtonText(string text)
  {
    rightButtonText.text = text;
    return this;
  }

  public ModalTwoOptionPopupWindow SetLeftButtonAction(UnityAction action)
  {
    // Clears this button's listeners from earlier calls before adding Close and then the new
    // action.
    leftButton.onClick.RemoveAllListeners();
    leftButton.onClick.AddListener(() =>
    {
      this.Close();
    });
    leftButton.onClick.AddListener(action);
    return this;
  }
  public ModalTwoOptionPopupWindow SetRightButtonAction(UnityAction action)
  {
    rightButton.onClick.RemoveAllListeners();
    rightButton.onClick.AddListener(() =>
    {
      this.Close();
    });
    rightButton.onClick.AddListener(action);
    return this;
  }

  /// <summary>
  /// new hides the base Reset; a call through a PopupWindow reference clears only the message.
  /// </summary>
  public new ModalTwoOptionPopupWindow Reset()
  {
    base.Reset();
    this.SetLeftButtonText("Ok");
    this.SetLeftButtonAction(() =>
    {
    });
    this.SetRightButtonText("Ok");
    this.SetRightButtonAction(() =>
    {
    });
    return this;
  }
}
