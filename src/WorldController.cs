using UnityEngine;
using System.Collections;

public class WorldController : MonoBehaviour
{
	//Global variables  
	public GameObject m_goRopePrefab;
	public GameObject m_goVinePrefab;
	public GameObject m_goLadderPrefab;
	public GameObject m_goRockWallPrefab;
	public GameObject m_goRopeDoublePrefab;
	public GameObject m_goVineDoublePrefab;
	public GameObject m_goLadderDoublePrefab;
	public GameObject m_goRockWallDoublePrefab;
	public GameObject m_goFallingRockObstaclePrefab;
	public GameObject m_goFixedOnClimbingObjectObstacle;
	public GameObject m_goFallingGemRed;
	public GameObject m_goFallingGemBlue;
	public GameObject m_goFallingGemGreen;
	
	private GameObject m_goClone;
	private GameObject m_goChosenPrefab;
	private float m_fLastPrefabXPosition;
	
	public int m_iScore = 0;
	//vars
	public tk2dTextMesh m_meshScore;
	private bool m_bGameIsPaused;
	
	//textures
	public Texture2D m_tPauseButton;
	public Texture2D m_tOptionsBackPanel;
	public Texture2D m_tControlSwipe;
	public Texture2D m_tControlTouch;
	public Texture2D m_tMusicOff;
	public Texture2D m_tMusicOn;
	public Texture2D m_tSFXOff;
	public Texture2D m_tSFXOn;
	public Texture2D m_tCheckSymbol;
	public Texture2D m_tResume;
	public Texture2D m_tScorePanel;
	public Texture2D m_tRateMe;
	public Texture2D m_tFreeApp;
	public Texture2D m_tQuit;
	public Texture2D m_tPlay;
	public Texture2D m_tScoreText;
	
	//Guiskins
	public GUISkin m_gsFont;
	public GUISkin m_gsFontLarge;
	public Material m_mWhite;
	
	//Audio
	private AudioSource m_asAudioSource;
	public AudioClip m_acBackgroundMusic;
	public AudioClip m_acButtonToggle;
	public bool m_bSFXOn = true;
	private bool m_bMusicOn = true;
	private bool m_bControlSwipe;
	
	//options
	public GameObject m_goPauseColliderMenu;
	
	//ControlPanel Globall Variables
	public GameObject m_goControlPanelVariables;
	private ControlPanelVariables m_csControlPanelVariablesScript;
	
	//Hero
	public GameObject m_goHero;
	public HeroBehavior m_csHeroScript; 
	
	//HERO logic
	public GameObject m_goFadeInOutFullScreen;
	public FadeInOutFullScreen m_csFadeInOutFullScreen;
	private bool m_bCoroutineStarted;
	private bool m_bShowScoreMenu;
	
	//Highscore save
	private PlayerPrefs m_ppSaveLoad;
	private int m_iFirstObject;
	
	//RevMob
	public RevMobController m_csRevMobControllerScript;
	
	//InputEventHandler
	public InputEventHandlerGame m_csInputEventHandler;
	
	//PauseOptions
	public GameObject m_goGameOptions;
	private GameObject m_goGameOptionsClone;
	
	
	
	
	
	
	
