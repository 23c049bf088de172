/*
 * Fades a sprite in, picking its role by the GameObject's name: "Background" starts black and
 * fades to white at once, while "Title" starts clear and fades after one second. Each fade
 * coroutine changes the colour every 0.05 s and restarts itself until the colour equals white.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Fades in the intro background and title sprites.
/// </summary>
public class FadeInScript : MonoBehaviour 
{
	//vars
	private tk2dSprite sprite;
	private float m_fFadeInBackgroundTime= 0.0f;
	private float m_fFadeInTitleTime= 0.0f;
	
	void Start()
	{
		sprite = this.gameObject.GetComponent<tk2dSprite>();
		
		if(this.gameObject.name=="Background")
		{
			sprite.color = Color.black;
		}
		if(this.gameObject.name=="Title")
		{
			sprite.color = Color.clear;
		}
		StartCoroutine("Starter");
	}
	
	//delays the fades of the background and the title
	IEnumerator Starter()
	{
		yield return new WaitForSeconds(0.0f);
		if(this.gameObject.name=="Background")
		{
			StartCoroutine("FadeInBackground");
		}
		yield return new WaitForSeconds(1.0f);
		if(this.gameObject.name=="Title")
		{
			StartCoroutine("FadeInTitle");
		}
	}
	//animations and fades
	IEnumerator FadeInBackground()
	{
		yield return new WaitForSeconds(0.05f);
		sprite.color = Color.Lerp(Color.black,Color.white,m_fFadeInBackgroundTime);
		// Each step adds 0.05, so t reaches 1 after about 20 steps, roughly one second.
		m_fFadeInBackgroundTime = m_fFadeInBackgroundTime+0.05f;
		// Lerp clamps t to at most 1, so once t passes 1 the colour is exactly white and the
		// restart chain ends.
		if(sprite.color != Color.white)
		{
			StartCoroutine("FadeInBackground");
		}
	}
	IEnumerator FadeInTitle()
	{
		yield return new WaitForSeconds(0.05f);
		sprite.color = Color.Lerp(Color.clear,Color.white,m_fFadeInTitleTime);
		m_fFadeInTitleTime = m_fFadeInTitleTime+0.05f;
		if(sprite.color != Color.white)
		{
			StartCoroutine("FadeInTitle");
		}
		
	}
}
