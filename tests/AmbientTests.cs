/*
 * Drives the scenery components through a scene host and checks what they show: day and night
 * visuals and unlocks, looping walkers and villager animations, the dragging and scrolling camera
 * with its parallax layers, and the random start points of looping clips. Each test builds its
 * objects inside EngineHost.Build, advances simulated time with RunFor or Frame, then asserts on
 * component state such as active flags, sprites, colours, animator speeds and trigger lists.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Playables;
using Xunit;

public class AmbientTests : SceneryTest
{
    /// <summary>
    /// Each row gives the day, the hour, whether activity 10 was visited, and the expected summary.
    /// The four digits are the active flags of Lights, Sun, Sleigh2 and Sleigh3; then come the
    /// House and Window sprite names, the Tree tint, which snow gradient is live, the Moon sprite
    /// name, the carousel speed and the reindeer's triggers. Row one, noon on day 5: Lights hidden,
    /// Sun shown, Sleigh2 still hidden before day 10, Sleigh3 shown until then, moon "5", carousel
    /// stopped.
    /// </summary>
    [Theory]
    [InlineData(5, 12, false, "0101 day day white day 5 0 Graze")]
    [InlineData(5, 22, true, "1010 night night blue night 5 0 IsNight Graze")]
    [InlineData(20, 5, false, "1010 night night blue night 20 1 IsNight Graze")]
    public void SceneryFollowsTheHourAndUnlocksFollowTheDayOrAVisit(int day, int hour, bool visited, string shown)
    {
        SetDate(day, hour);
        // On day 5, visiting activity 10 flips both sleighs as if day 10 had been reached, which
        // is why the second row's last two digits read 10.
        if (visited) DateModel.instance.visitedActivity(10);
        // Sprites are told apart only by name, so the expected "day" and "night" come straight
        // from these two.
        var looks = new[] { Look("day"), Look("night") };
        var dayGradient = new Gradient();
        var shows = new GameObject[4];
        EngineHost.Build(() =>
        {
            shows[0] = Obj("Lights", 0f, typeof(main_HideDayNight));
            shows[1] = Obj("Sun", 0f, typeof(main_HideDayNight));
            // Lights keep the default flag and are hidden at noon; Sun, with the flag cleared,
            // shows at noon and hides at night.
            shows[1].GetComponent<main_HideDayNight>().hideDuringDay = false;
            for (int i = 2; i < 4; i++)
            {
                var until = New<MainsceneHideUntilDay>("Sleigh" + i);
                until.hideUntilDay = 10;
                // Sleigh2 appears once day 10 is reached and Sleigh3 only until then, so day 20 in
                // the third row also gives 10.
                until.showUntilDayReached = i == 3;
                shows[i] = until.gameObject;
            }
            var swap = New<main_SwapDayNight>("House", typeof(SpriteRenderer));
            swap.dayTexture = looks[0]; swap.nightTexture = looks[1];
            var window = New<BuilderWindow>("Window", typeof(SpriteRenderer));
            window.spriteRenderer = window.GetComponent<SpriteRenderer>();
            window.daySprite = looks[0]; window.nightSprite = looks[1];
            New<main_TintDayNight>("Tree", typeof(SpriteRenderer)).myColor = Color.blue;
            var snow = New<main_SnowDayNight>("Snow", typeof(ParticleSystem));
            // The snow check compares the live gradient to dayGradient by reference, so the night
            // gradient only needs to be a different instance.
            snow.dayGradient = dayGradient; snow.nightGradient = new Gradient();
            // Twenty-five moon sprites named 1 to 25; the rows expect the one named after the
            // calendar day, "5" or "20".
            New<main_MoonPhases>("Moon", typeof(SpriteRenderer)).MoonSprites = Enumerable.Range(1, 25).Select(i => Look(i.ToString())).ToList();
            var carousel = New<main_Carousel>("Carousel", typeof(Animator));
            // Carousel speed is expected to be 0 on day 5 and 1 on day 20, whatever the hour.
            carousel.carouselAnimators = new List<Animator> { carousel.GetComponent<Animator>() };
            New<main_Reindeer>("Reindeer", typeof(Animator)).loopRange = Vector2.one;
        });
        EngineHost.RunFor(1.1f);

        SpriteRenderer Drawn(string name) { return GameObject.Find(name).GetComponent<SpriteRenderer>(); }
        Assert.Equal(shown, string.Join(" ", string.Concat(shows.Select(g => g.activeSelf ? 1 : 0)), Drawn("House").sprite.name, Drawn("Window").sprite.name,
            Drawn("Tree").color == Color.blue ? "blue" : "white", GameObject.Find("Snow").GetComponent<ParticleSystem>().colorOverLifetime.color.gradient == dayGradient ? "day" : "night",
            Drawn("Moon").sprite.name, GameObject.Find("Carousel").GetComponent<Animator>().speed, string.Join(" ", GameObject.Find("Reindeer").GetComponent<Animator>().triggers)));
    }

    /// <summary>
    /// Timeline from Build: after 0.5 s the walker is partway to x 3; by 1.3 s both movers sit at
    /// their end points with animator speed 0, inside their 0.5 s pause; by 1.8 s the Yoyo loop is
    /// bringing them back, the walker flipped and the group mirrored, at speed 1.
    /// </summary>
    [Fact]
    public void WalkersWalkPauseAndTurnBackAndTheVillagersDrinkLookAroundAndSparkle()
    {
        main_Walker walker = null;
        main_WalkerGroup skaters = null;
        Animator drinker = null, glogg = null, bear = null;
        SpriteRenderer steam = null;
        PlayableDirector sparkle = null;
        var pairs = new List<GameObject>[2];
        EngineHost.Build(() =>
        {
            walker = New<main_Walker>("Walker", typeof(SpriteRenderer), typeof(Animator));
            walker.endPos = new Vector3(3f, 0f, 0f);
            skaters = New<main_WalkerGroup>("Skaters");
            skaters.endX = -2f;
            skaters.myAnimators = new List<Animator> { New<Animator>("Skater") };
            // A pause range with equal ends fixes every pause at 0.5 s, which keeps the time
            // checks below deterministic.
            walker.loopPauseRange = skaters.loopPauseRange = new Vector2(0.5f, 0.5f);
            walker.loopType = skaters.loopType = LoopType.Yoyo;
            (drinker = New<Animator>("Drinker")).gameObject.AddComponent<main_BakeryDrink>().loopPauseRange = Vector2.one;
            var drink = (glogg = New<Animator>("Glogg")).gameObject.AddComponent<main_Glogg>();
            drink.loopPauseRange = Vector2.one;
            drink.Steam = steam = New<SpriteRenderer>("Steam");
            (bear = New<Animator>("Bear")).gameObject.AddComponent<main_PolarBear>().loopRange = Vector2.one;
            var stand = New<main_GloggSequencer>("GloggStand");
            // Three drinkers and three steams; the stand is expected to keep the two lists in
            // step, index by index.
            for (int i = 0; i < 2; i++) pairs[i] = Enumerable.Range(0, 3).Select(n => Obj("Glogger" + n)).ToList();
            stand.Drinkers = pairs[0].ToList();
            stand.Steams = pairs[1].ToList();
            sparkle = New<PlayableDirector>("Sparkle");
            // A 9 s timeline; the checks expect sparkleRandom to have moved it to a random start
            // by the end of Build.
            sparkle.duration = 9.0;
            var random = sparkle.gameObject.AddComponent<sparkleRandom>();
            random.myDirector = sparkle;
            random.myAnimator = Anim(sparkle);
        });
        Assert.InRange(sparkle.time, 2.0 / 12, 98.0 / 12);
        Animator legs = walker.GetComponent<Animator>(), skater = skaters.myAnimators[0];

        EngineHost.RunFor(0.5f);
        Assert.InRange(walker.transform.position.x, 0.9f, 2.1f);
        EngineHost.RunFor(0.8f);
        Assert.Equal(new[] { 3f, -2f, 0f, 0f }, new[] { walker.transform.position.x, skaters.transform.position.x, legs.speed, skater.speed });
        Assert.Contains("SwitchWalker", skater.triggers);
        // By 1.3 s each looping villager has fired exactly one trigger.
        Assert.Equal(new[] { "Drink", "Drink", "MoveBear" }, drinker.triggers.Concat(glogg.triggers).Concat(bear.triggers));
        Assert.True(steam.color.a < 0.1f);

        EngineHost.RunFor(0.5f);
        Assert.InRange(walker.transform.position.x, 1f, 2.9f);
        Assert.True(walker.GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new[] { 1f, 1f, -1f }, new[] { legs.speed, skater.speed, skaters.transform.localScale.x });
        Assert.InRange(pairs[0].Count(d => d.activeSelf), 2, 3);
        Assert.Equal(pairs[0].Select(d => d.activeSelf), pairs[1].Select(d => d.activeSelf));
        EngineHost.RunFor(7.5f);
        Assert.True(sparkle.state == PlayState.Playing && sparkle.time < 9.0);
        // At 9.3 s the bear has fired 9 triggers, consistent with one a second, the drinker only
        // 2, and the steam has faded to alpha 0.
        Assert.Equal(new[] { 0f, 2f, 9f }, new[] { steam.color.a, drinker.triggers.Count, bear.triggers.Count });

        float x = walker.transform.position.x;
        // Destroying the skater group must not stop the walker or the bear: the walker keeps
        // moving and the bear fires its tenth trigger.
        Object.Destroy(skaters.gameObject);
        EngineHost.RunFor(1f);
        Assert.Equal((true, 10), (walker.transform.position.x != x, bear.triggers.Count));
    }

    /// <summary>
    /// Unity's Vector3 == tolerates a difference of about 1e-5, so this checks near equality and
    /// prints both vectors when it fails.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) { Assert.True(expected == actual, expected + " != " + actual); }

    [Fact]
    public void TheCameraPansWithADragWithinItsLimitsUnlessLockedScrollsToAPointAndTheLayersFollow()
    {
        var camera = Cam(typeof(ScrollingSceneCamera), typeof(ParalaxHelper)).GetComponent<ScrollingSceneCamera>();
        camera.minPosition = new Vector2(-5f, -10f);
        camera.maxPosition = new Vector2(30f, 2f);
        var layers = camera.GetComponent<ParalaxHelper>();
        layers.level4 = Obj("Far"); layers.level3 = Obj("Mid"); layers.level2 = Obj("Near"); layers.level1 = Obj("Front");
        layers.level1margin = 2f;
        layers.worldBoundsX = new Vector2(-20f, 20f);
        // unit converts pixels to world units, 10 per 1080 pixels; edge is the world bound 20 less
        // 5·16/9, about 11.11, and the front layer is expected at level1margin times camera x over
        // edge.
        float unit = 10f / 1080f, edge = 20f - 5f * 16f / 9f;

        EngineHost.MouseAt(960f, 540f); EngineHost.MouseButton(0, true); EngineHost.Frame();
        EngineHost.MouseAt(760f, 640f); EngineHost.Frame();
        // The drag of (-200, +100) pixels moves the camera the opposite way, to about (1.85,
        // -0.93), with z kept at -10.
        Near(new Vector3(200f * unit, -100f * unit, -10f), camera.transform.position);
        EngineHost.MouseAt(-5000f, 2000f); EngineHost.Frame();
        // A huge drag is clamped to maxPosition.x 30 and minPosition.y -10.
        Near(new Vector3(30f, -10f, -10f), camera.transform.position);
        // Front layer: x = 2·30/11.11 ≈ 5.4, and y is 0.48 of the camera's y, so -4.8.
        Near(new Vector3(2f * ((30f + edge) / edge - 1f), -10f * 0.48f, 0f), layers.level1.transform.position);
        EngineHost.MouseButton(0, false); EngineHost.Frame();

        camera.LockCamera = true;
        EngineHost.MouseAt(960f, 540f); EngineHost.MouseButton(0, true); EngineHost.Frame();
        EngineHost.MouseAt(1500f, 300f); EngineHost.Frame();
        // With LockCamera set, the same kind of drag leaves the camera where it was.
        Near(new Vector3(30f, -10f, -10f), camera.transform.position);

        camera.ScrollTo(new Vector3(25.65f, -8.1f, -10f), 1f);
        EngineHost.RunFor(0.5f);
        // Halfway through the 1 s scroll the camera lies strictly between its start, 30, and the
        // target, 25.65; at 1.05 s it sits on the target, and layer 2 follows at 0.24 of the
        // camera's y.
        Assert.InRange(camera.transform.position.x, 25.7f, 29.9f);
        EngineHost.RunFor(0.55f);
        Near(new Vector3(25.65f, -8.1f, -10f), camera.transform.position);
        Assert.Equal(-8.1f * 0.24f, layers.level2.transform.position.y, 3);
    }

    [Fact]
    public void TwinklesAndLoopsStartEachAtTheirOwnPointInTheClipOrSpeedInTheRange()
    {
        // A fixed seed makes the random starts repeatable from run to run.
        Random.InitState(7);
        var copies = new List<Animator>();
        EngineHost.Build(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                Animator twinkle = New<Animator>("Twinkle");
                twinkle.gameObject.AddComponent<TwinkleLightEffect>().animator = twinkle;
                var skater = New<playAtRandomSpeed>("Skater", typeof(Animator));
                skater.minimumSpeed = 0.5f; skater.maximumSpeed = 0.8f;
                copies.AddRange(new[] { twinkle, New<Animator>("Flag", typeof(startAtRandomFrame)), skater.GetComponent<Animator>() });
            }
        });
        EngineHost.Frame();
        // For the third of each trio the value is the animator speed; for the others it is
        // normalizedTime minus one frame's progress, which backs out the clip position chosen at
        // start.
        float[] start = copies.Select((a, i) => i % 3 == 2 ? a.speed : a.GetCurrentAnimatorStateInfo(0).normalizedTime - Time.deltaTime * a.speed).ToArray();
        for (int i = 0; i < 3; i++)
        {
            Assert.InRange(start[i], i == 2 ? 0.5f : 0f, i == 2 ? 0.8f : 1f);
            Assert.InRange(start[i + 3], i == 2 ? 0.5f : 0f, i == 2 ? 0.8f : 1f);
            // The two copies of each kind must differ by more than 0.01, so each one draws its own
            // value.
            Assert.True(System.Math.Abs(start[i] - start[i + 3]) > 0.01f, string.Join(" ", start));
        }
    }
}
