/*
 * Turns taps on the intro screen and its options panel into actions. InputMgr passes each object
 * hit by a raycast to SetData, which matches the object's name and runs that button's branch.
 * Every branch is gated by the shared m_bTapLocked flag, which ChangeOnceToFalse clears half a
 * second later. The Options branch builds the panel and sets its music, SFX and control indicators
 * from PlayerPrefs, and the toggle branches write the same MUSIC, SFX and SWIPE keys back and save
 * them. Button sounds and more-games links go through IntroScript, and the Play button fades the
 * screen before loading the next scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InputEventHandler : MonoBehaviour
{
    /// <summary>
    /// Object carrying both IntroScript and the AudioSource that plays the menu music; Start takes
    /// both components from it.
    /// </summary>
    public GameObject m_goIntroSceneController;
    private IntroScript m_csIntroSceneControllerScript;
    /// <summary>
    /// Full-screen fader whose FadeInStarter runs just before the scene change in
    /// GameSceneStartDelay.
    /// </summary>
    public GameObject m_goFadeInOutFullScreen;
    private FadeInOutFullScreen m_csFadeInOutFullScreenScript;
    private bool m_bMainMenuScene;
    public RevMobController m_csRevMobControlerScript;

    //IntroScene
    public GameObject m_goIntroOptions;
    /// <summary>
    /// True while the options panel held in m_goIntroOptionsClone exists. Only 7Resume clears it, so
    /// the panel is never built twice at once.
    /// </summary>
    private bool m_bOptionsPanelOpen;

    //IntroScene
    private bool m_bTapLocked;

    private bool m_bControlSwipe;

    public bool m_bSFXOn = true;
    private bool m_bMusicOn = true;

    /// <summary>
    /// Live instance of m_goIntroOptions built by the Options branch; 7Resume destroys it.
    /// </summary>
    GameObject m_goIntroOptionsClone;

    public ControlPanelVariables m_csControlPanelVariablesScript;

    /// <summary>
    /// The same music source IntroScript starts; the 1Music toggle pauses and plays it directly.
    /// </summary>
    AudioSource m_asMusic;

    // Use this for initialization
    void Start()
    {
        // Caches the components that SetData uses on every tap.
        m_csIntroSceneControllerScript = m_goIntroSceneController.GetComponent<IntroScript>();
        m_csFadeInOutFullScreenScript = m_goFadeInOutFullScreen.GetComponent<FadeInOutFullScreen>();
        m_asMusic = m_goIntroSceneController.GetComponent<AudioSource>();

        // In this handler MUSIC 1 means on and 0 off; PlayerPrefs.GetInt also returns 0 for a
        // missing key, so an unset value pauses the music too.
        if (PlayerPrefs.GetInt("MUSIC") == 0)
        {
            m_asMusic.Pause();
        }

    }

    /// <summary>
    /// Called by InputMgr with the object whose collider a tap hit. Each button is a separate if,
    /// and an object has only one name, so at most one branch runs per call. The names must match
    /// the scene objects exactly.
    /// </summary>
    public void SetData(GameObject goTapedObject, float fTapPositionX, float fTapPositionY, float fTapPositionZ, bool bMousePressed)
    {
        //IntroScene
        if (goTapedObject.name == "PlayButton")
        {
            // m_bTapLocked is shared by every button, so one accepted tap locks all of them for 0.5 s.
            // InputMgr reports a held finger every frame, and without this lock a single touch
            // would fire repeatedly.
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    // String-based StartCoroutine looks the method up by name, so renaming
                    // ChangeOnceToFalse or GameSceneStartDelay breaks these calls without a
                    // compile error.
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    // The fade and the scene load run in a coroutine, so this call returns at once
                    // and the load happens 2 s later.
                    StartCoroutine("GameSceneStartDelay");
            }

        }

        if (goTapedObject.name == "OptionsButton")
        {
            if (!m_bTapLocked)
            {
                    // The order of these two lines does not matter: the coroutine runs only up to
                    // its first wait before returning, and it clears the flag 0.5 s later.
                    StartCoroutine("ChangeOnceToFalse");
                    m_bTapLocked = true;
                    m_csIntroSceneControllerScript.m_bShowOptionsPanel = true;
                    m_csIntroSceneControllerScript.PlaySFXForButton();

                    if (!m_bOptionsPanelOpen)
                    {
                        // The panel's child sprites are looked up by name right after this, so
                        // they must be named 1Music, 2SFX and Check and be active for
                        // GameObject.Find to see them.
                        m_goIntroOptionsClone = Instantiate(m_goIntroOptions, new Vector3(0, 0, -4), Quaternion.identity) as GameObject;
                        m_bOptionsPanelOpen = true;
                        if (PlayerPrefs.GetInt("MUSIC") == 0)
                        {
                            // The indicator matches the toggle below: MUSIC 0 shows the off
                            // sprite, and any other value shows the on sprite.
                            GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId = GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
                        }
                        else
                        {
                            GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId = GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
                        }
                        if (PlayerPrefs.GetInt("SFX") == 0)
                        {
                            GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId = GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
                        }
                        else
                        {
                            GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId = GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
                        }

                        // The Check marker sits at x = 0.3 for touch control (SWIPE 0) and at x =
                        // -0.3 for swipe (SWIPE 1), the same positions 3Swipe and 4Touch set; only
                        // x changes, and y and z are kept.
                        if (PlayerPrefs.GetInt("SWIPE") == 0)
                        {
                            GameObject goCheck = GameObject.Find("Check");
                            goCheck.transform.position = new Vector3(0.3f, goCheck.transform.position.y, goCheck.transform.position.z);
                        }
                        else
                        {
                            GameObject goCheck = GameObject.Find("Check");
                            goCheck.transform.position = new Vector3(-0.3f, goCheck.transform.position.y, goCheck.transform.position.z);
                        }
                    }
            }

        }

        //OPTIONS

        if (goTapedObject.name == "1Music")
        {

            // Toggle rule: MUSIC 1 switches to off, and any other value, including a missing key,
            // switches to on. Save is called at once, so the choice persists without waiting for
            // the app to quit.
            if (PlayerPrefs.GetInt("MUSIC") == 1)
            {
                if (!m_bTapLocked)
                {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
                    m_asMusic.Pause();
                    PlayerPrefs.SetInt("MUSIC", 0);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                if (!m_bTapLocked)
                {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
                    m_asMusic.Play();
                    PlayerPrefs.SetInt("MUSIC", 1);
                    PlayerPrefs.Save();
                }
            }

        }

        if (goTapedObject.name == "2SFX")
        {

            // Same toggle pattern for sound effects: SFX 1 turns them off and any other value
            // turns them on. PlaySFXForButton runs before the key changes, so the click is heard
            // when switching off but not when switching on.
            if (PlayerPrefs.GetInt("SFX") == 1)
            {
                if (!m_bTapLocked)
                {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
                    PlayerPrefs.SetInt("SFX", 0);
                    PlayerPrefs.Save();
                }
            }
            else
            {
                if (!m_bTapLocked)
                {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
                    PlayerPrefs.SetInt("SFX", 1);
                    PlayerPrefs.Save();
                }
            }

        }

        // 3Swipe and 4Touch work as a radio pair: each sets SWIPE and moves the shared Check
        // marker, so tapping the one already selected just rewrites the same value.
        if (goTapedObject.name == "3Swipe")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    // Check is found by name on every tap; it exists while the panel built by the
                    // Options branch is open.
                    GameObject goCheck = GameObject.Find("Check");
                    goCheck.transform.position = new Vector3(-0.3f, goCheck.transform.position.y, goCheck.transform.position.z);
                    PlayerPrefs.SetInt("SWIPE", 1);
                    PlayerPrefs.Save();
            }
        }

        if (goTapedObject.name == "4Touch")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    GameObject goCheck = GameObject.Find("Check");
                    goCheck.transform.position = new Vector3(0.3f, goCheck.transform.position.y, goCheck.transform.position.z);
                    PlayerPrefs.SetInt("SWIPE", 0);
                    PlayerPrefs.Save();
            }
        }

        // 5Free calls RevMobController directly, while the main-menu FreeButton reaches the same
        // RevMobController method through IntroScript.
        if (goTapedObject.name == "5Free")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    m_csRevMobControlerScript.ShowMoreGames();
            }
        }

        // 6More opens ChartBoostAndroid's more-apps page directly, the same call
        // IntroScript.ShowMoreGames makes for the main-menu MoreButton.
        if (goTapedObject.name == "6More")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    ChartBoostAndroid.showMoreApps();
                    StartCoroutine("ChangeOnceToFalse");
            }
        }


        if (goTapedObject.name == "7Resume")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    // Destroys the panel stored by the OptionsButton branch and clears
                    // m_bOptionsPanelOpen, so the next Options tap builds a fresh panel.
                    Destroy(m_goIntroOptionsClone);
                    m_bOptionsPanelOpen = false;
            }
        }

        if (goTapedObject.name == "MoreButton")
        {
            if (!m_bTapLocked)
            {
                StartCoroutine("ChangeOnceToFalse");
                m_bTapLocked = true;
                m_csIntroSceneControllerScript.PlaySFXForButton();
                m_csIntroSceneControllerScript.ShowMoreGames();

            }

        }

        if (goTapedObject.name == "FreeButton")
        {
            if (!m_bTapLocked)
            {
                    m_bTapLocked = true;
                    StartCoroutine("ChangeOnceToFalse");
                    m_csIntroSceneControllerScript.PlaySFXForButton();
                    m_csIntroSceneControllerScript.ShowMoreGamesRevmob();

            }
        }
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so while Time.timeScale is 0 the lock stays set.
    /// </summary>
    IEnumerator ChangeOnceToFalse()
    {

        yield return new WaitForSeconds(0.5f);
        m_bTapLocked = false;

    }

    /// <summary>
    /// Starts the fade, then loads the scene at build index 1 once 2 s have passed.
    /// </summary>
    IEnumerator GameSceneStartDelay()
    {

        m_csFadeInOutFullScreenScript.FadeInStarter();

        yield return new WaitForSeconds(2f);
        Application.LoadLevel(1);

    }

}
