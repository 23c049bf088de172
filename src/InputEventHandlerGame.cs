/*
 * Receives the tapped object and hit point from InputManagerGame and acts on the object's name.
 * The pause button pauses the game and spawns the options menu. The options buttons toggle music,
 * sound effects and swipe or touch control, all stored in PlayerPrefs. The game-over buttons load
 * scenes, and any other tap steers the player left or right. Start must run before any tap,
 * because it fetches the player script and the music source that SetData uses.
 */
using UnityEngine;
using System.Collections;

public class InputEventHandlerGame : MonoBehaviour {
	
	public GameObject m_goPlayer;
	/// <summary>
	/// Filled in Start from m_goPlayer; SetData, MoveLeft and MoveRight all call through it.
	/// </summary>
	HeroBehavior m_csPlayerScript;
	public FadeInOutFullScreen m_csFadeInOutFullScreenScript;
	public ControlPanelVariables m_csControlPanelVariablesScript;
	
	public WorldController m_csWorldController;
	
	public RevMobController m_csRevMobControllerScript;
	
	bool m_bMainMenuScene = false;
	
	public GameObject m_goGameOptions;
	GameObject m_goGameOptionsClone;
	
	bool m_bOptionsPanelOpen = false;
	
	/// <summary>
	/// The AudioSource on the object named "WorldController"; Start and the 1Music branch pause or
	/// play it directly.
	/// </summary>
	private AudioSource m_asMusic;
	
	public GameObject m_goScoreMenu;
	
	GameObject m_goScoreMenuClone;

	bool m_bTapLocked = false;
	
	// Use this for initialization
	void Start () {
		m_csPlayerScript = m_goPlayer.GetComponent<HeroBehavior>();
		
		m_csFadeInOutFullScreenScript.FadeOutStarter();

		// GameObject.Find looks up by name, so a scene object called "WorldController" carrying an
		// AudioSource must exist when Start runs.
		m_asMusic = GameObject.Find("WorldController").GetComponent<AudioSource>();
		
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so on a first run the music starts
		// paused until the player turns it on.
		if(PlayerPrefs.GetInt("MUSIC") == 0)
		{
			m_asMusic.Pause();
		}
		else
		{
			m_asMusic.Play();
		}	
		
	}
	
	public void EndGame()
	{
		// The Find calls below locate the "CurrentScore" and "BestScore" text meshes by name, so
		// they have to run after this Instantiate has created them.
		m_goScoreMenuClone = Instantiate(m_goScoreMenu, new Vector3(0.0f, 0.25f, -4.0f), Quaternion.identity) as GameObject;
		
		tk2dTextMesh meshCurrentScore = GameObject.Find("CurrentScore").GetComponent<tk2dTextMesh>();
		meshCurrentScore.text = "" + m_csWorldController.m_iScore;
		meshCurrentScore.Commit ();
		
		tk2dTextMesh meshBestScore = GameObject.Find("BestScore").GetComponent<tk2dTextMesh>();
		// Only reads "HighScore"; this method never writes it.
		meshBestScore.text = "" + PlayerPrefs.GetInt("HighScore");
		meshBestScore.Commit ();
	}
	
