/*
 * Drives the intro menu scene. It sets up the ad services, keeps one persistent
 * ControlPanelVariables object across scene loads, and copies the MUSIC, SFX and SWIPE PlayerPrefs
 * into it. Start writes first-run defaults, plays or pauses the menu music, and schedules an
 * interstitial ad 1.6 s later. InputEventHandler calls PlaySFXForButton and the two more-games
 * methods for its buttons, and the Android back key quits the app.
 */
using UnityEngine;
using System.Collections;

public class IntroScript : MonoBehaviour
{

    private tk2dSprite sprite;

    //For fading in the sprites
    private float m_fFadeInBackgroundTime;
    private float m_fFadeInTitleTime;

    //Full Screen
    public GameObject m_goGuiCollider;

    //OPTIONS PANEL
    public Texture2D m_tOptionsBackPanel;
    public Texture2D m_tControlSwipe;
    public Texture2D m_tControlTouch;

    public Texture2D m_tMusicOff;
    public Texture2D m_tMusicOn;

    public Texture2D m_tSFXOff;
    public Texture2D m_tSFXOn;


    public Texture2D m_tCheckSymbol;

    public Texture2D m_tQuit;

    //More Games
    public Texture2D m_tMoreGames;

    //Get Free Games
    public Texture2D m_tFree;


    private AudioSource m_asAudioSource;
    public AudioClip m_acBackgroundMusic;

    public AudioClip m_acButtonToggle;

    private bool m_bControlSwipe;

    public bool m_bSFXOn = true;
    private bool m_bMusicOn = true;

    public bool m_bShowOptionsPanel;

    public GameObject m_goControlPanelVariables;
    private ControlPanelVariables m_csControlPanelVariablesScript;

    private bool m_bChartBoostShown;

    public RevMobController m_csRevMobControlerScript;

    void Awake()
    {
        MobclixAndroid.destroyBanner();

        PlayerPrefs.SetInt("StartChartBoost", 0);

			ChartBoostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");
			// Preloads an interstitial so the ChartBoost coroutine can show it after its delay.
			ChartBoostAndroid.cacheInterstitial();
			m_bChartBoostShown = false;

        // Instantiated objects get the (Clone) suffix, so finding that name shows whether an
        // earlier scene already made the persistent copy. DontDestroyOnLoad keeps it across scene
        // changes, so only one copy is made.
        if (!GameObject.Find("ControlPanelVariables(Clone)"))
        {
            m_goControlPanelVariables = Instantiate(m_goControlPanelVariables) as GameObject;
            DontDestroyOnLoad(m_goControlPanelVariables);
        }
        else
        {

            m_goControlPanelVariables = GameObject.Find("ControlPanelVariables(Clone)");
        }

        m_csControlPanelVariablesScript = m_goControlPanelVariables.GetComponent<ControlPanelVariables>();


        // LoadSettings writes into m_csControlPanelVariablesScript, so it must come after that
        // lookup.
        LoadSettings();
    }


    void Start()
    {

        PlayerPrefs.Save();
        StartCoroutine("ChartBoost");

        m_asAudioSource = gameObject.GetComponent<AudioSource>();

        //Do not Destroy this 
        if (!GameObject.Find("ControlPanelVariables(Clone)"))
        {
            m_goControlPanelVariables = Instantiate(m_goControlPanelVariables) as GameObject;
            DontDestroyOnLoad(m_goControlPanelVariables);
        }
        else
        {

            // Awake has already made or found the copy, so Start normally takes this branch and
            // lands on the same object.
            m_goControlPanelVariables = GameObject.Find("ControlPanelVariables(Clone)");
        }

        m_csControlPanelVariablesScript = m_goControlPanelVariables.GetComponent<ControlPanelVariables>();

        // These copied values are overwritten by LoadSettings just below, which reads the prefs
        // again.
        m_bSFXOn = m_csControlPanelVariablesScript.m_bSFXOn;
        m_bMusicOn = m_csControlPanelVariablesScript.m_bMusicOn;
        m_bControlSwipe = m_csControlPanelVariablesScript.m_bControlSwipe;

        LoadSettings();



        // GetInt returns 0 for a missing key, so this runs on the first launch and stores MUSIC
        // and SFX as 1, the value that PlaySFXForButton and the music check below treat as on.
        if (PlayerPrefs.GetInt("RUN") != 1)
        {
            PlayerPrefs.SetInt("RUN", 1);
            PlayerPrefs.SetInt("MUSIC", 1);
            PlayerPrefs.SetInt("SFX", 1);
            PlayerPrefs.Save();
        }


        // Values other than 0 or 1 take neither branch and leave the source as it is.
        if (PlayerPrefs.GetInt("MUSIC") == 1)
        {
            m_asAudioSource.Play();
        }
        else if (PlayerPrefs.GetInt("MUSIC") == 0)
        {
            m_asAudioSource.Pause();
        }

        PlayerPrefs.Save();

    }

