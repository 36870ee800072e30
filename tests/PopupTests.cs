using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PopupTests : CalendarUiTest
{
    GlobalPopUpWindows popups;

    public PopupTests() { GlobalPopupMessageQueue.messageQueue.Clear(); }

    T Popup<T>() where T : PopupWindow
    {
        T popup = Add<T>(popups.transform);
        popup.window = (RectTransform)Child(popup.transform, false).transform;
        popup.message = Add<TextMeshProUGUI>(popup.window);
        return popup;
    }

    void PopupScene()
    {
        UiRoot();
        popups = UiCanvas(typeof(GlobalPopUpWindows)).GetComponent<GlobalPopUpWindows>();
        popups.background = (RectTransform)Child(popups.transform, false).transform;
        ModalPopupWindow modal = popups.modalPopup = Popup<ModalPopupWindow>();
        modal.button = Btn(100, 100, null, modal.window);
        modal.buttonText = Add<TextMeshProUGUI>(modal.window);
        ModalTwoOptionPopupWindow two = popups.modalTwoOptionPopup = Popup<ModalTwoOptionPopupWindow>();
        two.leftButton = Btn(300, 100, null, two.window);
        two.rightButton = Btn(500, 100, null, two.window);
        two.leftButtonText = Add<TextMeshProUGUI>(two.window);
        two.rightButtonText = Add<TextMeshProUGUI>(two.window);
        ProgressPopupWindow progress = popups.progressPopup = Popup<ProgressPopupWindow>();
        progress.progressBar = Add<Image>(progress.window);
        progress.statusMessage = Add<TextMeshProUGUI>(progress.window);
    }

    bool Background { get { return popups.background.gameObject.activeSelf; } }

    [Fact]
    public void QueuedMessagesShowInTurnButtonsCloseAndAct()
    {
        EngineHost.Build(PopupScene);
        var acted = new List<string>();
        GlobalPopupMessageQueue.ModalPopUpMessage("Saved", "Great", () => acted.Add("ok"));
        GlobalPopupMessageQueue.ModalTwoOptionPopUpMessage("Replace?", "No", "Yes", () => acted.Add("no"), () => acted.Add("yes"));
        EngineHost.Frame();
        ModalPopupWindow modal = popups.modalPopup;
        ModalTwoOptionPopupWindow two = popups.modalTwoOptionPopup;
        Assert.Equal((true, false, true), (modal.window.gameObject.activeSelf, two.window.gameObject.activeSelf, Background));
        Assert.Equal(("Saved", "Great"), (modal.message.text, modal.buttonText.text));
        Tap(modal.button);
        Assert.Equal((false, true), (modal.window.gameObject.activeSelf, two.window.gameObject.activeSelf));
        Assert.Equal(("Replace?", "No", "Yes"), (two.message.text, two.leftButtonText.text, two.rightButtonText.text));
        Tap(two.rightButton);
        Assert.Equal(new[] { "ok", "yes" }, acted);
        Assert.False(two.window.gameObject.activeSelf || Background);
    }

    [Fact]
    public void BackgroundStaysWhileAnyIsOpenQueueWaitsAndProgressIsClamped()
    {
        EngineHost.Build(PopupScene);
        ProgressPopupWindow progress = popups.progressPopup;
        progress.Reset().SetProgress(0.4f).SetStatusMessage("40%").Open();
        popups.modalPopup.OpenSimpleWindow("Hello", "Close");
        Tap(popups.modalPopup.button);
        GlobalPopupMessageQueue.ModalPopUpMessage("Later", "Ok");
        EngineHost.Frame();
        Assert.Equal((true, false, 0.4f), (Background, popups.modalPopup.window.gameObject.activeSelf, progress.progressBar.fillAmount));
        progress.SetProgress(1.5f).Close();
        Assert.Equal((false, 1f), (Background, progress.progressBar.fillAmount));
        EngineHost.Frame();
        Assert.Equal((true, "Later"), (Background, popups.modalPopup.message.text));
        progress.Reset();
        Assert.Equal((0f, ""), (progress.progressBar.fillAmount, progress.statusMessage.text));
    }
}