	/// <summary>
	/// The tapped object's name is compared against each button name in turn, and the first match
	/// wins. Only the sign of fTapPositionX is used, and only in the final steering branch.
	/// </summary>
	public void SetData(GameObject goTapedObject, float fTapPositionX, float fTapPositionY, float fTapPositionZ, bool bMousePressed)
	{
		print("OBJECT: " + goTapedObject.name);
		
		if(goTapedObject.name == "ButtonPause")
		{
			// Runs only when timeScale is exactly 1, so tapping pause while already paused does
			// nothing; the game is resumed through 7Resume instead.
			if(Time.timeScale == 1.0f)
			{
				m_csWorldController.PlaySFXForButton();
				
				m_csWorldController.PauseOrResume();
				
				m_csRevMobControllerScript.RunFullScreenAd();
				
				// The menu is spawned first, so the Find calls that follow can set its "1Music",
				// "2SFX" and "Check" objects to match the stored preferences.
				m_goGameOptionsClone = Instantiate(m_goGameOptions, new Vector3(0.0f, 0.25f, -4.0f), Quaternion.identity) as GameObject;
				
				if(PlayerPrefs.GetInt("MUSIC") == 0)
				{
					GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId = GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
				
				}
				else
				{
					GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId = GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
				}	
				
				
				if(PlayerPrefs.GetInt("SFX") == 0)
				{
					GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId = GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
				
				}
				else
				{
					GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId = GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
				}	
				
				
				// The Check marker shows the control mode: x 0.3 for touch (SWIPE 0) and x -0.3
				// for swipe (SWIPE 1). The 3Swipe and 4Touch branches use the same positions.
				if(PlayerPrefs.GetInt("SWIPE") == 0)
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
		else if(goTapedObject.name == "1Music")
		{
			// A stored 1 turns the music off; 0 or a missing key turns it on. The sprite, the
			// AudioSource and the saved value change together.
			if(PlayerPrefs.GetInt("MUSIC") == 1)
			{
				// m_bTapLocked blocks repeat presses until ChangeToTrue clears it, since a held touch
				// calls SetData every frame.
				if(m_bTapLocked == false)
				{
					m_bTapLocked = true;
					StartCoroutine("ChangeToTrue");
					
					m_csWorldController.PlaySFXForButton();
					goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
					
					m_asMusic.Pause();
					PlayerPrefs.SetInt("MUSIC", 0);
			
					PlayerPrefs.Save();
					
				
				}
			}
			else
			{
				if(m_bTapLocked == false)
				{
					m_bTapLocked = true;
					StartCoroutine("ChangeToTrue");				
					
					m_csWorldController.PlaySFXForButton();
					goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
					
					m_asMusic.Play();
					PlayerPrefs.SetInt("MUSIC", 1);
			
					PlayerPrefs.Save();
				
				}
			}
		}
		else if(goTapedObject.name == "2SFX")
		{
			// Only the stored flag and the sprite change here; this class neither plays nor mutes
			// effects itself.
			if(PlayerPrefs.GetInt("SFX") == 1)
			{
				if(m_bTapLocked == false)
				{
					m_bTapLocked = true;
					StartCoroutine("ChangeToTrue");
					
					m_csWorldController.PlaySFXForButton();
					goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
					
					PlayerPrefs.SetInt("SFX", 0);
			
					PlayerPrefs.Save();
					
				}
			}
			else
			{
				if(m_bTapLocked == false)
				{
					m_bTapLocked = true;
					StartCoroutine("ChangeToTrue");
					
					m_csWorldController.PlaySFXForButton();
					goTapedObject.GetComponent<tk2dSprite>().spriteId = goTapedObject.GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
					
					PlayerPrefs.SetInt("SFX", 1);
			
					PlayerPrefs.Save();
				
				}
			}
		}
		else if(goTapedObject.name == "3Swipe")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				GameObject goCheck = GameObject.Find("Check");
		
				goCheck.transform.position = new Vector3(-0.3f, goCheck.transform.position.y, goCheck.transform.position.z);
				

				PlayerPrefs.SetInt("SWIPE", 1);
		
				PlayerPrefs.Save();
				
			}
				
	
		}
		else if(goTapedObject.name == "4Touch")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				GameObject goCheck = GameObject.Find("Check");
		
				goCheck.transform.position = new Vector3(0.3f, goCheck.transform.position.y, goCheck.transform.position.z);

				PlayerPrefs.SetInt("SWIPE", 0);
		
				PlayerPrefs.Save();
			
			}
				
	
		}
		else if(goTapedObject.name == "5Quit")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				// PauseOrResume runs before Intro is loaded, just as 7Resume does when leaving the
				// paused state.
				m_csWorldController.PauseOrResume();
				
				Application.LoadLevel("Intro");
			}
				
	
		}
		else if(goTapedObject.name == "7Resume")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				// m_goGameOptionsClone is the menu spawned on pause. The clone is then also destroyed by
				// name in case that reference no longer points at it.
				Destroy(m_goGameOptionsClone);
				// m_bOptionsPanelOpen is reset here, but nothing shown reads it.
				m_bOptionsPanelOpen = false;
				
				m_csWorldController.PauseOrResume();
				
				Destroy(GameObject.Find("GameOptions(Clone)"));
			}
				
	
		}
		
		//GameOverMenuStuff
		
		else if(goTapedObject.name == "ButtonRate")
		{
			if(m_bTapLocked == false)
			{
				m_csWorldController.PlaySFXForButton();
								
				
				
				// The lock is set after the calls here; nothing yields in between, so the result
				// is the same as setting it first.
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.game&hl=en");
			
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
			}
		}
		else if(goTapedObject.name == "ButtonPlay")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				// Reloads the "Template" scene to start a new run.
				Application.LoadLevel("Template");
			}
		}
		else if(goTapedObject.name == "ButtonFree")
		{
			if(m_bTapLocked == false)
			{
				m_csWorldController.PlaySFXForButton();
				
				
				m_csRevMobControllerScript.ShowMoreGames();
				
				
				
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
			}
		}
		else if(goTapedObject.name == "ButtonQuit")
		{
			if(m_bTapLocked == false)
			{
				m_bTapLocked = true;
				StartCoroutine("ChangeToTrue");
				
				m_csWorldController.PlaySFXForButton();
				
				// Time.timeScale is global and is not reset by a scene load, so it is set back to
				// 1 here before Intro loads.
				Time.timeScale = 1.0f;
				Application.LoadLevel("Intro");

			}
		}
		else if(goTapedObject.name != "PauseColliderMenu" && 
				goTapedObject.name != "PauseColliderIcon")
		{
												
			// This is reached only for objects that are neither buttons nor pause colliders, and
			// steering applies only in touch mode. For example, a hit at x = -1.2 calls MoveLeft,
			// while x = 0 exactly does nothing.
			if(PlayerPrefs.GetInt("SWIPE") == 0)
			{
				if(fTapPositionX < 0.0f)
				{
					m_csPlayerScript.MoveLeft();
					
				}
				else if(fTapPositionX > 0.0f)
				{
					m_csPlayerScript.MoveRight();
				}
				
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Called by InputManagerGame when it detects a horizontal swipe.
	/// </summary>
	public void MoveRight()
	{
		m_csPlayerScript.MoveRight();		
	}
	
	public void MoveLeft()
	{
		m_csPlayerScript.MoveLeft();			
	}
	
	/// <summary>
	/// The wait is tiny, so the lock clears as soon as the coroutine resumes on a later frame. That
	/// lets one press through for each lock cycle.
	/// </summary>
	IEnumerator ChangeToTrue()
	{
		yield return new WaitForSeconds(0.000005f);
		
		m_bTapLocked = false;
	}
	
	/// <summary>
	/// Fades the screen in, then loads the scene at build index 1 after two seconds of scaled time.
	/// </summary>
	IEnumerator GameSceneStartDelay()
	{
		m_csFadeInOutFullScreenScript.FadeInStarter();
		
		yield return new WaitForSeconds(2.0f);
		Application.LoadLevel(1);
	}
	
}
