/*
 * Exercises the gnome hunt across the main and home scenes. Found days are stored as a
 * 25-character string of '0' and '1' under the tracker's PlayerPrefs key, and the date is set
 * through SetDate. Found writes that string before a scene is built, and Tracker adds the tracker
 * with its hint and congratulations objects hidden. Each test then builds or loads a scene and
 * taps at world x positions. The tests cover finding a gnome, the hint shown after a visit, and
 * which gnomes show, jump and lead to the reward.
 */
using System.Linq;
using FTRuntime;
using UnityEngine;
using Xunit;

public class GnomeTests : SceneryTest
{
    /// <summary>
    /// Pads a shorter string with '0' to 25 days, so "01" marks only day 2 as found.
    /// </summary>
    static void Found(string days) { PlayerPrefs.SetString(GnomeTracker.PLAYERPREF_GNOME_TRACKER_KEY, days.PadRight(25, '0')); }

    static GnomeTracker Tracker()
    {
        var tracker = New<GnomeTracker>("GnomeTracker");
        tracker.gnomeHint = Obj("Hint");
        tracker.gnomeCongrats = Obj("Congrats");
        tracker.gnomeHint.SetActive(false);
        tracker.gnomeCongrats.SetActive(false);
        return tracker;
    }

    [Fact]
    public void AGnomeTappedIsFoundOnceAndTheLastOneBringsTheCongratulations()
    {
        // Days 1 to 24 are found and the date is day 25, so tapping the day 25 gnome completes the
        // set.
        Found(new string('1', 24));
        SetDate(25, 12);
        main_Gnome gnome = null;
        GnomeTracker tracker = null;
        EngineHost.Build(() =>
        {
            Cam();
            New<MainSceneInteraction>("Interaction");
            tracker = Tracker();
            gnome = Tappable<main_Gnome>("Gnome25", "MainsceneEEClickToPlay", 5, 1f, typeof(SpriteRenderer), typeof(AudioSource));
            gnome.mySpriteRenderer = gnome.GetComponent<SpriteRenderer>();
            gnome.myAudioSource = gnome.GetComponent<AudioSource>();
            gnome.mySound = new AudioClip();
            gnome.poofAnimator = Anim(gnome);
            gnome.GnomeDay = 25;
        });
        EngineHost.Frame();

        // The first tap raises the gnome and, because it is the last one, shows the
        // congratulations and hides the hint.
        Tap(1f);
        EngineHost.Frames(10);
        Assert.True(gnome.transform.position.y > 0.1f);
        Assert.True(GnomeTracker.getAllGnomesFound() && tracker.gnomeCongrats.activeSelf && !tracker.gnomeHint.activeSelf);
        // After a second, a second tap brings it back to y 0 fully faded; across both taps the
        // test expects one sound and one Poof trigger.
        EngineHost.RunFor(1f);
        Tap(1f);
        EngineHost.Frames(10);
        Assert.Equal(0f, gnome.transform.position.y, 3);
        Assert.Equal(0f, gnome.mySpriteRenderer.color.a);
        Assert.Single(gnome.myAudioSource.oneShots);
        Assert.Equal(new[] { "Poof" }, gnome.poofAnimator.triggers);
    }

    [Fact]
    public void TheHintShowsOnceAfterAVisitAndItsGnomeWavesAndOpensItOnATap()
    {
        // A visit to activity 2 on day 5 should make the next MainScene load show the hint and
        // make its gnome wave.
        SetDate(5, 12);
        DateModel.instance.visitedActivity(2);
        GnomeHint hint = null;
        EngineHost.Scenes["MainScene"] = () =>
        {
            Cam();
            Tracker();
            hint = Tappable<GnomeHint>("HintGnome", "Untagged", 0, 0f);
            hint.gnomeAnimator = Anim(hint);
            hint.hintPrompt = Obj("Prompt");
            hint.hintPrompt.SetActive(false);
            hint.hintActive = true;
        };
        Load("MainScene");
        Assert.True(Object.FindObjectOfType<GnomeTracker>().gnomeHint.activeSelf);
        Assert.Equal(new[] { "Wave" }, hint.gnomeAnimator.triggers);
        // A tap at x 3 misses the hint gnome and leaves the prompt hidden; a tap at x 0 opens it.
        Tap(3f);
        Assert.False(hint.hintPrompt.activeSelf);
        Tap(0f);
        Assert.True(hint.hintPrompt.activeSelf);

        // Reloading without a new visit leaves the hint hidden.
        Load("MainScene");
        Assert.False(Object.FindObjectOfType<GnomeTracker>().gnomeHint.activeSelf);
    }