	//takes over the settings of the previous control panel variables object
	void Awake()
	{
		// Needs an earlier ControlPanelVariables clone in the scene; if none exists,
		// previousObject is null and the reads below throw.
		GameObject previousObject = GameObject.Find("ControlPanelVariables(Clone)");
		// A fresh clone carries the sound and control settings into this scene, and
		// DontDestroyOnLoad keeps it alive past the next scene load.
		GameObject newObject = Instantiate(m_goControlPanelVariables) as GameObject; 
		DontDestroyOnLoad(newObject);
		m_csControlPanelVariablesScript = newObject.GetComponent<ControlPanelVariables>();
		m_csControlPanelVariablesScript.m_bSFXOn = previousObject.GetComponent<ControlPanelVariables>().m_bSFXOn; 
		m_csControlPanelVariablesScript.m_bMusicOn = previousObject.GetComponent<ControlPanelVariables>().m_bMusicOn;  
		m_csControlPanelVariablesScript.m_bControlSwipe = previousObject.GetComponent<ControlPanelVariables>().m_bControlSwipe;
		DontDestroyOnLoad(m_goControlPanelVariables);
		// Destroying the old clone after copying leaves one settings object, so the next Find by
		// name gets this one.
		Destroy(previousObject);
		
	}
	void Start()
	{
		// Awake has already filled the settings script, so Start can read it here.
		m_bSFXOn = m_csControlPanelVariablesScript.m_bSFXOn;
		m_bMusicOn = m_csControlPanelVariablesScript.m_bMusicOn;
		m_bControlSwipe = m_csControlPanelVariablesScript.m_bControlSwipe;
		
		m_asAudioSource = this.gameObject.GetComponent<AudioSource>();
		//if music is on it plays music when loading the game 
		if(PlayerPrefs.GetInt("MUSIC")==1)
		{
			m_asAudioSource.Play();
		}
		// A near-zero scale rather than 0 keeps time barely moving, so the scaled WaitForSeconds
		// in GameStarter still ends.
		Time.timeScale = 0.00001f;
		StartCoroutine("GameStarter");
				
	}
	IEnumerator GameStarter()
	{
		 
		// SFX is muted during the slowed start and restored afterwards, so the user's choice is
		// kept.
		bool SFXLast = m_bSFXOn;
		m_bSFXOn = false;
		//short wait with sound effects muted before the game runs at normal speed
		yield return new WaitForSeconds(0.000045f);
		
		// All spawn and score loops start only after normal speed returns, so nothing spawns
		// during the slowed start.
		Time.timeScale = 1.0f;
		m_bSFXOn = SFXLast;
		StartCoroutine("CreatePrefabClones");
		StartCoroutine("CreateFallingObstaclesPrefabs");
		StartCoroutine("CreatePrefabGems");
		StartCoroutine("Score");
	}
	
	void OnApplicationQuit()
	{
		//pauses the game and shows the options menu when leaving the app
		
		if(PlayerPrefs.GetInt("QuitForChartboost")==0)
		{
			
			// The menu is built only when the game runs at full speed, so an already paused game
			// does not get a second menu here.
			if(Time.timeScale==1)
			{
				Time.timeScale = 0.00001f;
				//game has been paused flag
				m_bGameIsPaused = true;
				//updates the option icons according to the saved settings
				m_goGameOptionsClone = Instantiate(m_goGameOptions,new Vector3(0,0.25f,-4),
				                                       Quaternion.identity) as GameObject;
				if(PlayerPrefs.GetInt("MUSIC")==0)
				{
					GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId= GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
				}
				else
				{
					GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId= GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
				}
				
				if(PlayerPrefs.GetInt("SFX")==0)
				{
					GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId= GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
				}
				else
				{
					GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId= GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
				}
				if(PlayerPrefs.GetInt("SWIPE")==0)
				{
					GameObject goCheck = GameObject.Find("Check");
					goCheck.transform.position = new Vector3(0.30f, goCheck.transform.position.y,goCheck.transform.position.z);
				}
				else
				{
					GameObject goCheck = GameObject.Find("Check");
					goCheck.transform.position = new Vector3(-0.30f, goCheck.transform.position.y,goCheck.transform.position.z);
				}
			}
			
			// Both quit and pause can create a menu; every copy after the first with the
			// GameOptions tag is destroyed.
			GameObject [] goGameOptionsList = GameObject.FindGameObjectsWithTag("GameOptions");
			int iCounter=0;
			
			//keeps only one instance of the options menu
			foreach (GameObject g in goGameOptionsList) 
			{
				if(iCounter>=1)
				{
					Destroy(goGameOptionsList[iCounter]);
				}
				iCounter++;
			}
		}
	}
	
