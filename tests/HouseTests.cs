/*
 * Builds the home scene's decorations in code and checks them through what they show: toggles, a
 * two-part garland, a fireplace, window snow, a staggered group of lights and a chair that cycles
 * sprites. House builds the scene and lists each decoration in HomebaseDataManager, and Shown
 * reads their visible state into one string. The tests tap at world x positions, run time and
 * reload the scene to check that states come back from the saved data. Further tests cover which
 * object a tap picks among layers and the click-to-play decorations.
 */
using System.Collections.Generic;
using System.Linq;
using FTRuntime;
using UnityEngine;
using Xunit;

public class HouseTests : SceneryTest
{
    hb_EasterEggToggle lamp;
    hb_Garland garland;
    hb_FireplaceFlicker fire;
    hb_windowSnow snow;
    hb_EasterEggToggleGroup lights;
    hb_EasterEggCycle_Chair chair;

    /// <summary>
    /// Parents a new sprite renderer under the decoration; the lights group is read back through
    /// these children.
    /// </summary>
    static SpriteRenderer Part(string name, Component parent)
    {
        var part = New<SpriteRenderer>(name);
        part.transform.SetParent(parent.transform);
        return part;
    }

    /// <summary>The house with its saved decorations, each listed in the data manager under its name.</summary>
    void House()
    {
        Cam();
        lamp = Tappable<hb_EasterEggToggle>("Lamp", "HomebaseEEToggle", 5, -6f, typeof(SpriteRenderer), typeof(AudioSource));
        garland = Tappable<hb_Garland>("Garland", "HomebaseEEToggle", 5, -4f);
        garland.garlandStatic = Part("Static", garland).gameObject;
        garland.garlandTwinkle = Part("Twinkle", garland).gameObject;
        fire = Tappable<hb_FireplaceFlicker>("Fire", "HomebaseEEToggle", 5, -2f, typeof(AudioSource), typeof(ParticleSystem));
        fire.flames = Part("Flames", fire); fire.glow = Part("Glow", fire); fire.litBG = Part("Lit", fire);
        fire.embers = fire.GetComponent<ParticleSystem>();
        snow = Tappable<hb_windowSnow>("Snow", "HomebaseEEToggle", 5, 0f, typeof(AudioSource), typeof(ParticleSystem));
        snow.mySnow = snow.GetComponent<ParticleSystem>();
        snow.myMaterial = new Material();
        lights = Tappable<hb_EasterEggToggleGroup>("Lights", "HomebaseEEToggle", 5, 2f, typeof(AudioSource));
        Part("Light1", lights); Part("Light2", lights);
        lights.staggerAmount = 0.2f;
        chair = Tappable<hb_EasterEggCycle_Chair>("Chair", "HomebaseEECycle", 5, 4f);
        chair.myChairSpriteRenderer = Part("Seat", chair); chair.myArmSpriteRenderer = Part("Arm", chair);
        chair.decorChairOptions = chair.decorArmOptions = new List<Sprite> { Look("a"), Look("b") };
        var data = New<HomebaseDataManager>("HomebaseData");
        // These five toggles and the chair cycle are the objects whose states the reload checks
        // expect back.
        data.HomebaseToggles = new Component[] { lamp, garland, fire, snow, lights }.Select(c => c.gameObject).ToList();
        data.HomebaseCycles = new List<GameObject> { chair.gameObject };
        Set(New<HomebaseInteraction>("Interaction"), "homebaseDataManager", data);
    }

    /// <summary>Each decoration's state, read from what shows.</summary>
    string Shown()
    {
        // In order: lamp alpha, garland static and twinkle shown, flame alpha, ember emission
        // rate, snow playing, snow material alpha, light alphas, and chair arm sprite.
        return string.Join(" ", lamp.GetComponent<SpriteRenderer>().color.a, garland.garlandStatic.activeSelf, garland.garlandTwinkle.activeSelf,
            fire.flames.color.a, fire.embers.emissionRate, snow.mySnow.isPlaying, snow.myMaterial.color.a, Alphas(), chair.myArmSpriteRenderer.sprite.name);
    }

    /// <summary>
    /// Rounds each light's alpha up, so a light still fading in already counts as 1.
    /// </summary>
    string Alphas() { return string.Concat(lights.GetComponentsInChildren<SpriteRenderer>().Select(r => Mathf.Ceil(r.color.a))); }

    [Fact]
    public void HouseTapsToggleAndCycleDecorationsAndTheyComeBackFromHomebaseData()
    {
        EngineHost.Scenes["Homebase"] = House;
        Load("Homebase");
        // With nothing saved, every decoration starts off and the chair shows sprite a.
        Assert.Equal("0 False False 0 0 False 1 00 a", Shown());

        // Taps the lamp, the garland twice, the fire, the snow, the chair and the lights.
        foreach (float x in new[] { -6f, -4f, -4f, -2f, 0f, 4f, 2f }) Tap(x);
        EngineHost.RunFor(0.15f);
        // With a 0.2 second stagger, the first light is on after 0.15 seconds and the second is
        // not yet.
        Assert.Equal("10", Alphas());
        EngineHost.RunFor(1.4f);
        Assert.True(fire.GetComponent<AudioSource>().isPlaying && snow.GetComponent<AudioSource>().isPlaying);
        // The second garland tap shows the twinkle alongside the static part, and the fire's
        // embers emit at 20.
        Assert.Equal("1 True True 1 20 True 1 11 b", Shown());
        Load("Homebase");
        // Reloading rebuilds the scene, and the same states come back from the saved data.
        Assert.Equal("1 True True 1 20 True 1 11 b", Shown());

        // One tap each now turns everything off; the garland goes from twinkle straight to off,
        // and the snow material fades to 0.
        foreach (float x in new[] { -6f, -4f, -2f, 0f, 2f, 4f }) Tap(x);
        EngineHost.RunFor(1.5f);
        Assert.Equal("0 False False 0 0 False 0 00 a", Shown());
        Load("Homebase");
        // After the reload the snow material reads 1 again, because House makes a new one, while
        // every other state comes back off.
        Assert.Equal("0 False False 0 0 False 1 00 a", Shown());
    }

