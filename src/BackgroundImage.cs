using UnityEngine;

/// <summary>
/// Picks the intro background texture according to the screen height.
/// </summary>
public class BackgroundImage : MonoBehaviour {

	
	private tk2dSprite sprite;
	public Texture m_t2IntroIOS;
	public Texture m_t2IntroANDROID;
	void Start () 
	{
		//fix for android speciffic sizes. the game was configured to fit IOS
		if(Screen.height == 800)
		{
			renderer.material.mainTexture = m_t2IntroANDROID;
			Debug.Log("800");
		}
		else if(Screen.height == 1024)
		{
			renderer.material.mainTexture = m_t2IntroIOS;
			Debug.Log("1024");
		}

		
		sprite = this.gameObject.GetComponent<tk2dSprite>();
	}
	
	
}