    /// <summary>
    /// Shows the interstitial cached in Awake 1.6 s after Start.
    /// </summary>
    IEnumerator ChartBoost()
    {
        yield return new WaitForSeconds(1.6f);

        ChartBoostAndroid.showInterstitial();
    }

    //Saves the Settings
    void SaveSettings()
    {

        //Store the value as 0 0 = yes  and 1 = no
        if (m_bSFXOn)
        {
            // Writes 0 when a flag is set and 1 when it is clear, the same mapping LoadSettings
            // reads back; PlayerPrefs.Save is not called here.
            PlayerPrefs.SetInt("SFX", 0);

        }
        else
        {
            PlayerPrefs.SetInt("SFX", 1);

        }
        if (m_bMusicOn)
        {
            PlayerPrefs.SetInt("MUSIC", 0);
        }
        else
        {
            PlayerPrefs.SetInt("MUSIC", 1);

        }

        if (m_bControlSwipe)
        {
            PlayerPrefs.SetInt("SWIPE", 0);
        }
        else
        {
            PlayerPrefs.SetInt("SWIPE", 1);

        }


    }

    //Loads the Settings
    void LoadSettings()
    {

        //Must Always be in this order //0 0 == YES // 1 == NO 
        //SFX
        if (PlayerPrefs.GetInt("SFX") == 0)
        {
            // Each setting goes into both this script's field and the persistent
            // ControlPanelVariables, which survives scene loads.
            m_bSFXOn = true;
            m_csControlPanelVariablesScript.m_bSFXOn = true;
        }
        else
        {
            m_bSFXOn = false;

            m_csControlPanelVariablesScript.m_bSFXOn = false;

        }

        //Music
        if (PlayerPrefs.GetInt("MUSIC") == 0)
        {
            m_bMusicOn = true;
            m_csControlPanelVariablesScript.m_bMusicOn = true;
        }
        else
        {
            m_bMusicOn = false;
            m_csControlPanelVariablesScript.m_bMusicOn = false;
        }

        //Swipe
        if (PlayerPrefs.GetInt("SWIPE") == 0)
        {
            m_bControlSwipe = true;
            m_csControlPanelVariablesScript.m_bControlSwipe = true;

        }
        else
        {
            m_bControlSwipe = false;

            m_csControlPanelVariablesScript.m_bControlSwipe = false;

        }
    }


    void FixedUpdate()
    {

        // On Android the back button arrives as KeyCode.Escape, and GetKey is true while it is
        // held.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.Quit();
                return;

            }
        }
    }

    public void PlaySFXForButton()
    {
        // Plays only when SFX is 1; PlayOneShot adds the click without stopping the music clip on
        // the same source.
        if (PlayerPrefs.GetInt("SFX") == 1)
        {
            m_asAudioSource.PlayOneShot(m_acButtonToggle);
        }
    }


    void OnGUI()
    {
    }

    IEnumerator MoveCollider()
    {

        yield return new WaitForSeconds(0.5f);

        m_goGuiCollider.transform.position = new Vector3(0, 0, 4);
    }

    /// <summary>
    /// Reached from the main-menu FreeButton.
    /// </summary>
    public void ShowMoreGamesRevmob()
    {
        m_csRevMobControlerScript.ShowMoreGames();
    }

    public void ShowMoreGames()
    {
        //Chartboost
        ChartBoostAndroid.showMoreApps();
    }


}
