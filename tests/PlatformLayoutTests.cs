using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Xunit;

public class PlatformLayoutTests : EngineTest
{
    /// <summary>The scaler and the canvas picker as a scene gives them, awake on the current device.</summary>
    static (GameObject scaled, Canvas desktop, Canvas mobile) Layout()
    {
        GameObject scaled = null;
        Canvas desktop = null, mobile = null;
        EngineHost.Build(() =>
        {
            scaled = new GameObject("Menu");
            desktop = new GameObject("DesktopCanvas", typeof(Canvas)).GetComponent<Canvas>();
            mobile = new GameObject("MobileCanvas", typeof(Canvas)).GetComponent<Canvas>();
            var scaler = new GameObject("Scaler").AddComponent<AdjustScalePerPlatform>();
            scaler.goToAdjust = new List<GameObject> { scaled };
            var picker = new GameObject("Picker").AddComponent<CanvasPickerPerPlatform>();
            picker.DesktopCanvas = desktop;
            picker.MobileCanvas = mobile;
        });
        return (scaled, desktop, mobile);
    }

    [Fact]
    public void DesktopAndHandheldGetTheirScaleAndCanvas()
    {
        var (scaled, desktop, mobile) = Layout();
        Assert.Equal(new Vector3(0.6f, 0.6f, 1f), scaled.transform.localScale);
        Assert.True(desktop.gameObject.activeSelf);
        Assert.False(mobile.gameObject.activeSelf);

        SystemInfo.deviceType = DeviceType.Handheld;
        (scaled, desktop, mobile) = Layout();
        Assert.Equal(new Vector3(0.9f, 0.9f, 1f), scaled.transform.localScale);
        Assert.False(desktop.gameObject.activeSelf);
        Assert.True(mobile.gameObject.activeSelf);
    }

    [Fact]
    public void SafeAreaBecomesTheAnchorsAndFollowsAChange()
    {
        EngineHost.ScreenSize(1000, 2000);
        Screen.safeArea = new Rect(0f, 100f, 1000f, 1800f);
        var panel = (RectTransform)Make("Panel", typeof(RectTransform), typeof(SafeArea)).transform;
        Assert.Equal(new Vector2(0f, 0.05f), panel.anchorMin);
        Assert.Equal(new Vector2(1f, 0.95f), panel.anchorMax);

        // Turned to landscape: the next frame applies the new area.
        EngineHost.ScreenSize(2000, 1000);
        Screen.safeArea = new Rect(100f, 0f, 1700f, 1000f);
        EngineHost.Frame();
        Assert.Equal(new Vector2(0.05f, 0f), panel.anchorMin);
        Assert.Equal(new Vector2(0.9f, 1f), panel.anchorMax);
    }

    [Fact]
    public void RevealSlidesAndFadesInAndOutThenIsInteractable()
    {
        var go = Make("Panel", typeof(RectTransform), typeof(CanvasGroup), typeof(UI_Reveal));
        var reveal = go.GetComponent<UI_Reveal>();
        reveal.StartPos = Vector3.zero;
        reveal.ReturnPos = new Vector3(0f, -500f, 0f);
        reveal.Duration = 0.5f;
        reveal.fade = true;
        reveal.revealEaseIn = Ease.Linear;
        var rect = (RectTransform)go.transform;
        var group = go.GetComponent<CanvasGroup>();
        rect.anchoredPosition3D = reveal.ReturnPos;
        EngineHost.Frame();

        reveal.RevealIn();
        Assert.Equal(0f, group.alpha);
        Assert.False(group.interactable);
        EngineHost.Frames(2);
        Assert.InRange(group.alpha, 0.01f, 0.99f);
        Assert.False(group.interactable);
        EngineHost.RunFor(0.6f);
        Assert.Equal(reveal.StartPos, rect.anchoredPosition3D);
        Assert.Equal(1f, group.alpha);
        Assert.True(group.interactable);

        reveal.RevealOut();
        Assert.False(group.interactable);
        EngineHost.RunFor(0.6f);
        Assert.Equal(reveal.ReturnPos, rect.anchoredPosition3D);
        Assert.Equal(0f, group.alpha);
        Assert.True(group.interactable);

        // In again: it fades from 0 back up to full.
        reveal.RevealIn();
        Assert.Equal(0f, group.alpha);
        EngineHost.RunFor(0.6f);
        Assert.Equal(1f, group.alpha);
    }
}
