/*
 * Copies the inspector toggles for swipe control, music and sound effects into private static
 * fields on Awake and again every frame, and keeps this component alive across scene loads.
 */
using UnityEngine;

public class ControlPanelVariables : MonoBehaviour
{
    public bool m_bControlSwipe = true;
    public bool m_bMusicOn = true;
    public bool m_bSFXOn = true;
    private static bool m_bsControlSwipe = true;
    private static bool m_bsMusicOn = true;
    private static bool m_bsSFXOn = true;

    void Awake()
    {
        DontDestroyOnLoad(this);
        m_bsMusicOn = m_bMusicOn;
        m_bsSFXOn = m_bSFXOn;
        m_bsControlSwipe = m_bControlSwipe;
    }

    void Start()
    {
        DontDestroyOnLoad(this);
    }


    void Update()
    {
        m_bsMusicOn = m_bMusicOn;
        m_bsSFXOn = m_bSFXOn;
        m_bsControlSwipe = m_bControlSwipe;
    }
}
