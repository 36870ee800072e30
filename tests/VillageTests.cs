/*
 * Tests the village's tappable decorations and how their states are saved and restored, built with
 * SceneryTest helpers. Village creates a carousel that toggles its animator speed and a window
 * that cycles through three sprites. It registers both with a MainsceneDataManager and wires a
 * MainSceneInteraction to that manager. Shown reports both states in one string. The first test
 * drives taps and drags and reads MainsceneData.json back; the second seeds the saved files and
 * checks the states that load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VillageTests : SceneryTest
{
    /// <summary>
    /// The sprite names a, b and c are what Shown reports.
    /// </summary>
    readonly Sprite[] looks = { Look("a"), Look("b"), Look("c") };
    main_Carousel carousel;
    main_EasterEggCycle window;

    /// <summary>The village's saved decorations, a carousel (toggle) and a window (cycle), and its tap handling.</summary>
    void Village()
    {
        Cam();
        carousel = Tappable<main_Carousel>("Carousel", "MainsceneEEToggle", 5, 0f, typeof(Animator));
        carousel.carouselAnimators = new List<Animator> { Anim(carousel) };
        window = Tappable<main_EasterEggCycle>("Window", "MainsceneEECycle", 5, 2f, typeof(SpriteRenderer));
        window.decorOptions = looks.ToList();
        var data = New<MainsceneDataManager>("MainsceneData");
        data.MainsceneToggles = new List<GameObject> { carousel.gameObject };
        data.MainsceneCycles = new List<GameObject> { window.gameObject };
        Set(New<MainSceneInteraction>("Interaction"), "mainsceneDataManager", data);
    }

    /// <summary>
    /// Speed of the first carousel animator, then the window's sprite name; e.g. "0 a" untouched,
    /// "1 b" after one toggle and one cycle.
    /// </summary>
    string Shown() { return carousel.carouselAnimators[0].speed + " " + window.GetComponent<SpriteRenderer>().sprite.name; }

    [Fact]
    public void AVillageTapGoesToTheTopLayerATieToABaubleOrAPlayableNeverAToggleAndStatesAreSaved()
    {
        SetDate(15, 12);
        MainSceneClock clock = null;
        main_KittenLeap kitten = null;
        main_KissingElves elves = null;
        EngineHost.Build(() =>
        {
            Loader();
            Village();
            // The Shutter shares the Window's 5 and its x of 2, so the tap at 2 is a tie between a
            // cycle and a toggle.
            Tappable<main_Carousel>("Shutter", "MainsceneEEToggle", 5, 2f).carouselAnimators = new List<Animator>();
            clock = Tappable<MainSceneClock>("Clock", "MainsceneEEClickToPlay", 5, -2f, typeof(AudioSource));
            clock.hourHand = clock.minuteHand = Obj("Hands");
            Tappable<main_Carousel>("Lantern", "MainsceneEEToggle", 5, 4f).carouselAnimators = new List<Animator>();
            kitten = Tappable<main_KittenLeap>("Kitten", "MainsceneEEClickToPlay", 8, 4f);
            kitten.myAnimator = Anim(kitten, "kitten_rest");
            var bauble = Tappable<Bauble>("Bauble3", "Bauble", 4, 6f, typeof(SpriteRenderer));
            bauble.baubleBG = bauble.GetComponent<SpriteRenderer>();
            bauble.dayText = New<TMPro.TextMeshPro>("Day");
            bauble.day = 3;
            bauble.sceneToNavigateTo = "Day3";
            elves = Tappable<main_KissingElves>("Elves", "MainsceneEEClickToPlay", 4, 6f);
            elves.myAnimator = Anim(elves, "idle");
        });
        EngineHost.Frame();
        // Taken after the first frame, so the drag's rotation is measured against the starting
        // pose.
        Quaternion hands = clock.minuteHand.transform.rotation;

        // At x 4 the Lantern (5) and Kitten (8) overlap; the tap goes to the Kitten, whose Leap is
        // its only trigger.
        foreach (float x in new[] { 0f, 2f, 4f }) Tap(x);
        Drag(-2f, 5f);
        Drag(2f);
        EngineHost.RunFor(1f);
        // A second after the drag on the clock, its audio plays and the minute hand has turned
        // more than 10 degrees.
        Assert.True(clock.GetComponent<AudioSource>().isPlaying && Quaternion.Angle(hands, clock.minuteHand.transform.rotation) > 10f);
        EngineHost.RunFor(1.2f);
        // The window ends on b, one step from a, after both the tap and the drag at x 2.
        Assert.Equal("1 b", Shown());
        Assert.Equal(new[] { "Leap" }, kitten.myAnimator.triggers);
        var saved = JsonUtility.FromJson<MainsceneDataObjectDictionaryArray>(File.ReadAllText(Application.persistentDataPath + "/" + "MainsceneData.json")).items;
        // Only the two registered objects are saved: carousel on as 1 and window at index 1.
        Assert.Equal("Carousel=1 Window=1", string.Join(" ", saved.Select(i => i.key + "=" + i.value)));

        // The Bauble and the Elves tie at 4; the bauble takes the tap, marks day 3 at index 2 and
        // loads Day3, and the elves get no trigger.
        Tap(6f);
        Assert.Empty(elves.myAnimator.triggers);
        Assert.True(DateModel.instance.VisitedActivities[2]);
        Assert.True(Loaded("Day3"));
    }

    /// <summary>
    /// A null file means none is written; empty or blank text falls back to speed 0 and sprite a.
    /// The full file traces to Carousel=1 giving speed 1, Window=2 giving c and Rug=1 giving b.
    /// </summary>
    [Theory]
    [InlineData(null, "0 a a")]
    [InlineData("", "0 a a")]
    [InlineData(" \n", "0 a a")]
    [InlineData("{\"items\":[{\"key\":\"Carousel\",\"value\":1},{\"key\":\"Window\",\"value\":2},{\"key\":\"Rug\",\"value\":1}]}", "1 c b")]
    public void VillageAndHouseStatesComeBackAndAMissingOrEmptyFileGivesTheFirst(string file, string shown)
    {
        // The same text seeds both the village and the house file.
        if (file != null) foreach (string name in new[] { "MainsceneData.json", "HomebaseData.json" }) File.WriteAllText(Application.persistentDataPath + "/" + name, file);
        SetDate(15, 12);
        hb_EasterEggCycle rug = null;
        EngineHost.Build(() =>
        {
            Village();
            rug = New<hb_EasterEggCycle>("Rug", typeof(SpriteRenderer));
            rug.decorOptions = looks.ToList();
            var data = New<HomebaseDataManager>("HomebaseData");
            data.HomebaseToggles = new List<GameObject>();
            data.HomebaseCycles = new List<GameObject> { rug.gameObject };
        });
        // One frame lets the managers apply the loaded states before they are read.
        EngineHost.Frame();
        Assert.Equal(shown, Shown() + " " + rug.GetComponent<SpriteRenderer>().sprite.name);
    }
}