	void OnApplicationPause()
	{
		// The QuitForChartboost flag set before an ad skips the pause menu when the ad takes focus
		// away.
		if(PlayerPrefs.GetInt("QuitForChartboost")==0&&Time.timeScale==1)
		{
			Time.timeScale = 0.00001f;
			//game has been paused flag
			m_bGameIsPaused = true;
			//updates the option icons according to the saved settings
			m_goGameOptionsClone = Instantiate(m_goGameOptions,new Vector3(0,0.25f,-4),
			                                       Quaternion.identity) as GameObject;
			// Icons read the saved PlayerPrefs values with 0 meaning off, while SaveSettings
			// writes 0 for on.
			if(PlayerPrefs.GetInt("MUSIC")==0)
			{
				GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId= GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOff");
			}
			else
			{
				GameObject.Find("1Music").GetComponent<tk2dSprite>().spriteId= GameObject.Find("1Music").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_MusicOn");
			}
			
			if(PlayerPrefs.GetInt("SFX")==0)
			{
				GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId= GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOff");
			}
			else
			{
				GameObject.Find("2SFX").GetComponent<tk2dSprite>().spriteId= GameObject.Find("2SFX").GetComponent<tk2dSprite>().GetSpriteIdByName("Txt_SfxOn");
			}
			if(PlayerPrefs.GetInt("SWIPE")==0)
			{
				GameObject goCheck = GameObject.Find("Check");
				goCheck.transform.position = new Vector3(0.30f, goCheck.transform.position.y,goCheck.transform.position.z);
			}
			else
			{
				GameObject goCheck = GameObject.Find("Check");
				goCheck.transform.position = new Vector3(-0.30f, goCheck.transform.position.y,goCheck.transform.position.z);
			}
		}
		
		GameObject [] goGameOptionsList = GameObject.FindGameObjectsWithTag("GameOptions");
		int iCounter=0;
		
		//keeps only one instance of the options menu
		foreach (GameObject g in goGameOptionsList) 
		{
			if(iCounter>=1)
			{
				Destroy(goGameOptionsList[iCounter]);
			}
			iCounter++;
		}
	}
		
	/// <summary>
	/// Writes 0 when a setting is on and 1 when off, the reverse of the reads elsewhere in this
	/// class.
	/// </summary>
	void SaveSettings()
	{
		//serialize local vars to the other PlayerPref set
		if(m_bSFXOn==true)
		{
			PlayerPrefs.SetInt("SFX",0);
		}
		else
		{
			PlayerPrefs.SetInt("SFX",1);
		}
		if(m_bMusicOn==true)
		{
			PlayerPrefs.SetInt("MUSIC",0);
		}
		else
		{
			PlayerPrefs.SetInt("MUSIC",1);
		}
		if(m_bControlSwipe==true)
		{
			PlayerPrefs.SetInt("SWIPE",0);
		}
		else
		{
			PlayerPrefs.SetInt("SWIPE",1);
		}
	}
	
	void FixedUpdate()
	{
		//when hero dies its funcations calls the ending game sequence
		if(m_bCoroutineStarted==false&&m_csHeroScript.m_bPlayerIsDead==true)
		{
			// The end sequence waits until the dead hero falls below y -1.3, and the flag makes it
			// start only once.
			if(m_goHero.transform.position.y<-1.3f&&m_bCoroutineStarted==false)
			{
				StartCoroutine("EndGameSequence");
				m_bCoroutineStarted=true;
			}
		}
		//esc key function on android, if pressed it exits the game
		if(Application.platform == RuntimePlatform.Android&&Input.GetKey(KeyCode.Escape))
		{
	        Application.Quit();
			return;
		}
		//resets the flag set before showing a Chartboost ad
		if (PlayerPrefs.GetInt("QuitForChartboost") == 1)
		{
			m_bGameIsPaused = false;
			PlayerPrefs.SetInt("QuitForChartboost", 0);
			PlayerPrefs.Save();
		}
		
	}
	
