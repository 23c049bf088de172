/*
 * Drives the intro scene end to end. Each test opens it, optionally with a stored-preferences
 * string, then taps named objects, advances time with host.Wait and checks sprites, stored values,
 * audio and counts of logged ad calls. The 0.6 s waits between taps keep each tap outside the
 * half-second lock checked in RuleTests, so a tap sent sooner would be ignored.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The intro scene's jobs, one test each.</summary>
public class IntroJobTests : GameTest
{
    [Fact]
    public void OpeningStoresDefaultsFadesInSlidesButtonsAndShowsTheAd()
    {
        // Right after Open no interstitial has been requested. The 1.5 s wait lets the first-run
        // defaults be written, the fades reach white and the delayed ad calls happen.
        Open();
        Assert.Equal(0, Printed("ChartBoostAndroid.showInterstitial"));
        host.Wait(1.5f);
        Assert.Contains("RUN=1", File.ReadAllText(prefsFile));
        Assert.Equal(new[] { 1, 1 }, new[] { Stored("MUSIC"), Stored("SFX") });
        Assert.Equal(Color.white, Find("Background").GetComponent<tk2dSprite>().color);
        Assert.Equal(Color.white, Find("Title").GetComponent<tk2dSprite>().color);
        Assert.Equal("IntroAndroid", Find("Background").GetComponent<Renderer>().material.mainTexture.name);
        Assert.True(Find("PlayButton").transform.position == new Vector3(0, 0.1f, 0));
        Assert.True(Find("OptionsButton").transform.position == new Vector3(0, -0.3f, 0));
        Assert.True(Find("MoreButton").transform.position == new Vector3(-0.4f, -0.8f, 0));
        Assert.True(Find("FreeButton").transform.position == new Vector3(0.4f, -0.8f, 0));
        Assert.True(AudioOf("IntroSceneController").isPlaying);
        Assert.Equal(1, Printed("MobclixAndroid.destroyBanner"));
        Assert.Equal(1, Printed("ChartBoostAndroid.cacheInterstitial"));
        Assert.Equal(1, Printed("ChartBoostAndroid.showInterstitial"));
        Assert.Equal(1, Count(g => g.name == "ControlPanelVariables(Clone)"));
        // Starting a game, pausing and quitting back to the intro must still leave exactly one
        // ControlPanelVariables clone.
        StartGame();
        Tap("ButtonPause");
        host.Wait(0.6f);
        Tap("5Quit");
        Assert.Equal("Intro", Scene);
        Assert.Equal(1, Count(g => g.name == "ControlPanelVariables(Clone)"));
    }

    [Fact]
    public void PlayClicksFadesToBlackAndLoadsTheGameTwoSecondsLater()
    {
        Open();
        Tap("PlayButton");
        Assert.Equal("ButtonToggle", LastSound("IntroSceneController"));
        // At 1.8 s the full-screen fade is black but the scene is still Intro. By 2.1 s Template
        // has loaded, which brackets the two-second delay.
        host.Wait(1.8f);
        Assert.Equal(Color.black, Find("FadeInOutFullScreen").GetComponent<tk2dSprite>().color);
        Assert.Equal("Intro", Scene);
        host.Wait(0.3f);
        Assert.Equal("Template", Scene);
    }

    [Fact]
    public void OptionsPanelShowsTheStoredSettingsClosesAndOpensAgain()
    {
        // MUSIC=0 should give the music-off sprite, and SWIPE=1 puts the check mark at x = -0.3,
        // the position the swipe choice gives in the control test below.
        Open("RUN=1 MUSIC=0 SFX=1 SWIPE=1");
        Tap("OptionsButton");
        Assert.Equal("Txt_MusicOff", SpriteOf("1Music"));
        Assert.Equal("Txt_SfxOn", SpriteOf("2SFX"));
        Assert.Equal(-0.3f, X("Check"));
        host.Wait(0.6f);
        Tap("7Resume");
        Assert.Null(Find("IntroOptions(Clone)"));
        host.Wait(0.6f);
        Tap("OptionsButton");
        Assert.NotNull(Find("IntroOptions(Clone)"));
    }

    [Fact]
    public void MusicSwitchFlipsMusicInTheIntroAndPausePanels()
    {
        Open();
        Tap("OptionsButton");
        // The first pass toggles music in the intro options panel against the intro controller's
        // audio. The second pass is reached by resuming, starting a game and pausing; it repeats
        // the taps in the pause panel against WorldController's audio and stops there.
        foreach (string player in new[] { "IntroSceneController", "WorldController" })
        {
            host.Wait(0.6f);
            Tap("1Music");
            Assert.Equal(0, Stored("MUSIC"));
            Assert.Equal("Txt_MusicOff", SpriteOf("1Music"));
            Assert.False(AudioOf(player).isPlaying);
            host.Wait(0.6f);
            Tap("1Music");
            Assert.Equal(1, Stored("MUSIC"));
            Assert.Equal("Txt_MusicOn", SpriteOf("1Music"));
            Assert.True(AudioOf(player).isPlaying);
            if (player == "WorldController") break;
            host.Wait(0.6f);
            Tap("7Resume");
            host.Wait(0.6f);
            StartGame();
            Tap("ButtonPause");
        }
    }

    [Fact]
    public void SoundSwitchFlipsSfxAndButtonsClickOnlyWhileItIsOne()
    {
        // SFX starts at 0, so the tap that turns it on is silent, while the next tap on Resume
        // clicks.
        Open("RUN=1 MUSIC=1 SFX=0");
        Tap("OptionsButton");
        host.Wait(0.6f);
        Tap("2SFX");
        Assert.Equal(1, Stored("SFX"));
        Assert.Equal("Txt_SfxOn", SpriteOf("2SFX"));
        Assert.Null(LastSound("IntroSceneController"));
        host.Wait(0.6f);
        Tap("7Resume");
        Assert.Equal("ButtonToggle", LastSound("IntroSceneController"));
        host.Wait(0.6f);
        Tap("OptionsButton");
        host.Wait(0.6f);
        Tap("2SFX");
        Assert.Equal(0, Stored("SFX"));
        Assert.Equal("Txt_SfxOff", SpriteOf("2SFX"));
        host.Wait(0.6f);
        Tap("7Resume");
        host.Wait(0.6f);
        StartGame();
        // With SFX off, a red gem and a rock are placed on the hero's column. After 0.4 s the hero
        // is dead, yet neither object nor the player has played a sound.
        GameObject gem = Place(World.m_goFallingGemRed, 0, -0.16f);
        GameObject rock = Place(World.m_goFallingRockObstaclePrefab, 0, 0.1f);
        host.Wait(0.4f);
        Assert.True(Hero.m_bPlayerIsDead);
        Assert.False(gem.GetComponent<AudioSource>().isPlaying);
        Assert.False(rock.GetComponent<AudioSource>().isPlaying);
        Assert.Null(LastSound("Player"));
    }

    [Fact]
    public void ControlChoiceStoresSwipeMovesCheckAndSteersTheGame()
    {
        Open();
        Tap("OptionsButton");
        host.Wait(0.6f);
        Tap("3Swipe");
        Assert.Equal(1, Stored("SWIPE"));
        Assert.Equal(-0.3f, X("Check"));
        host.Wait(0.6f);
        Tap("4Touch");
        Assert.Equal(0, Stored("SWIPE"));
        Assert.Equal(0.3f, X("Check"));
        host.Wait(0.6f);
        Tap("3Swipe");
        host.Wait(0.6f);
        Tap("7Resume");
        host.Wait(0.6f);
        StartGame();
        // In swipe mode a plain tap on the left leaves the hero at x = 0, while a 20-pixel
        // leftward swipe from the same point moves it left.
        host.Tap(60, 400);
        host.Wait(0.1f);
        Assert.Equal(0, X("Player"));
        host.Swipe(60, 400, -20);
        host.Wait(0.1f);
        Assert.True(X("Player") < 0);
    }

    [Theory]
    [InlineData("MoreButton", "6More", "ChartBoostAndroid.showMoreApps")]
    [InlineData("FreeButton", "5Free", "RevMob.OpenAdLink")]
    public void MoreAndFreeGamesButtonsCallTheirAdSdkOncePerTap(string menuButton, string panelButton, string call)
    {
        Open();
        // Each tap, from the menu and then from the options panel, adds exactly one logged call.
        Tap(menuButton);
        Assert.Equal(1, Printed(call));
        host.Wait(0.6f);
        Tap("OptionsButton");
        host.Wait(0.6f);
        Tap(panelButton);
        Assert.Equal(2, Printed(call));
    }

    [Fact]
    public void BackKeyQuitsFromTheIntroAndFromTheGame()
    {
        Open();
        // The back key ends the application both in the intro and in a game entered through Play.
        host.Back();
        Assert.True(Engine.HasQuit);
        Play();
        host.Back();
        Assert.True(Engine.HasQuit);
    }
}
