/*
 * Fades a full-screen tk2d sprite between clear and black with coroutines that restart themselves
 * after each step. Each step lerps the color by a counter that grows by 0.05, so a fade takes
 * about 20 steps.
 */
using UnityEngine;
using System.Collections;

public class FadeInOutFullScreen : MonoBehaviour
{
    private tk2dSprite sprite;
    private float m_fFadeInTime;
    private float m_fFadeOutTime;

	void Start ()
    {
        sprite = gameObject.GetComponent<tk2dSprite>();

        if (Application.loadedLevel == 0)
            sprite.color = Color.clear;
	}
	
    public void FadeInStarter()
    {
        StartCoroutine("FadeIn");
    }

    public void FadeOutStarter()
    {
        StartCoroutine("FadeOut");
    }

    IEnumerator FadeIn()
    {
        yield return new WaitForSeconds(0.0000005f);
        // Lerp clamps t at 1, so the color lands exactly on black and the chain stops. The counter
        // is never reset, so a later fade-in reaches black in one step.
        sprite.color = Color.Lerp(Color.clear, Color.black, m_fFadeInTime);
        m_fFadeInTime += 0.05f;

        if (sprite.color != Color.black)
            StartCoroutine("FadeIn");
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(0.0000005f);
        sprite.color = Color.Lerp(Color.black, Color.clear, m_fFadeOutTime);
        m_fFadeOutTime += 0.05f;

        if (sprite.color != Color.clear)
            StartCoroutine("FadeOut");
    }

}