	/// <summary>
	/// Each call drops one gem and then restarts itself, so there is one gem every 3 seconds.
	/// </summary>
	IEnumerator CreatePrefabGems()
	{
		//waits before dropping the next gem
		yield return new WaitForSeconds(3f);
		
		//random varitaions
		float typeRoll = Random.Range(0, 100) ;
		
		//local x position var
		float xPos = 0.0f;
			
		//random posibility of diferent gem types asigment
		if(typeRoll<=20)
		{
			m_goChosenPrefab = m_goFallingGemRed;
		}
		else if(typeRoll<=50)
		{
			m_goChosenPrefab = m_goFallingGemBlue;
		}
		else if(typeRoll<=100)
		{
			m_goChosenPrefab = m_goFallingGemGreen;
		}
		
		//random variation of 2 outcomes
		int laneRoll = Random.Range(1, 3) ;
		
		//assignment of random position to xPos var
		if(laneRoll==1)
		{
			xPos=   -0.25f;
		}
		else if(laneRoll==2)
		{
			xPos=   0.25f;
		}
		//clone instantiate
		m_goClone = Instantiate(m_goChosenPrefab,new Vector3(xPos,1.6f,0.09f),
		                                       Quaternion.identity) as GameObject;
		StartCoroutine("CreatePrefabGems");
		
	}

	
	IEnumerator EndGameSequence()
	{
		//save highscore
		if(m_iScore>PlayerPrefs.GetInt("HighScore"))
		{
			PlayerPrefs.SetInt("HighScore",m_iScore);
		}
			
		
		//full screen fade in
		m_csFadeInOutFullScreen.FadeInStarter();
		
		yield return new WaitForSeconds(1f);
		//chartboost func
		if(PlayerPrefs.GetInt("StartChartBoost")<3)
		{
			int iCount = PlayerPrefs.GetInt("StartChartBoost");
			iCount ++;
			PlayerPrefs.SetInt("StartChartBoost",iCount);
			PlayerPrefs.Save();
		}
		else
		{
			//show chartboost ad
			print("entro en 4to");
			PlayerPrefs.SetInt("StartChartBoost",0);
			PlayerPrefs.SetInt("QuitForChartboost",1);
			PlayerPrefs.Save();
			ChartBoostAndroid.cacheInterstitial(null);
			ChartBoostAndroid.showInterstitial(null);
			
			
			// WaitForSeconds uses scaled time, so these waits pass at normal speed before EndGame.
			yield return new WaitForSeconds(2f);
		}
		
		yield return new WaitForSeconds(1f);
		//back to the menu 
		m_csInputEventHandler.EndGame();
		
		// The game stays nearly frozen after returning to the menu.
		Time.timeScale = 0.00001f;
	}
	
