/*
 * Checks the numeric rules behind the intro and game jobs by stepping frames or waiting and
 * comparing measured positions, times and stored values against expected figures within small
 * tolerances. For spawn timing, Spawns watches a whole game and records when each clone first
 * appears, and Times filters that record by prefab name. Click produces a press frame followed by
 * a release frame for the desktop mouse test.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    /// <summary>
    /// Climbing prefab names after "(Clone)" is stripped. They are used both to read lane positions
    /// and to time climbing spawns.
    /// </summary>
    static readonly string[] Climbables = { "Rope", "Vine", "Ladder", "RockWall", "RopeDouble", "VineDouble", "LadderDouble", "RockWallDouble" };

    [Fact]
    public void SpeedsRiseEvery200PointsUpToTheCapAt4000()
    {
        Play();
        int[] scores = { 150, 250, 5000 };
        // hero, gem, climbing object, rock, parallax layer, far parallax layer
        float[][] speeds = {
            new[] { 1f, 1.1f, 0.5f, 1.6f, 0.2f, 0.1f },
            new[] { 1.025f, 1.125f, 0.525f, 1.6f, 0.225f, 0.125f },
            new[] { 1.5f, 1.6f, 1.0f, 1.6f, 0.7f, 0.6f } };
        // Worked example for the hero: it moves at 1 at score 150 and 1.025 at 250, so each
        // 200-point band adds 0.025. At 5000 the rise stops at the 4000 cap, where 20 bands give 1
        // + 0.5 = 1.5. Rocks stay at 1.6 throughout.
        for (int band = 0; band < scores.Length; band++)
        {
            World.m_iScore = scores[band];
            GameObject[] moving = {
                Find("Player"), Place(World.m_goFallingGemGreen, -0.25f, 1.2f), Place(World.m_goVinePrefab, 0.5f, 1.2f),
                Place(World.m_goFallingRockObstaclePrefab, -0.5f, 1.2f), Find("ParallaxLayer"), Find("ParallaxLayerBG") };
            host.Frame();
            host.Tap(60, 400);
            // The hero is set moving sideways by the left tap, so its x is measured; every other
            // object is measured on y. Speed is the distance over 0.25 s.
            float[] before = moving.Select((g, i) => i == 0 ? g.transform.position.x : g.transform.position.y).ToArray();
            host.Wait(0.25f);
            for (int i = 0; i < moving.Length; i++)
            {
                float now = i == 0 ? moving[i].transform.position.x : moving[i].transform.position.y;
                Assert.Equal(speeds[band][i], System.Math.Abs(now - before[i]) / 0.25, 0.002);
            }
            // Only the gem, climbing object and rock placed this round are destroyed; the hero and
            // parallax layers are reused.
            foreach (GameObject placed in moving.Skip(1).Take(3)) Object.Destroy(placed);
            host.Wait(1.8f);
        }
    }

    /// <summary>Watches the game until it ends, giving each new clone's game time and x.</summary>
    List<KeyValuePair<float, GameObject>> Spawns()
    {
        // HashSet.Add returns false for a clone already seen, so each clone is recorded once, with
        // the game time of the first frame it appears in. The loop ends when the score menu shows.
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<KeyValuePair<float, GameObject>> spawns = new List<KeyValuePair<float, GameObject>>();
        while (Find("ScoreMenu(Clone)") == null)
        {
            host.Frame();
            foreach (GameObject g in Engine.Objects().Where(g => g.name.EndsWith("(Clone)") && seen.Add(g)))
                spawns.Add(new KeyValuePair<float, GameObject>(Time.time, g));
        }
        return spawns;
    }

    static float[] Times(List<KeyValuePair<float, GameObject>> spawns, params string[] names)
    {
        return spawns.Where(s => names.Contains(s.Value.name.Replace("(Clone)", ""))).Select(s => s.Key).ToArray();
    }

    [Fact]
    public void ClimbingObjectsNeverRepeatALaneAndSpawnsComeFasterWithTheScore()
    {
        Open();
        Tap("PlayButton");
        host.Wait(2.1f);
        float[] climbEvery = { 1.8f, 1.45f }, rockEvery = { 4.0f, 2.3f };
        bool sideAfterSide = false;
        for (int game = 0; game < 2; game++)
        {
            // The first game runs from score 0 and the second, restarted through ButtonPlay, from
            // 3000. These give the two entries of climbEvery and rockEvery.
            World.m_iScore = game == 0 ? 0 : 3000;
            List<KeyValuePair<float, GameObject>> spawns = Spawns();
            float[] lanes = spawns.Where(s => Climbables.Contains(s.Value.name.Replace("(Clone)", ""))).Select(s => s.Value.transform.position.x).ToArray();
            Assert.True(lanes.Length >= 4);
            Assert.All(lanes.Skip(1).Select((x, i) => x != lanes[i]), Assert.True);
            // Consecutive lanes always differ. This flag notes whether two consecutive objects
            // were both off centre, meaning one side followed the other, which must happen in some
            // game.
            sideAfterSide |= lanes.Skip(1).Where((x, i) => x != 0 && lanes[i] != 0).Any();
            float[] climbs = Times(spawns, Climbables);
            // Climbs come every 1.8 s at score 0 and 1.45 s at 3000. The first rock trails the
            // first climb by 4.0 s and 2.3 s.
            Assert.All(climbs.Skip(1).Select((t, i) => t - climbs[i]), t => Assert.Equal(climbEvery[game], t, 0.03));
            Assert.Equal(rockEvery[game], Times(spawns, "FallingRockObstacle")[0] - climbs[0], 0.03);
            Tap("ButtonPlay");
        }
        Assert.True(sideAfterSide);
    }

    [Fact]
    public void RedBlueAndGreenGemsAdd100And70And40()
    {
        Play();
        GameObject[] gems = { World.m_goFallingGemRed, World.m_goFallingGemBlue, World.m_goFallingGemGreen };
        int[] values = { 100, 70, 40 };
        for (int i = 0; i < gems.Length; i++)
        {
            int score = World.m_iScore;
            Place(gems[i], 0, -0.16f);
            host.Frame();
            host.Frame();
            // Two frames after a gem is placed at the hero, the score has risen by the gem's
            // value, with one extra point allowed.
            Assert.InRange(World.m_iScore - score, values[i], values[i] + 1);
            host.Wait(0.6f);
        }
    }

    [Fact]
    public void SupportScrollingAwayFromAStillHeroAndLongFallsKill()
    {
        Play();
        // The hero reaches the rope by the right tap and climbs it. It is still alive at 1.0 s but
        // dead and falling by 1.2 s.
        Place(World.m_goRopePrefab, 0.5f, -0.5f);
        host.Tap(420, 400);
        host.Wait(0.5f);
        Assert.Equal("ClimbingRope", ClipOf("Player"));
        host.Wait(0.5f);
        Assert.False(Hero.m_bPlayerIsDead);
        host.Wait(0.2f);
        Assert.True(Hero.m_bPlayerIsDead);
        Assert.Equal("Falling", ClipOf("Player"));

        Play();
        host.Tap(60, 400);
        host.Wait(0.3f);
        // Removing the ladder leaves the hero unsupported: it is alive 1.5 s later and dead by 1.9
        // s.
        Object.Destroy(Find("Ladder"));
        host.Wait(1.5f);
        Assert.False(Hero.m_bPlayerIsDead);
        host.Wait(0.4f);
        Assert.True(Hero.m_bPlayerIsDead);
        Assert.Equal("Falling", ClipOf("Player"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(-1)]
    public void HeroWrapsAroundTheSideEdges(int side)
    {
        Play();
        World.m_iScore = 200;
        // The tap at pixel 420 or 60 sends the hero right or left. Frames are stepped, at most
        // 120, until x stops growing in that direction, which marks the wrap from about 0.93 to
        // about -0.9.
        host.Tap(240 + 180 * side, 400);
        float last = X("Player");
        for (int i = 0; i < 120 && X("Player") * side >= last * side; i++)
        {
            last = X("Player");
            host.Frame();
        }
        Assert.InRange(last * side, 0.92f, 0.94f);
        Assert.InRange(X("Player") * side, -0.91f, -0.88f);
        last = X("Player");
        for (int i = 0; i < 6; i++) host.Frame();
        // Six more frames move it 0.101–0.104 the same way, so it keeps moving after the wrap.
        Assert.InRange((X("Player") - last) * side, 0.101f, 0.104f);
    }

    [Fact]
    public void SwipesNeedMoreThanTwoPixelsAndATapAtXZeroStaysPut()
    {
        Play();
        // A tap at pixel 240 leaves the hero at x = 0. After swipe mode is switched on mid-game,
        // 2-pixel swipes either way also leave it there, while 3 pixels move it right.
        host.Tap(240, 400);
        host.Wait(0.1f);
        Assert.Equal(0, X("Player"));
        PlayerPrefs.SetInt("SWIPE", 1);
        host.Swipe(60, 400, 2);
        host.Swipe(60, 400, -2);
        host.Wait(0.1f);
        Assert.Equal(0, X("Player"));
        host.Swipe(60, 400, 3);
        host.Wait(0.1f);
        Assert.True(X("Player") > 0);
    }

    [Fact]
    public void HighScoreIsKeptWhenNotBeaten()
    {
        Play("RUN=1 MUSIC=1 SFX=1 HighScore=99999");
        DieAndWaitForScoreMenu();
        Assert.Equal(99999, Stored("HighScore"));
        Assert.Equal("99999", Find("BestScore").GetComponent<tk2dTextMesh>().shownText);
        Assert.NotEqual("99999", Find("CurrentScore").GetComponent<tk2dTextMesh>().shownText);
    }

    [Fact]
    public void OnlyEveryFourthGameOverShowsChartBoostAndItTakesFocusWithoutAPanel()
    {
        Play();
        // The one interstitial logged so far came from the intro. Three game overs add none, and
        // the fourth, from a rock placed at the hero, adds the second.
        for (int game = 1; game < 4; game++)
        {
            DieAndWaitForScoreMenu();
            Assert.Equal(1, Printed("ChartBoostAndroid.showInterstitial"));
            Tap("ButtonPlay");
            host.Wait(4.6f);
        }
        Place(World.m_goFallingRockObstaclePrefab, 0, -0.3f);
        for (int i = 0; i < 600 && Printed("ChartBoostAndroid.showInterstitial") < 2; i++) host.Frame();
        Assert.Equal(2, Printed("ChartBoostAndroid.showInterstitial"));
        // Losing focus while the ad is up opens no pause panel, and the score menu stays.
        host.Pause();
        host.Wait(4f);
        Assert.Null(Find("GameOptions(Clone)"));
        Assert.NotNull(Find("ScoreMenu(Clone)"));
    }

    [Fact]
    public void StoredSettingsAreNotReplacedByFirstRunDefaults()
    {
        Open("RUN=1 MUSIC=0 SFX=0");
        // SWIPE is absent from the file yet reads as 0, and music stays off, so once RUN is stored
        // the first-run defaults are skipped.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Stored("MUSIC"), Stored("SFX"), Stored("SWIPE") });
        Assert.DoesNotContain("SWIPE", File.ReadAllText(prefsFile));
        Assert.False(AudioOf("IntroSceneController").isPlaying);
    }

    [Fact]
    public void IntroTapsAreLockedForHalfASecondAfterAnAcceptedTap()
    {
        Open();
        Tap("OptionsButton");
        // Worked timing: the tap 0.4 s after opening the panel is ignored, so MUSIC stays 1. At
        // 0.5 s a tap flips it to 0, and an immediate second tap is ignored again.
        host.Wait(0.4f);
        Tap("1Music");
        Assert.Equal(1, Stored("MUSIC"));
        host.Wait(0.1f);
        Tap("1Music");
        Assert.Equal(0, Stored("MUSIC"));
        Tap("1Music");
        Assert.Equal(0, Stored("MUSIC"));
    }

    void Click(Vector2 press, Vector2 release)
    {
        Input.mousePosition = press;
        Input.mouseButtonHeld = true;
        host.Frame();
        Input.mousePosition = release;
        Input.mouseButtonHeld = false;
        host.Frame();
    }

    [Fact]
    public void OnADesktopTheMouseActsOnReleaseWhereItIsReleased()
    {
        Open();
        SystemInfo.deviceType = DeviceType.Desktop;
        // Holding over Play does nothing. Pressing on Play and releasing over Options opens
        // options, so the release position picks the button.
        Input.mousePosition = host.PixelOf("PlayButton");
        Input.mouseButtonHeld = true;
        host.Wait(0.1f);
        Assert.Null(Find("IntroOptions(Clone)"));
        Click(host.PixelOf("PlayButton"), host.PixelOf("OptionsButton"));
        Assert.NotNull(Find("IntroOptions(Clone)"));
        host.Wait(0.6f);
        Click(host.PixelOf("7Resume"), host.PixelOf("7Resume"));
        host.Wait(0.6f);
        Click(host.PixelOf("PlayButton"), host.PixelOf("PlayButton"));
        host.Wait(6.7f);
        Assert.Equal("Template", Scene);
        // In touch mode the release side decides direction: pressed at the right and released at
        // the left, the hero moves left.
        Click(new Vector2(420, 400), new Vector2(60, 400));
        host.Wait(0.1f);
        Assert.True(X("Player") < 0);
        Play("SWIPE=1");
        SystemInfo.deviceType = DeviceType.Desktop;
        // In swipe mode the drag runs from the first press at 60 to the release at 420, so the
        // hero moves right.
        Input.mousePosition = new Vector2(60, 400);
        Input.mouseButtonHeld = true;
        host.Frame();
        Click(new Vector2(420, 400), new Vector2(420, 400));
        host.Wait(0.1f);
        Assert.True(X("Player") > 0);
    }
}
