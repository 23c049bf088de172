/*
 * Slides a main-menu button 2 units to the right after a short delay. Start stores the start and
 * end positions and runs Starter. Starter waits 0.8 s and then, in steps 0.05 s apart, starts the
 * move coroutine that matches this object's name, so PlayButton, OptionsButton, MoreButton and
 * FreeButton begin one after another. Each move coroutine sets the position with Lerp, waits 0.01
 * s, adds 0.08 to its progress and starts itself again.
 */
using System.Collections;
using UnityEngine;

public class SlideIn : MonoBehaviour
{

    private Vector3 m_v3StartPos;
    private Vector3 m_v3EndPos;

    private bool m_bIsPlayButton;
    private bool m_bIsOptionsButton;
    private bool m_bIsRateButton;

    private float m_tTimeToMovePlayButton;
    private float m_tTimeToMoveOptionsButton;
    private float m_tTimeToMoveRateButton;

    // Use this for initialization
    void Start()
    {
        m_v3StartPos = transform.position;
        m_v3EndPos = new Vector3(m_v3StartPos.x + 2f, m_v3StartPos.y, m_v3StartPos.z);
        transform.position = m_v3StartPos;

        StartCoroutine("Starter");

    }

    IEnumerator Starter()
    {
        yield return new WaitForSeconds(0.8f);

        if (gameObject.name == "PlayButton")
        {
            StartCoroutine("PlayButtonMove");
        }
        yield return new WaitForSeconds(0.05f);

        if (gameObject.name == "OptionsButton")
        {
            StartCoroutine("OptionsButtonMove");
        }
        yield return new WaitForSeconds(0.05f);

        if (gameObject.name == "MoreButton")
        {
            StartCoroutine("RateButtonMove");
        }
        yield return new WaitForSeconds(0.05f);

        if (gameObject.name == "FreeButton")
        {
            StartCoroutine("RateButtonMove");
        }
    }

    IEnumerator PlayButtonMove()
    {


        // Lerp clamps t to 1, so after 13 steps (0.08 × 13 = 1.04) the button sits at m_v3EndPos
        // and later restarts leave it there. Each wait lasts at least one frame, so the slide
        // takes 13 frames or more.
        transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMovePlayButton);

        yield return new WaitForSeconds(0.01f);

        m_tTimeToMovePlayButton = m_tTimeToMovePlayButton + 0.08f;
        StartCoroutine("PlayButtonMove");
    }

    IEnumerator OptionsButtonMove()
    {
        transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMoveOptionsButton);

        yield return new WaitForSeconds(0.01f);

        m_tTimeToMoveOptionsButton = m_tTimeToMoveOptionsButton + 0.08f;
        StartCoroutine("OptionsButtonMove");
    }

    /// <summary>
    /// Used by both MoreButton and FreeButton; each object has its own component, so their progress
    /// values stay separate.
    /// </summary>
    IEnumerator RateButtonMove()
    {
        transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMoveRateButton);

        yield return new WaitForSeconds(0.01f);

        m_tTimeToMoveRateButton = m_tTimeToMoveRateButton + 0.08f;
        StartCoroutine("RateButtonMove");
    }

    IEnumerator FreeButtonMove()
    {
        transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMoveRateButton);

        yield return new WaitForSeconds(0.01f);

        m_tTimeToMoveRateButton = m_tTimeToMoveRateButton + 0.08f;
        StartCoroutine("FreeButtonMove");
    }
}