	/// <summary>
	/// The wait before the next rock drops from 4.0s below 200 points down to 2.3s from 2800
	/// points, with bands 200 points wide.
	/// </summary>
	IEnumerator CreateFallingObstaclesPrefabs()
	{
		//with this it creates diferent score levels, this is how it works
		if(m_iScore<200)
		{
			yield return new WaitForSeconds(4.0f);
		}
		else if(m_iScore<400)
		{
			yield return new WaitForSeconds(3.9f);	
		}
		else if(m_iScore<600)
		{
			yield return new WaitForSeconds(3.8f);	
		}
		else if(m_iScore<800)
		{
			yield return new WaitForSeconds(3.7f);	
		}
		else if(m_iScore<1000)
		{
			yield return new WaitForSeconds(3.6f);	
		}
		else if(m_iScore<1200)
		{
			yield return new WaitForSeconds(3.5f);	
		}
		else if(m_iScore<1400)
		{
			yield return new WaitForSeconds(3.4f);	
		}
		else if(m_iScore<1600)
		{
			yield return new WaitForSeconds(3.3f);	
		}
		else if(m_iScore<1800)
		{
			yield return new WaitForSeconds(3.2f);	
		}
		else if(m_iScore<2000)
		{
			yield return new WaitForSeconds(3.1f);	
		}
		else if(m_iScore<2200)
		{
			yield return new WaitForSeconds(3.0f);	
		}
		else if(m_iScore<2400)
		{
			yield return new WaitForSeconds(2.9f);	
		}
		else if(m_iScore<2600)
		{
			yield return new WaitForSeconds(2.7f);	
		}
		else if(m_iScore<2800)
		{
			yield return new WaitForSeconds(2.5f);	
		}
		else if(m_iScore>=2800)
		{
			yield return new WaitForSeconds(2.3f);	
		}
		
		//random varitaions
		float typeRoll = Random.Range(0, 40) ;
		
		//local x position var
		float xPos = 0.0f;

		//obstacle prefab asigment
		if(typeRoll<=10)
		{
			m_goChosenPrefab = m_goFallingRockObstaclePrefab;
		}	
		else if(typeRoll<=20)
		{
			m_goChosenPrefab = m_goFallingRockObstaclePrefab;
		}
		else if(typeRoll<=30)
		{
			m_goChosenPrefab = m_goFallingRockObstaclePrefab;
		}
		else if(typeRoll<=40)
		{
			m_goChosenPrefab = m_goFallingRockObstaclePrefab;
		}
	
		//randowm varietion of 3 rand outcomes has 1/3 posibility of happening
		int laneRoll = Random.Range(1, 4) ;
		
		//assignment of random position to xPos var
		if(laneRoll==1)
		{
			xPos=   -0.5f;
		}
		else if(laneRoll==2)
		{
			xPos=   0.0f;
		}
		else if(laneRoll==3)
		{
			xPos=   0.5f;
		}
		//clone instantiate
		m_goClone = Instantiate(m_goChosenPrefab,new Vector3(xPos,1.6f,0.09f),
		                                       Quaternion.identity) as GameObject;
		StartCoroutine("CreateFallingObstaclesPrefabs");
		
	}
	/// <summary>
	/// Spawns a climbing object, then waits a time based on the score and restarts itself.
	/// </summary>
	IEnumerator CreatePrefabClones()
	{
		//random varitaions
		float typeRoll = Random.Range(0, 80) ;
		//logic for always starting the game with a double climbing object
		if(m_iFirstObject==0)
		{
			// The first roll is forced to 41 to 79, so the game always starts with a double
			// object.
			typeRoll = Random.Range(41, 80) ;
			m_iFirstObject=1;
		}
			
		//random posibility of diferent climbing object types asigment
		if(typeRoll<=10)
		{
			m_goChosenPrefab = m_goRopePrefab;
		}	
		else if(typeRoll<=20)
		{
			m_goChosenPrefab = m_goLadderPrefab;
		}
		else if(typeRoll<=30)
		{
			m_goChosenPrefab = m_goVinePrefab;
		}
		else if(typeRoll<=40)
		{
			m_goChosenPrefab = m_goRockWallPrefab;
		}
		else if(typeRoll<=50)
		{
			m_goChosenPrefab = m_goRopeDoublePrefab;
		}	
		else if(typeRoll<=60)
		{
			m_goChosenPrefab = m_goLadderDoublePrefab;
		}
		else if(typeRoll<=70)
		{
			m_goChosenPrefab = m_goVineDoublePrefab;
		}
		else if(typeRoll<=80)
		{
			m_goChosenPrefab = m_goRockWallDoublePrefab;
		}
		
		//randowm varietion of 3 rand outcomes has 1/3 posibility of happening
		int laneRoll = Random.Range(1, 4) ;
		
		//local x position var, starting at the last lane so the loop below always picks another
		float xPos = m_fLastPrefabXPosition;
		
		//logic so it doesnt repeat the last position of a climbing object
		while(xPos==m_fLastPrefabXPosition)
		{	
			//assignment of random position to xPos var
			if(laneRoll==1)
			{
				if(m_fLastPrefabXPosition!=-0.5f)
				{
					xPos=   -0.5f;
				}
				else
				{
					// Rerolls between the two other lanes whenever the chosen lane equals the last
					// one.
					laneRoll =Random.Range(1, 3) ;
					if(laneRoll==1)
					{
						laneRoll=2;
					}
					else
					{
						laneRoll=3;	
					}
				}
			}
			if(laneRoll==2)
			{
				if(m_fLastPrefabXPosition!=0.0f)
				{
					xPos=   0.0f;
				}
				else
				{
					laneRoll =Random.Range(1, 3);
					if(laneRoll==1)
					{
						laneRoll=1;
					}
					else
					{
						laneRoll=3;	
					}
				}
			}
			if(laneRoll==3)
			{

				if(m_fLastPrefabXPosition!=0.5f)
				{
					xPos=   0.5f;
				}
				else
				{
					laneRoll =Random.Range(1, 3) ;
					if(laneRoll==1)
					{
						laneRoll=1;
					}
					else
					{
					laneRoll=2;	
					}
				}
			}
		}
		//last position var to store assigment
		m_fLastPrefabXPosition = xPos;
		
		//main clone instantiate
		m_goClone = Instantiate(m_goChosenPrefab,new Vector3(xPos,2.9f,0.1f),
		                                       Quaternion.identity) as GameObject;
		
		
		//time assignemt from 1.8 to 1.45 the further you are the faster the level
		if(m_iScore<200)
		{
			yield return new WaitForSeconds(1.8f);
		}
		else if(m_iScore<400)
		{
			yield return new WaitForSeconds(1.775f);
		}
		else if(m_iScore<600)
		{
			yield return new WaitForSeconds(1.75f);
		}
		else if(m_iScore<800)
		{
			yield return new WaitForSeconds(1.725f);
		}
		else if(m_iScore<1000)
		{
			yield return new WaitForSeconds(1.7f);
		}
		else if(m_iScore<1200)
		{
			yield return new WaitForSeconds(1.675f);
		}
		else if(m_iScore<1400)
		{
			yield return new WaitForSeconds(1.65f);
		}
		else if(m_iScore<1600)
		{
			yield return new WaitForSeconds(1.625f);
		}
		else if(m_iScore<1800)
		{
			yield return new WaitForSeconds(1.6f);
		}
		else if(m_iScore<2000)
		{
			yield return new WaitForSeconds(1.575f);
		}
		else if(m_iScore<2200)
		{
			yield return new WaitForSeconds(1.55f);
		}
		else if(m_iScore<2400)
		{
			yield return new WaitForSeconds(1.525f);
		}
		else if(m_iScore<2600)
		{
			yield return new WaitForSeconds(1.5f);
		}
		else if(m_iScore<2800)
		{
			yield return new WaitForSeconds(1.475f);
		}
		else if(m_iScore>=2800)
		{
			yield return new WaitForSeconds(1.45f);
		}
		else
		{
			yield return new WaitForSeconds(1.425f);
		}
		//repeat loop
		StartCoroutine("CreatePrefabClones");
		
	}
	IEnumerator Score()
	{
		//score increases by one every tenth of a second
		yield return new WaitForSeconds(0.1f);
		m_iScore = m_iScore+1;
		//updade text mesh
		m_meshScore.text = "Score: "+m_iScore;
		//commit it
		m_meshScore.Commit();
		
		//repeat loop until hero is dead
		if(m_csHeroScript.m_bPlayerIsDead==false)
		{
			StartCoroutine("Score");
		}
		
		//break it if score is shown
		if(m_bShowScoreMenu==true)
		{
			StopCoroutine("Score");
		}
		
	}
	//called from the pause button, it just pauses the game and starts it again
	public void PauseOrResume()
	{
		
		if(m_bGameIsPaused)
		{
			m_bGameIsPaused=false;
			Time.timeScale = 1.0f;
		}
		else
		{
			m_bGameIsPaused = true;
			//semi pause with a very small time scale instead of freezing
			Time.timeScale = 0.00001f;
		}
	}
	//sfx og menu button
	public void PlaySFXForButton()
	{
		// Plays the click only when the SFX pref equals 1.
		if(PlayerPrefs.GetInt("SFX")==1)
		{
		m_asAudioSource.PlayOneShot(m_acButtonToggle);
		}
	}
}
