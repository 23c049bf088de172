/*
 * Slides this object 2 units right from where it starts, then snaps it back. "ReadyWarning" starts
 * at once and "ClimbWarning" after a short wait; any other name does nothing. Each move coroutine
 * takes one lerp step, waits, then restarts itself until the end point is reached.
 */
using UnityEngine;
using System.Collections;

public class SlideInGameWarning : MonoBehaviour {

	Vector3 m_v3StartPos;
	Vector3 m_v3EndPos;
	
	/// <summary>
	/// The lerp fractions, one per object name, each rising by 0.04 per step.
	/// </summary>
	float m_tTimeToMoveReadyWarning = 0.0f;
	float m_tTimeToMoveClimbWarning = 0.0f;
	
	// Use this for initialization
	void Start () 
	{
		m_v3StartPos = transform.position;
		m_v3EndPos = new Vector3(m_v3StartPos.x + 2.0f, m_v3StartPos.y, m_v3StartPos.z);
		
		transform.position = m_v3StartPos;
		
		StartCoroutine("Starter");
	}
	
	IEnumerator Starter()
	{
		// A zero wait still resumes on a later frame.
		yield return new WaitForSeconds(0.0f);
		
		if(gameObject.name == "ReadyWarning")
		{
			StartCoroutine("ReadyWarningMove");
		}
		
		yield return new WaitForSeconds(0.000028f);
		
		if(gameObject.name == "ClimbWarning")
		{
			StartCoroutine("ClimbWarningMove");
		}
		
	}
	
	
		

	IEnumerator ReadyWarningMove()
	{
		if(gameObject.name == "ReadyWarning")
		{
			if(transform.position != m_v3EndPos)
			{
				
				// Lerp clamps t to 1, so after about 25 steps the object sits exactly at
				// m_v3EndPos and the else branch ends the chain.
				transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMoveReadyWarning);
			
				yield return new WaitForSeconds(0.0000001f);
				
				m_tTimeToMoveReadyWarning += 0.04f;
			
				// Each coroutine handles a single step and starts a fresh copy of itself for the
				// next one.
				StartCoroutine("ReadyWarningMove");
			}
			else
			{
				yield return new WaitForSeconds(0.00002f);
				// Snaps back to the start position once the slide is done.
				gameObject.transform.position = m_v3StartPos;
			}
		}
	}
	
	IEnumerator ClimbWarningMove()
	{
		if(gameObject.name == "ClimbWarning")
		{
			if(transform.position != m_v3EndPos)
			{
				
				transform.position = Vector3.Lerp(m_v3StartPos, m_v3EndPos, m_tTimeToMoveClimbWarning);
			
				yield return new WaitForSeconds(0.0000001f);
				
				m_tTimeToMoveClimbWarning += 0.04f;
			
				StartCoroutine("ClimbWarningMove");
			}
			else
			{
				yield return new WaitForSeconds(0.00002f);
				gameObject.transform.position = m_v3StartPos;
			}
		}
	}
	
	
	
	
	
	
}
