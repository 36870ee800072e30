/*
 * Exercises DateModel and the screens built on it: the time debug screen, the day and daytime
 * rules, stored visits and the visit streak, the calendar grid, the once-a-day prompt and the
 * ornament baubles. Dates are forced through DateModel's override, and interactions are pointer
 * clicks at the screen position of a button or object. Restart clears every object and reads
 * PlayerPrefs back, so the tests use it to check what survives a new run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class CalendarTests : CalendarUiTest
{
    /// <summary>
    /// One instance of each sprite; the assertions compare sprites by reference, so a look is known
    /// only by the field it came from.
    /// </summary>
    readonly Sprite locked = Art("locked"), unlocked = Art("unlocked"), current = Art("current"), home = Art("home"),
        active = Art("active"), disabled = Art("disabled"), on = Art("on"), off = Art("off");

    /// <summary>
    /// Day 10 at 9:30 counts as day time; the night button keeps the day and switches to night;
    /// reset drops the override, and the status falls back to day 25, the day DateModel reports
    /// with no override in the next test.
    /// </summary>
    [Fact]
    public void TimeDebugScreenSetsTheDateAndShowsIt()
    {
        TimeDebug debug = null;
        Button set = null, night = null, reset = null;
        EngineHost.Build(() =>
        {
            UiRoot();
            debug = Add<TimeDebug>(ui);
            debug.status = Add<Text>(ui); debug.consecutiveVisits = Add<Text>(ui); debug.dayNightStatus = Add<Text>(ui);
            debug.overrideDay = Add<InputField>(ui); debug.overrideHours = Add<InputField>(ui); debug.overrideMinutes = Add<InputField>(ui);
            debug.overrideMonth = Add<Dropdown>(ui);
            set = Btn(100, 100, debug.OverrideDate); night = Btn(300, 100, debug.OverrideToNight); reset = Btn(500, 100, debug.ResetOverride);
        });
        debug.overrideDay.text = "10"; debug.overrideHours.text = "9"; debug.overrideMinutes.text = "30";
        Tap(set);
        Assert.Equal(("Todays calendar day is: 10", "It is currently Day time"), (debug.status.text, debug.dayNightStatus.text));
        Tap(night);
        Assert.Equal(("Todays calendar day is: 10", "It is currently Night time"), (debug.status.text, debug.dayNightStatus.text));
        Tap(reset);
        Assert.Equal("Todays calendar day is: 25", debug.status.text);
    }

    [Fact]
    public void DayAndDaytimeFollowTheSeasonAndOverrides()
    {
        DateModel m = DateModel.instance;
        Assert.Equal((25, true), (m.CurrentCalendarDay, m.isPastChristmas()));
        // On 30 November the calendar has not started and the day is 0.
        Day(30, month: 11);
        Assert.Equal((0, false), (m.CurrentCalendarDay, m.hasCalendarStarted()));
        Day(1, 0);
        Assert.Equal(1, m.CurrentCalendarDay);
        // At 23:00 on the 24th it is still day 24 and the calendar is not finished; advanceDay
        // moves to the 25th, which counts as finished but not yet past Christmas.
        Day(24, 23);
        Assert.Equal((24, false), (m.CurrentCalendarDay, m.hasCalendarFinished()));
        m.advanceDay();
        Assert.Equal((25, true, false), (m.CurrentCalendarDay, m.hasCalendarFinished(), m.isPastChristmas()));
        // A date in the following January reports day 25 and past Christmas.
        m.setOverrides(2021, 1, 5, 12, 0, 0);
        Assert.Equal((25, true), (m.CurrentCalendarDay, m.isPastChristmas()));
        // Day time runs from 06:00 inclusive to 18:00 exclusive; each row is the minute on either
        // side of a boundary.
        foreach (var (hour, minute, day) in new[] { (5, 59, false), (6, 0, true), (17, 59, true), (18, 0, false) })
        {
            m.setOverrides(2020, 12, 10, hour, minute, 0);
            Assert.Equal((day, !day), (m.isDay(), m.isNight()));
        }
    }

    [Fact]
    public void VisitsAreStoredStreakGrowsAfterOneDayOnly()
    {
        // Activity numbers are one-based: 3 sets index 2, while 26 sets none of indices 0 to 24.
        DateModel.instance.visitedActivity(3);
        DateModel.instance.visitedActivity(26);
        // Restart reads PlayerPrefs back, so the check proves the visit was stored and not only
        // held in memory.
        Restart();
        Assert.Equal(new[] { 2 }, Enumerable.Range(0, 25).Where(i => DateModel.instance.VisitedActivities[i]));
        foreach (var (daysAgo, streak) in new[] { (1, 5), (3, 0) })
        {
            Restart();
            // A last visit one day ago extends a streak of 4 to 5; one three days ago resets it to
            // 0. Either way last_visit is rewritten to today's short date.
            PlayerPrefs.SetString("last_visit", DateTime.Today.AddDays(-daysAgo).ToShortDateString());
            PlayerPrefs.SetInt("consecutive_days", 4);
            Assert.Equal(streak, DateModel.instance.ConsecutiveDays);
            Assert.Equal(DateTime.Today.ToShortDateString(), PlayerPrefs.GetString("last_visit"));
        }
    }

    /// <summary>
    /// Builds an inactive ActivityCalendar with 25 day buttons in a 5×5 grid, 200 pixels apart from
    /// (100, 100): day 7 is column 1, row 1, at (300, 300). The click lambda reads item, which is
    /// assigned after the button exists, so each tap calls NavigateToDay on its own item.
    /// </summary>
    ActivityCalendar CalendarDays()
    {
        var calendar = Add<ActivityCalendar>(ui, false);
        calendar.calendarItems = Enumerable.Range(1, 25).Select(day =>
        {
            ActivityCalendarItem item = null;
            Button b = Btn(100 + 200 * ((day - 1) % 5), 100 + 200 * ((day - 1) / 5), () => item.NavigateToDay(), calendar.transform);
            item = b.gameObject.AddComponent<ActivityCalendarItem>();
            item.day = day; item.sceneToNavigateTo = "Day" + day; item.button = b;
            item.dayGameObject = Child(b.transform); item.ornamentGameObject = Child(b.transform); item.glow = Child(b.transform);
            item.ornamentRenderer = Add<Image>(item.ornamentGameObject.transform);
            item.dayDateTMP = Add<TextMeshProUGUI>(b.transform); item.ornamentDateTMP = Add<TextMeshProUGUI>(b.transform);
            item.lockedOrnament = locked; item.unlockedOrnament = unlocked; item.currentDayOrnament = current;
            return item;
        }).ToArray();
        return calendar;
    }

    [Fact]
    public void CalendarShowsDayStatesAndATapVisitsAndLoads()
    {
        Loader();
        // On day 10 with activity 3 visited, day 2 is unlocked, day 10 current and day 11 locked,
        // and day 3 shows its glow instead of its ornament.
        Day(10);
        DateModel.instance.visitedActivity(3);
        ActivityCalendarCanvas canvas = null;
        Button show = null;
        EngineHost.Build(() =>
        {
            UiRoot();
            canvas = Add<ActivityCalendarCanvas>(ui);
            canvas.overlay = Child(ui, false);
            canvas.desktopCalendar = CalendarDays();
            canvas.mobileCalendar = CalendarDays();
            show = Btn(1800, 1000, canvas.onActivityCalendarButtonClick);
        });
        EngineHost.Frame();
        Tap(show);
        ActivityCalendarItem[] items = canvas.desktopCalendar.calendarItems;
        // Only the desktop calendar is expected to become active with the overlay.
        Assert.Equal((true, false), (canvas.overlay.activeSelf, canvas.mobileCalendar.gameObject.activeSelf));
        Assert.Equal(new[] { unlocked, current, locked }, new[] { 1, 9, 10 }.Select(i => items[i].ornamentRenderer.sprite));
        Assert.Equal((true, false), (items[2].glow.activeSelf, items[2].ornamentGameObject.activeSelf));
        // Day 11 is locked: tapping it loads nothing, as the history holding only Day10 shows, yet
        // its date text still reads "11".
        Tap(items[10]);
        Assert.Equal("11", items[10].dayDateTMP.text);
        // Tapping today's item records activity 10 as visited (index 9) and loads Day10.
        Tap(items[9]);
        WaitForScene("Day10");
        Assert.Equal(new[] { "Day10" }, SceneManager.history);
        Assert.True(DateModel.instance.VisitedActivities[9]);
    }

    [Fact]
    public void PromptShowsOnceADayAfterOnboardingAndContinueVisits()
    {
        Loader();
        DailyPromptCanvas prompt = null;
        Button go = null;
        EngineHost.Scenes["MainScene"] = () =>
        {
            UiRoot();
            prompt = Add<DailyPromptCanvas>(ui);
            prompt.overlay = Child(ui);
            DailyPrompt modal = prompt.dailyPromptModal = Add<DailyPrompt>(ui);
            modal.dailyPrompts = Enumerable.Range(0, 25).Select(i => Child(modal.transform)).ToArray();
            modal.scenesToGoTo = Enumerable.Range(1, 25).Select(d => "Day" + d).ToArray();
            go = Btn(100, 100, modal.onContinueButtonClicked, modal.transform);
        };
        var shown = new List<bool>();
        // Each visit forces noon on the given date, loads MainScene afresh and records whether the
        // prompt overlay came up.
        void Visit(int day, int month = 12) { Day(day, 12, month); Load("MainScene"); shown.Add(prompt.overlay.activeSelf); }
        // Before the onboarding flag is set, the prompt stays hidden.
        Visit(10);
        // The main scene's onboarding keeps its first-run flag under this key.
        PlayerPrefs.SetInt("GENERAL_ONBOARDING", 1);
        Visit(11);
        // A second load on the same day brings no prompt.
        Visit(11);
        DateModel.instance.visitedActivity(12);
        // Day 12 is already visited, so no prompt; the 27th and 30 November fall outside the
        // calendar, so none either; day 13 shows it again.
        Visit(12);
        Visit(27);
        Visit(30, 11);
        Visit(13);
        Assert.Equal(new[] { false, true, false, false, false, false, true }, shown);
        // The modal shows only today's prompt, index 12 for day 13.
        Assert.Equal((false, true), (prompt.dailyPromptModal.dailyPrompts[11].activeSelf, prompt.dailyPromptModal.dailyPrompts[12].activeSelf));
        // Continue opens today's scene and records the visit.
        Tap(go);
        WaitForScene("Day13");
        Assert.True(DateModel.instance.VisitedActivities[12]);
    }

    /// <summary>
    /// Set by OrnamentScene, which runs inside Build, and read by the ornament test afterwards; a
    /// rebuild after Restart replaces them.
    /// </summary>
    Bauble[] baubles;
    BaubleManager manager;
    Button toggle;

    /// <summary>
    /// Baubles for days 0, 9, 10 and 11 stand at x = -6, -2, 2 and 6 in front of a camera tagged
    /// MainCamera at z -10, which Camera.main needs for the clicks that aim by screen point.
    /// </summary>
    void OrnamentScene()
    {
        UiRoot();
        new GameObject("Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0f, 0f, -10f);
        new GameObject("Interaction", typeof(MainSceneInteraction));
        manager = new GameObject("Baubles", typeof(BaubleManager)).GetComponent<BaubleManager>();
        baubles = new[] { 0, 9, 10, 11 }.Select((day, i) =>
        {
            var b = new GameObject("Bauble", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Bauble)) { tag = "Bauble" }.GetComponent<Bauble>();
            b.transform.position = new Vector3(4 * i - 6, 0f, 0f);
            b.day = day; b.sceneToNavigateTo = "Day" + day;
            b.baubleBG = b.GetComponent<SpriteRenderer>();
            b.dayText = Add<TextMeshPro>(b.transform);
            b.activeSprite = active; b.currentSprite = current; b.disabledSprite = disabled; b.homebaseSprite = home;
            return b;
        }).ToArray();
        manager.baubles = baubles.ToList();
        manager.DesktopBaubleButtonIcon = Add<Image>(ui);
        manager.BaublesCurrentlyOnSprite = on; manager.BaublesCurrentlyOffSprite = off;
        toggle = Btn(100, 1000, manager.ToggleBaublesShownPreference);
    }

    [Fact]
    public void OrnamentsFollowTheDayFadeOnShowHideKeepItAndOnlyOpenOnesNavigate()
    {
        Day(10);
        EngineHost.Build(OrnamentScene);
        EngineHost.Frame();
        // On day 10, day 0 is home, day 9 active, day 10 current and day 11 disabled, and day 0
        // shows no number.
        Assert.Equal(new[] { home, active, current, disabled }, baubles.Select(b => b.baubleBG.sprite));
        Assert.Equal((false, "11", on), (baubles[0].dayText.enabled, baubles[3].dayText.text, manager.DesktopBaubleButtonIcon.sprite));
        Tap(toggle);
        Tap(toggle);
        Assert.Equal((0, off), (PlayerPrefs.GetInt("baubles_shown"), manager.DesktopBaubleButtonIcon.sprite));
        // The hide fade finishes within 1.6 s, leaving each bauble inactive with alpha 0.
        EngineHost.RunFor(1.6f);
        Assert.All(baubles, b => Assert.Equal((false, 0f), (b.gameObject.activeSelf, b.baubleBG.color.a)));
        Tap(toggle);
        // Showing reactivates the bauble at once and animates it in; after 1.6 s the animation has
        // ended.
        Assert.True(baubles[0].gameObject.activeSelf && baubles[0].IsAnimating);
        EngineHost.RunFor(1.6f);
        Assert.All(baubles, b => Assert.Equal((true, 1f), (b.gameObject.activeSelf, b.dayText.color.a)));
        Assert.Equal((1, false), (PlayerPrefs.GetInt("baubles_shown"), baubles[0].IsAnimating));
        // Hide again, then restart: the stored preference must keep the baubles hidden and the
        // icon off two frames into the new run.
        Tap(toggle);
        Restart();
        Loader();
        Day(10);
        EngineHost.Build(OrnamentScene);
        EngineHost.Frames(2);
        Assert.Equal(off, manager.DesktopBaubleButtonIcon.sprite);
        Assert.All(baubles, b => Assert.False(b.gameObject.activeSelf));
        Tap(toggle);
        EngineHost.RunFor(1.6f);
        // Day 11 is clicked first; it must not navigate, so only Day10 appears in the history.
        foreach (Bauble b in new[] { baubles[3], baubles[2] })
        {
            Vector3 p = Camera.main.WorldToScreenPoint(b.transform.position);
            EngineHost.Click(p.x, p.y);
        }
        WaitForScene("Day10");
        Assert.Equal(new[] { "Day10" }, SceneManager.history);
        Assert.True(DateModel.instance.VisitedActivities[9]);
    }
}
