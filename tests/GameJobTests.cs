/*
 * Each test drives the game scene through the host one frame or timed wait at a time, with taps at
 * screen pixels or on named objects. It then reads back positions, playing clips and sounds,
 * stored values and printed lines. Play and Open start from settings given as KEY=VALUE text. Most
 * tests place World's prefabs right next to the hero instead of waiting for the world to spawn
 * them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's jobs, one test each.</summary>
public class GameJobTests : GameTest
{
    [Fact]
    public void GameStartCarriesSettingsFreezesSlidesWarningsThenSpawnsAndScores()
    {
        // The intro's ControlPanelVariables clone is taken before PlayButton is tapped, so it can
        // be compared with the clone the game scene makes.
        Open("RUN=1 MUSIC=1 SFX=1 SWIPE=1");
        ControlPanelVariables intro = Find("ControlPanelVariables(Clone)").GetComponent<ControlPanelVariables>();
        Tap("PlayButton");
        host.Wait(2.1f);
        ControlPanelVariables game = Find("ControlPanelVariables(Clone)").GetComponent<ControlPanelVariables>();
        Assert.NotSame(intro, game);
        // The three settings are compared as one array, so any one not carried over fails the
        // test.
        Assert.Equal(new[] { intro.m_bSFXOn, intro.m_bMusicOn, intro.m_bControlSwipe }, new[] { game.m_bSFXOn, game.m_bMusicOn, game.m_bControlSwipe });
        Assert.True(AudioOf("WorldController").isPlaying);
        Assert.Equal(0.00001f, Time.timeScale);
        // With time frozen at 0.00001, the ladder must not move over 260 frames while both
        // warnings still slide in. The running maxima keep the furthest x each warning reached,
        // expected to be 1.
        float ladder = Y("Ladder"), ready = X("ReadyWarning"), climbFurthest = X("ClimbWarning");
        for (int i = 0; i < 260; i++)
        {
            host.Frame();
            ready = System.Math.Max(ready, X("ReadyWarning"));
            climbFurthest = System.Math.Max(climbFurthest, X("ClimbWarning"));
        }
        Assert.Equal(ladder, Y("Ladder"), 0.001);
        Assert.Equal(1f, ready, 3);
        Assert.Equal(1f, climbFurthest, 3);
        Assert.Equal(Color.clear, Find("FadeInOutFullScreen").GetComponent<tk2dSprite>().color);
        Assert.Equal(0, Count(g => g.name.EndsWith("(Clone)") && g.name != "ControlPanelVariables(Clone)"));
        host.Wait(0.4f);
        Assert.Equal(1f, Time.timeScale);
        // After 4.5 s more at scale 1, rocks, gems and at least one double piece must have been
        // spawned. The score must be 45 to 52 and shown as "Score: N".
        host.Wait(4.5f);
        Assert.True(Count(g => g.name == "FallingRockObstacle(Clone)") > 0);
        Assert.True(Count(g => g.name.StartsWith("Gem") && g.name.EndsWith("(Clone)")) > 0);
        Assert.True(Count(g => g.name.EndsWith("Double(Clone)")) > 0);
        string text = Find("ScoreText").GetComponent<tk2dTextMesh>().shownText;
        Assert.Equal("Score: " + World.m_iScore, text);
        Assert.InRange(World.m_iScore, 45, 52);
    }

    [Fact]
    public void TapsSteerTheHeroLeftOrRightAndAJumpIsNotRedirected()
    {
        Play();
        // A tap at pixel (60, 400) must send the hero left of 0. A tap at (420, 400) during that
        // jump must not turn him back, so his x keeps falling.
        host.Tap(60, 400);
        host.Wait(0.1f);
        float x = X("Player");
        Assert.True(x < 0);
        host.Tap(420, 400);
        host.Wait(0.1f);
        Assert.True(X("Player") < x);
        host.Wait(1.6f);
        Assert.Equal("ClimbingLadder", ClipOf("Player"));
        // Once he holds a ladder again after 1.6 s, the same right tap does move him past 0.
        host.Tap(420, 400);
        host.Wait(0.1f);
        Assert.True(X("Player") > 0);
    }

    [Fact]
    public void HeroHoldsOnToRopesLaddersAndWallsAndPicksUpGems()
    {
        Play();
        // The rope is placed 0.5 to the right, so a right tap must land the hero on it at exactly
        // x 0.5.
        Place(World.m_goRopePrefab, 0.5f, -0.2f);
        host.Tap(420, 400);
        host.Wait(0.6f);
        Assert.Equal(0.5f, X("Player"));
        Assert.Equal("ClimbingRope", ClipOf("Player"));
        Assert.Equal("Climbing", LastSound("Player"));
        Place(World.m_goRockWallPrefab, -0.5f, -0.2f);
        host.Tap(420, 400);
        host.Wait(0.8f);
        Assert.Equal("ClimbingWall", ClipOf("Player"));
        host.Tap(420, 400);
        host.Wait(0.6f);
        Assert.Equal("ClimbingLadder", ClipOf("Player"));
        GameObject gem = Place(World.m_goFallingGemRed, X("Player"), -0.16f);
        int score = World.m_iScore;
        host.Frame();
        host.Frame();
        // Two frames are enough for the pickup. The range allows one point beyond the gem's 100.
        Assert.InRange(World.m_iScore - score, 100, 101);
        Assert.Equal("GotGem", gem.transform.GetChild(0).GetComponent<tk2dAnimatedSprite>().playingClip);
        Assert.True(gem.GetComponent<AudioSource>().isPlaying);
        host.Wait(0.6f);
        // The implicit bool is false for destroyed objects, so the gem must be gone after 0.6 s.
        Assert.False(gem);
        Assert.False(Hero.m_bPlayerIsDead);
        // A green gem 0.3 below the hero must not kill him.
        Place(World.m_goFallingGemGreen, X("Player"), Y("Player") - 0.3f);
        host.Wait(0.3f);
        Assert.False(Hero.m_bPlayerIsDead);
    }

    [Fact]
    public void FallingRockKillsTheHeroAndTheScoreStops()
    {
        Play();
        GameObject rock = Place(World.m_goFallingRockObstaclePrefab, 0, -0.1f);
        host.Wait(0.3f);
        Assert.True(Hero.m_bPlayerIsDead);
        Assert.Equal("Falling", ClipOf("Player"));
        Assert.Equal("Falling", LastSound("Player"));
        Assert.True(rock.GetComponent<AudioSource>().isPlaying);
        int score = World.m_iScore;
        host.Wait(0.3f);
        Assert.Equal(score, World.m_iScore);
    }

    [Fact]
    public void WorldScrollsDownRemovesWhatLeavesAndWrapsParallaxLayers()
    {
        Play();
        // The rope at y -1.7 is already below the visible -1.5 and must be removed within 0.5 s.
        // In the same time the gem and rock, placed at y 1.0, fall about 0.55 and 0.8, within
        // 0.02.
        GameObject rope = Place(World.m_goRopePrefab, 0.5f, -1.7f);
        GameObject gem = Place(World.m_goFallingGemBlue, 0.25f, 1.0f);
        GameObject rock = Place(World.m_goFallingRockObstaclePrefab, -0.5f, 1.0f);
        host.Wait(0.5f);
        Assert.False(rope);
        Assert.Equal(1.0 - 0.55, gem.transform.position.y, 0.02);
        Assert.Equal(1.0 - 0.8, rock.transform.position.y, 0.02);
        World.m_iScore = 5000;
        host.Wait(3f);
        List<GameObject> layers = Engine.Objects().Where(g => g.name == "ParallaxLayer").ToList();
        List<GameObject> backs = Engine.Objects().Where(g => g.name == "ParallaxLayerBG").ToList();
        // After 3 s more, at least one tile of each kind must have wrapped while staying at its z
        // of 5 or 10.
        Assert.Contains(layers, g => g.transform.position.y > 3 && g.transform.position.z == 5);
        Assert.Contains(backs, g => g.transform.position.y > 1.5f && g.transform.position.y < 2.5f && g.transform.position.z == 10);
    }

    [Fact]
    public void PauseFreezesShowsAdAndPanelResumesAndQuitsToIntro()
    {
        // SFX=0 makes the pause panel show Txt_SfxOff while music stays on.
        Play("RUN=1 MUSIC=1 SFX=0 SWIPE=1");
        Tap("ButtonPause");
        // Pausing freezes time at the same 0.00001 as the game start and prints
        // RevMob.ShowFullscreen once. Check at x -0.3 lies over 3Swipe, matching SWIPE=1.
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(1, Printed("RevMob.ShowFullscreen"));
        Assert.Equal("Txt_MusicOn", SpriteOf("1Music"));
        Assert.Equal("Txt_SfxOff", SpriteOf("2SFX"));
        Assert.Equal(-0.3f, X("Check"));
        float ladder = Y("Ladder");
        host.Wait(1f);
        Assert.Equal(ladder, Y("Ladder"), 0.001);
        Tap("7Resume");
        Assert.Null(Find("GameOptions(Clone)"));
        Assert.Equal(1f, Time.timeScale);
        Tap("ButtonPause");
        host.Wait(0.6f);
        Tap("5Quit");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LosingFocusOrQuittingFreezesWithOneOptionsPanel()
    {
        Play();
        // Losing focus twice, or after the pause button has already opened the panel, must still
        // leave exactly one options panel.
        host.Pause();
        Assert.Equal(0.00001f, Time.timeScale);
        host.Pause();
        Assert.Equal(1, Count(g => g.name == "GameOptions(Clone)"));
        host.Wait(0.6f);
        Tap("7Resume");
        Tap("ButtonPause");
        host.Pause();
        host.Frame();
        Assert.Equal(1, Count(g => g.name == "GameOptions(Clone)"));
        host.Wait(0.6f);
        Tap("7Resume");
        // Back ends the run, but the freeze and the single panel remain.
        host.Back();
        Assert.True(Engine.HasQuit);
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal(1, Count(g => g.name == "GameOptions(Clone)"));
    }

    [Fact]
    public void GameOverRaisesTheHighScoreFadesAndShowsTheScoreMenu()
    {
        // HighScore=1 is below any score the run reaches, so game over must store the new score.
        Play("RUN=1 MUSIC=1 SFX=1 HighScore=1");
        Place(World.m_goFallingRockObstaclePrefab, 0, -0.1f);
        host.Wait(1.5f);
        int score = World.m_iScore;
        Assert.True(Y("Player") < -1.3f);
        Assert.Equal(score, Stored("HighScore"));
        Assert.Equal(Color.black, Find("FadeInOutFullScreen").GetComponent<tk2dSprite>().color);
        // 1.5 s after the hit, the cover is black but the score menu has not appeared yet. It
        // appears within the next 1.5 s.
        Assert.Null(Find("ScoreMenu(Clone)"));
        host.Wait(1.5f);
        Assert.Equal("" + score, Find("CurrentScore").GetComponent<tk2dTextMesh>().shownText);
        Assert.Equal("" + score, Find("BestScore").GetComponent<tk2dTextMesh>().shownText);
    }

    [Fact]
    public void ScoreMenuRatesShowsFreeGamesPlaysAgainAndQuits()
    {
        Play();
        DieAndWaitForScoreMenu();
        Tap("ButtonRate");
        Assert.Equal(1, Printed("OpenURL https://play.google.com/store/apps/details?id="));
        host.Wait(0.6f);
        Tap("ButtonFree");
        Assert.Equal(1, Printed("RevMob.OpenAdLink"));
        host.Wait(0.6f);
        // Playing again reloads Template with a score of 0, and after 4.6 s time runs at scale 1
        // again. A second game over then lets Quit return to the intro.
        Tap("ButtonPlay");
        Assert.Equal("Template", Scene);
        Assert.Equal(0, World.m_iScore);
        host.Wait(4.6f);
        Assert.Equal(1f, Time.timeScale);
        DieAndWaitForScoreMenu();
        Tap("ButtonQuit");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1f, Time.timeScale);
    }
}
