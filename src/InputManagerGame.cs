using UnityEngine;

/// <summary>
/// Turns touches or mouse releases into raycast hits for InputEventHandlerGame, and in swipe mode
/// also into left or right moves.
/// </summary>
public class InputManagerGame : MonoBehaviour {
	
	public InputEventHandlerGame IEH;	
	
	ControlPanelVariables m_csControlPanelVariablesScript;
	
	//For mouse
	Vector3 m_v3StartPos = Vector3.zero;
	Vector3 m_v3EndPos = Vector3.zero;
	public bool m_bMouseButtonPressed = false;//for mobile to know if press or not!
	
	
	// Use this for initialization
	void Start () {
		m_csControlPanelVariablesScript = GameObject.Find("ControlPanelVariables(Clone)").GetComponent<ControlPanelVariables>();

		
	}
	
	// Update is called once per frame
	void Update () 
	{
				
		// Found again every frame, so a ControlPanelVariables clone created later is still picked
		// up.
		m_csControlPanelVariablesScript = GameObject.Find("ControlPanelVariables(Clone)").GetComponent<ControlPanelVariables>();
		
		//For Mobile Phone, Tablet
		if(SystemInfo.deviceType == DeviceType.Handheld)
		{
			if(Input.touchCount >= 1)
			{
				// On a handheld device, every touch that is still active sends a hit each frame,
				// not just the first touch.
				m_bMouseButtonPressed = true;
			}
			
			if(m_bMouseButtonPressed == true)
			{
				foreach(Touch touch in Input.touches)
				{				

					m_v3StartPos = touch.position;
					
					if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{							
						if(PlayerPrefs.GetInt("SWIPE") == 0)
						{
							RaycastHit hit;
							 
							Ray ray = Camera.main.ScreenPointToRay(touch.position);
							
							if(Physics.Raycast(ray, out hit))
							{
								IEH.SetData(hit.collider.gameObject, hit.point.x, hit.point.y, hit.point.z, m_bMouseButtonPressed);
								
							}
							
						}
						else
						{
							RaycastHit hit;
							 
							Ray ray = Camera.main.ScreenPointToRay(touch.position);
							
							if(Physics.Raycast(ray, out hit))
							{
								IEH.SetData(hit.collider.gameObject, hit.point.x, hit.point.y, hit.point.z, m_bMouseButtonPressed);
								
								// Swipe mode on a handheld device uses the movement of the touch
								// in this frame. More than 2 pixels either way moves the hero, so
								// it can move on several frames in one swipe.
								if(touch.deltaPosition.x > 2)
								{
									IEH.MoveRight();
								}
								
								else if(touch.deltaPosition.x < -2)
								{
									IEH.MoveLeft();
								}
							}
							
						}
					}
				}
				// Cleared after all touches are handled, so that every touch in this frame is seen
				// with the flag set.
				m_bMouseButtonPressed = false;//must be here, not inside loop above
			}
			
		}
		else//For PC and Mac
		{
			// On PC and Mac the action fires only on release. m_v3StartPos is taken when the
			// button goes down, so a swipe measures the whole drag.
			if(Input.GetMouseButton(0))
			{
				if(m_bMouseButtonPressed == false)
				{
					
					m_bMouseButtonPressed = true;
					
					m_v3StartPos = Input.mousePosition;
				}
				
			}
			else if(m_bMouseButtonPressed == true)
			{	
				m_bMouseButtonPressed = false;
				
				if(PlayerPrefs.GetInt("SWIPE") == 0)
				{
					RaycastHit hit;
				
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
					if(Physics.Raycast(ray, out hit))
					{
						IEH.SetData(hit.collider.gameObject, hit.point.x, hit.point.y, hit.point.z, m_bMouseButtonPressed);
						
					}
					
				}
				else
				{
					RaycastHit hit;
				
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
					if(Physics.Raycast(ray, out hit))
					{
						IEH.SetData(hit.collider.gameObject, hit.point.x, hit.point.y, hit.point.z, m_bMouseButtonPressed);
						
						
						m_v3EndPos = Input.mousePosition;
						
						
										
						
						//MoveLeftByScreenDrag
						float xDeltaPos = m_v3StartPos.x - m_v3EndPos.x;
						
						if(xDeltaPos < -2.0f)
						{
							IEH.MoveRight();
						
						}
						else if(xDeltaPos > 2.0f)
						{ 
							IEH.MoveLeft();
						}
						
					}
					
				}
				
			}
			
		}
				
				
	}//void Update () 
	
}
