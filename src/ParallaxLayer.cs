/*
 * Scrolls this layer downward at a speed set by the score in WorldController, and wraps it back to
 * the top once it falls below y -1.5. The speed is -0.2 below 200 points and grows by 0.025 for
 * each further 200 points, up to -0.7 at 4000 points and above. Update must keep picking the speed
 * before moving, since the score changes during play.
 */
using UnityEngine;

public class ParallaxLayer : MonoBehaviour 
{
	float m_fFallSpeed;
	Vector3 moveDirection = Vector3.zero;
	
	WorldController m_csWorldController;
	
	// Use this for initialization
	void Start () 
	{
		// Requires a scene object named "WorldController" that has a WorldController component.
		m_csWorldController = GameObject.Find("WorldController").GetComponent<WorldController>();		
		
		// A starting value only; Update overwrites the speed on every frame.
		m_fFallSpeed = -0.2f;
		moveDirection.y = m_fFallSpeed;
	}
	
	// Update is called once per frame
	void Update () 
	{
		// For example, a score of 450 fails the 200 and 400 tests and matches the 600 band, giving
		// -0.25 units per second.
		if(m_csWorldController.m_iScore < 200)
		{
			moveDirection.y = -0.2f;
		}
		else if(m_csWorldController.m_iScore < 400)
		{
			moveDirection.y = -0.225f;
		}
		else if(m_csWorldController.m_iScore < 600)
		{
			moveDirection.y = -0.25f;
		}
		else if(m_csWorldController.m_iScore < 800)
		{
			moveDirection.y = -0.275f;
		}
		else if(m_csWorldController.m_iScore < 1000)
		{
			moveDirection.y = -0.3f;
		}
		else if(m_csWorldController.m_iScore < 1200)
		{
			moveDirection.y = -0.325f;
		}
		else if(m_csWorldController.m_iScore < 1400)
		{
			moveDirection.y = -0.35f;
		}
		else if(m_csWorldController.m_iScore < 1600)
		{
			moveDirection.y = -0.375f;
		}
		else if(m_csWorldController.m_iScore < 1800)
		{
			moveDirection.y = -0.4f;
		}
		else if(m_csWorldController.m_iScore < 2000)
		{
			moveDirection.y = -0.425f;
		}
		else if(m_csWorldController.m_iScore < 2200)
		{
			moveDirection.y = -0.45f;
		}
		else if(m_csWorldController.m_iScore < 2400)
		{
			moveDirection.y = -0.475f;
		}
		
		else if(m_csWorldController.m_iScore < 2600)
		{
			moveDirection.y = -0.5f;
		}
		else if(m_csWorldController.m_iScore < 2800)
		{
			moveDirection.y = -0.525f;
		}
		else if(m_csWorldController.m_iScore < 3000)
		{
			moveDirection.y = -0.55f;
		}
		else if(m_csWorldController.m_iScore < 3200)
		{
			moveDirection.y = -0.575f;
		}
		else if(m_csWorldController.m_iScore < 3400)
		{
			moveDirection.y = -0.6f;
		}
		else if(m_csWorldController.m_iScore < 3600)
		{
			moveDirection.y = -0.625f;
		}
		else if(m_csWorldController.m_iScore < 3800)
		{
			moveDirection.y = -0.65f;
		}
		else if(m_csWorldController.m_iScore < 4000)
		{
			moveDirection.y = -0.675f;
		}
		else
		{
			moveDirection.y = -0.7f;
		}
		
	
		
		
		
		CharacterController controller = GetComponent<CharacterController>();
	
		// The wrap keeps x but forces y to 4.5 and z to 5, whatever z was before.
		if(transform.position.y < -1.5f)
		{
			transform.position = new Vector3(transform.position.x, 4.5f, 5.0f);
		}
		
	
	
		// Multiplying by deltaTime makes the speed units per second. CharacterController.Move also
		// applies collision, so an object in the way can stop the layer.
		controller.Move(moveDirection  * Time.deltaTime);
	}
}