    [Fact]
    public void AHouseTapTakesTheHighestLayerFromZeroTheFirstOfATieAndKeepsADoor()
    {
        SetDate(10, 12);
        SwfClipController tv = null;
        EngineHost.Build(() =>
        {
            var door = Tappable<HomebaseSceneNav>("Door", "HomebaseSceneNav", 3, 0f);
            door.sceneToNavigateTo = "Day4";
            door.dayNumber = 4;
            tv = Tappable<SwfClipController>("TV", "HomebaseEEClickToPlay", 5, -6f, typeof(hb_EasterEggPlaySWF));
            House();
            Loader();
            // Moves the chair to layer 0, so the tap at x 4 has to reach an object on layer zero.
            chair.gameObject.layer = 0;
        });
        EngineHost.Frames(2);

        // The tap cycles the chair to b. The drag over x -6 plays the TV, which was built first of
        // the two layer 5 objects there, and leaves the lamp off.
        Tap(4f);
        Drag(-6f, 5f);
        Assert.True(tv.isPlaying);
        // A drag ending at x 4 leaves the chair at b.
        Drag(4f);
        EngineHost.RunFor(1f);
        Assert.Equal("0 False False 0 0 False 1 00 b", Shown());

        // At x 0, the door on layer 3 is taken over the layer 5 snow. The snow stays off, day 4 is
        // marked visited at index 3, Homebase is saved as the last scene, and Day4 loads.
        Tap(0f);
        Assert.False(snow.mySnow.isPlaying);
        Assert.True(DateModel.instance.VisitedActivities[3]);
        Assert.Equal("Homebase", PlayerPrefs.GetString("LAST_SCENE_VISIT"));
        Assert.True(Loaded("Day4"));
    }

    [Fact]
    public void ClickToPlayTapsRingTheShownPetsStuffTheStockingInTurnAndPlayTheClipNotRestartingThem()
    {
        hb_PetRandomizer perch = null;
        SpriteRenderer stocking = null;
        SwfClipController tv = null;
        EngineHost.Scenes["Homebase"] = () =>
        {
            House();
            perch = Tappable<hb_PetRandomizer>("Perch", "HomebaseEEClickToPlay", 5, 6f);
            perch.klokkestreng = Obj("Bell", 0f, typeof(AudioSource));
            perch.petGroup = new[] { Obj("Cats"), Obj("Dogs"), Obj("Owls") };
            foreach (GameObject g in perch.petGroup)
                for (int i = 0; i < 2; i++) New<SwfClipController>("Pet", typeof(AudioSource)).transform.SetParent(g.transform);
            stocking = Tappable<SpriteRenderer>("Stocking", "HomebaseEEClickToPlay", 5, 0f, typeof(AudioSource));
            stocking.gameObject.AddComponent<hb_StockingStuffer>().stufferTexture = new[] { Look("s0"), Look("s1") };
            tv = Tappable<SwfClipController>("TV", "HomebaseEEClickToPlay", 5, -8f, typeof(hb_EasterEggPlaySWF), typeof(AudioSource));
        };
        Load("Homebase");
        // Counts, for each pet group, the children that meet f, including inactive ones; "111"
        // means one pet in each group.
        string Pets(System.Func<SwfClipController, bool> f) { return string.Concat(perch.petGroup.Select(g => g.GetComponentsInChildren<SwfClipController>(true).Count(f))); }
        bool Sounds(Component c) { return c.GetComponent<AudioSource>().isPlaying; }
        var sprites = new List<string>();
        void TapAll()
        {
            Tap(6f);
            Tap(-8f);
            // The stocking is clicked at its own screen point rather than through Tap, and each
            // round records its sprite name.
            Vector3 s = Camera.main.WorldToScreenPoint(stocking.transform.position);
            EngineHost.Click(s.x, s.y);
            sprites.Add(stocking.sprite.name);
        }
        Assert.Equal("111", Pets(c => c.gameObject.activeSelf));

        TapAll();
        // The first round starts one shown pet per group, each with its sound, plus the bell, the
        // TV and the stocking.
        Assert.Equal("111", Pets(c => c.isPlaying && c.gameObject.activeSelf && Sounds(c)));
        Assert.True(Sounds(perch.klokkestreng.transform) && tv.isPlaying && Sounds(tv) && Sounds(stocking));
        EngineHost.RunFor(0.3f);
        Assert.True(stocking.transform.position.y > -4.5f);
        // A second round while all are still playing restarts nothing: 0.65 seconds later the pets
        // and the TV have stopped and the bell is at y 0.5.
        TapAll();
        EngineHost.RunFor(0.65f);
        Assert.Equal("000", Pets(c => c.isPlaying));
        Assert.False(tv.isPlaying);
        Assert.Equal(0.5f, perch.klokkestreng.transform.position.y, 3);
        EngineHost.RunFor(1.2f);
        // By then the stocking has come back to rest at (8.19, -4.66, 0).
        Assert.Equal(new Vector3(8.19f, -4.66f, 0f), stocking.transform.position);
        TapAll();
        Assert.Equal("111", Pets(c => c.isPlaying));
        EngineHost.RunFor(2.2f);
        TapAll();
        // The tap made while the stocking was moving left s0; later rounds take s1 and then wrap
        // to s0.
        Assert.Equal(new[] { "s0", "s0", "s1", "s0" }, sprites);
    }
}