    [Theory]
    [InlineData("01", "1010", "Hidden Found Hidden Off")]
    [InlineData("1111111111111111111111111", "0000", "Sign Sign Sign Off")]
    public void ScenesShowTheGnomesOfDaysReachedTheFoundJumpAndTheBigGnomeWavesOrLeadsToTheReward(string found, string village, string house)
    {
        // In the first case, only day 2 is found on day 3. The village shows the gnomes of days 1
        // and 3, which are reached but not found. The house marks those days Hidden, day 2 Found,
        // and day 4, not yet reached, Off. With all 25 days found, no village gnome shows and each
        // reached day is a Sign.
        Found(found);
        SetDate(3, 12);
        var gnomes = new main_Gnome[4];
        var homeGnomes = new hb_Gnome[4];
        SwfClipController big = null;
        EngineHost.Build(() =>
        {
            Cam();
            var manager = New<HomebaseGnomeManager>("HomeGnomes");
            for (int i = 0; i < 4; i++)
            {
                gnomes[i] = New<main_Gnome>("Gnome" + i);
                homeGnomes[i] = New<hb_Gnome>("HomeGnome" + i, typeof(SpriteRenderer), typeof(AudioSource));
                homeGnomes[i].transform.SetParent(manager.transform);
                homeGnomes[i].mySpriteRenderer = homeGnomes[i].GetComponent<SpriteRenderer>();
                homeGnomes[i].hiddenTexture = Look("hidden"); homeGnomes[i].foundTexture = Look("found"); homeGnomes[i].signTexture = Look("sign");
            }
            Set(New<MainsceneGnomeStartState>("GnomeStart"), "myGnomies", gnomes);
            New<HomebaseInteraction>("Interaction");
            Tappable<hb_GnomeSequencer>("GnomeSign", "HomebaseEEClickToPlay", 5, 6f).Gnomes = homeGnomes.Select(g => g.gameObject).ToArray();
            Loader();
            big = Tappable<SwfClipController>("BigGnome", "HomebaseEEClickToPlay", 5, -6f, typeof(AudioSource), typeof(hb_BigGnome));
            big.clipLength = 3.7f;
        });
        EngineHost.Frame();
        Assert.Equal(village, string.Concat(gnomes.Select(g => g.gameObject.activeSelf ? 1 : 0)));
        Assert.Equal(house, string.Join(" ", homeGnomes.Select(g => g.myState)));
        // Each home gnome's sprite is named after its state in lower case, and an Off gnome has
        // none.
        Assert.Equal(house.Replace("Off", "none").ToLower(), string.Join(" ", homeGnomes.Select(g => g.mySpriteRenderer.sprite?.name ?? "none")));

        Tap(6f);
        var rose = new bool[4];
        // Watches 30 frames for each gnome rising above y 0.1, since a jump may already be back
        // down by the last frame.
        for (int f = 0; f < 30; f++) { EngineHost.Frame(); for (int i = 0; i < 4; i++) rose[i] |= homeGnomes[i].transform.position.y > 0.1f; }
        // Only gnomes at Found or a later state in the GnomeStates order are expected to jump and
        // play their sound.
        string jumps = string.Concat(homeGnomes.Select(g => g.myState >= GnomeStates.Found ? 1 : 0));
        Assert.Equal(jumps, string.Concat(rose.Select(r => r ? 1 : 0)));
        Assert.Equal(jumps, string.Concat(homeGnomes.Select(g => g.GetComponent<AudioSource>().isPlaying ? 1 : 0)));

        // With days still missing, a tap makes the big gnome wave with sound; with all days found
        // it conducts, stops, plays again, and a tap then loads GnomeReward.
        if (found.Length < 25)
        {
            Tap(-6f);
            Assert.True(big.currentSequence == "wave" && big.isPlaying && big.GetComponent<AudioSource>().isPlaying);
            return;
        }
        Assert.Equal("conduct", big.currentSequence);
        // First waits for the conduct clip to stop, then for it to play again, each within its
        // RunUntil limit.
        Assert.True(EngineHost.RunUntil(() => !big.isPlaying, 300) && EngineHost.RunUntil(() => big.isPlaying, 480));
        Tap(-6f);
        Assert.True(Loaded("GnomeReward"));
    }
}
