using UnityEngine;

/// <summary>
/// Shows the level-start briefing and holds player input locked until the player clicks through it,
/// then draws the dashboard.
/// </summary>
public class HUDManager : MonoBehaviour
{	
	public GUISkin guiSkin;

	//Various UI variables & objects here
	Texture2D iconDashboard;

	float msgScrollTotalTime = 3.0f;
	string msgTextToDisplay = "\n\nWELCOME TO "; //Aka Typewriter Effect data
	string msgTextCurrent = System.String.Empty;
	int currentIndex = 0;
	bool scrollingCompleted = false;
	float charTimer = 0.5f;
	float timeBetweenEachChar = 0.0f;

	//The Audio for each keypress/each scrolling character.
	Object[] myClips;
	float alpha = 1.0f;

	/// <summary>
	/// Set once the scroll time runs out and hides the briefing box; nothing shown here clears it
	/// again.
	/// </summary>
	bool stopBriefing = false;

	//sound
	void LoadAudioFiles()
	{
		//Loads ALL audio files in resources/audio/sfxs/typing folder
		myClips =  Resources.LoadAll("Audio/SFXs/Typing");
	}
	
	void Start()
	{
		iconDashboard = Resources.Load("HUD/dashboard") as Texture2D;
		
		//To prevent player & input from doing anything until I say so.
		GameManager.InputEnabled = false;
		
		// Builds the message before anything reads its length, since the scroll timing is derived
		// from it.
		ResetScrolling();
		LoadAudioFiles();
		
		Debug.Log("FadingIn: Newly Loaded Level");
		
		iTween.CameraFadeAdd();

		// A zero-time fade to full amount makes the screen start covered; a later click fades it
		// back to zero.
		iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 0.0f));
	
		//Fade out
		ScreenFade.Fade(1.0f,0.0f,1.0f,0.0f,true);
		
	}
	
	
	/// <summary>
	/// Picks the message by scene name and rewinds the typewriter state so the text types again
	/// from the first character.
	/// </summary>
	public void ResetScrolling()
	{
		Debug.Log("Reset scrolling data");
			
		if(Application.loadedLevelName == "SS Barracks-1"){
			msgTextToDisplay = "\n\nWELCOME TO " + Application.loadedLevelName + " SOLDIER.\n\n\nGet to the teleportation device at the end \n\nto get to the next area!";
		}
		else if(Application.loadedLevelName == "SS Barracks-2")
		{
			msgTextToDisplay = "\n\nWELCOME TO " + Application.loadedLevelName + " SOLDIER.\n\n\nWe are getting nearer to our objective! \n\nThe next teleportation will bring us to their leader!";
		}
		
		//Boss level
		else if(Application.loadedLevelName == "SS Barracks-Boss")
		{
			msgTextToDisplay = "\n\nWELCOME TO " + Application.loadedLevelName + " SOLDIER.\n\n\nThis is what we have trained for! \n\nTAKE THEIR LEADER DOWN!!!";
		}
		//Bonus level
		else if(Application.loadedLevelName == "Bonus")
		{
			msgTextToDisplay = "\n\n" +  Application.loadedLevelName + " Level.\n\nYou have done a fine job thus far. Now a bigger challenge awaits...\n\nAre you able to get into the top 50?\n\nTry and rack up more points for your benefit!";
		}
		else
		{
			msgTextToDisplay = "\n\nWELCOME TO " + Application.loadedLevelName + " SOLDIER.\n\n\nDo well to survive!";
		}
			
		msgTextToDisplay += "\n\n";
		msgTextCurrent = System.String.Empty;
		currentIndex = 0;
		scrollingCompleted = false;		
		
		// One character every 0.05 seconds, which is 20 per second.
		timeBetweenEachChar = (1.0f/20.0f)*1.0f;
		
		// Total is 0.1 seconds per character plus 2 seconds; a 100 character message gives 12
		// seconds. Nothing shown counts this value down.
		msgScrollTotalTime = timeBetweenEachChar * msgTextToDisplay.Length;
		msgScrollTotalTime += 0.05f*msgTextToDisplay.Length; 	//accumulated

		msgScrollTotalTime += 2.0f;	//Waiting Time

		charTimer = timeBetweenEachChar;
	}
	
	/// <summary>
	/// Called by iTween when the click-triggered fade completes; only then does input come back.
	/// </summary>
	void WhenDone()
	{
		//Enable Input!!!
		GameManager.InputEnabled = true; 			//Enable Player Action!
		MonoSingleton<GameManager>.instance.SetIsLevelStarted(true);
	}
	
	
	void Update()
	{
		//Only when game is not paused, not in transition & level is not yet started
		if(!MonoSingleton<GameManager>.instance.IsLevelStarted() && !MonoSingleton<GameManager>.instance.IsInTransition() && !MonoSingleton<GameManager>.instance.isGamePaused)
		{
			if(Input.GetMouseButtonDown(0))
			{
				// The first click finishes the typing at once and a second click starts the fade,
				// so one click never skips both.
				if(scrollingCompleted)
				{
					iTween.CameraFadeTo(iTween.Hash(
						"time", 1.0f, 
						"amount", 0.0f, 
						"easetype", iTween.EaseType.linear, 
						"oncomplete", "WhenDone", 
						"oncompletetarget", this.gameObject, 
						"ignoretimescale", true));		
					
					//When clicked!
					msgScrollTotalTime = 0.0f;
					
				}
				else //Scrolling is not completed yet.
				{
					//To Complete Scrolling Immediately
					scrollingCompleted = true;
					msgTextCurrent = msgTextToDisplay;
				}
			}
			
			if(msgScrollTotalTime <= 0.0f)
			{
				//Action Game-Start Briefing End.
				stopBriefing = true;
			}
			
			if(!scrollingCompleted)
			{
				bool isPlayClip = false;
				charTimer -= Time.deltaTime;
				// At most one character per interval, even when a frame is longer than several
				// intervals.
				if(charTimer < 0.0f)
				{
					isPlayClip = true;
					charTimer = timeBetweenEachChar;
				}
				
				if(isPlayClip)
				{
					//Check String Lengh
					if(msgTextToDisplay.Length > msgTextCurrent.Length)
					{
						// If the typing folder is empty, Random.Range(0,0) returns 0 and indexing
						// the empty array throws.
						AudioClip myClip = myClips[Random.Range(0,myClips.Length)] as AudioClip;
						AudioSource.PlayClipAtPoint(myClip, Vector3.zero);
						currentIndex +=1;
						msgTextCurrent = msgTextToDisplay.Substring(0,currentIndex);
					}else
					{
						scrollingCompleted = true;
					}
				}
			}
		}
	}
	
	void OnGUI()
	{
		if(MonoSingleton<GameManager>.instance.isGamePaused)
			return;
			
		if(MonoSingleton<GameManager>.instance.IsGameLevelEnded() && MonoSingleton<GameManager>.instance.GetGameLevelStatus()!= GameManager.GAMELEVELSTATUS.LEVELNA)
			return;
		
		if(Application.isLoadingLevel)
		{
			return;
		}
		
		if (Event.current.type.Equals( EventType.Repaint))
		{	
			//# Draw the dashboard once the level has started.
			if(MonoSingleton<GameManager>.instance.IsLevelStarted())
			{
				Matrix4x4 saveMatrix = GUI.matrix;
		        // Enable automatic rescaling for the GUI
		        float screenWidth = 1024;
		        float screenHeight = 768;
		        Matrix4x4 oldMatrix = GUI.matrix;			
				
		        Matrix4x4 transformMatrix = Matrix4x4.TRS(  Vector3.zero, 
		                                                    Quaternion.identity, 
		                                                    new Vector3( (float)Screen.width/screenWidth, 
		                                                                 (float)Screen.height/screenHeight, 
		                                                                 1.0f)); 		
		        GUI.matrix = transformMatrix*GUI.matrix;		        
				
				// Coordinates are in the 1024x768 virtual space, so the dashboard sits on the
				// bottom edge at any resolution.
				Graphics.DrawTexture(new Rect(0.0f, 768 - iconDashboard.height, iconDashboard.width, iconDashboard.height), iconDashboard);
				
				
				//Reverting GUI
				GUI.matrix = saveMatrix;
			}
		}
		
		float xPos		= Screen.width*0.70f;
		float heightL	= 650.0f;

		if(MonoSingleton<GameManager>.instance.IsInTransition())
		{
			return;
		}

		if(Application.isLoadingLevel)
		{
			return;
		}
		
		GUISkin tempSkin = GUI.skin;
		GUI.skin = guiSkin;

		if(!MonoSingleton<GameManager>.instance.IsLevelStarted() && !MonoSingleton<GameManager>.instance.isGamePaused && MonoSingleton<GameManager>.instance.GetIsInGameLevels())
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}
		
		if (!MonoSingleton<GameManager>.instance.IsLevelStarted())
		{
			if(!stopBriefing)
			{
				// ScaleAroundPivot changes GUI.matrix, so it is saved here and restored after each
				// scaled draw.
				Matrix4x4 oldMatrix = GUI.matrix;
                GUIStyle gs = new GUIStyle(guiSkin.label);
                gs.alignment = TextAnchor.UpperCenter;
                // Rescale the GUI such that it will use effectively the same sized GUI on all resolutions (assuming everyone uses a 1:1 monitor ratio)
                GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/1024.0f, Screen.height/768.0f), new Vector2(Screen.width*0.5f, Screen.height*0.5f));
			
				GUIContent content = new GUIContent(msgTextToDisplay);
				// Sized from the full message rather than the typed part, so the box keeps its
				// size and place while characters appear.
				Vector2 size = gs.CalcSize(content);
			
				GUI.Box(new Rect(Screen.width*0.5f-size.x*0.5f, (Screen.height*0.5f-size.y*0.5f) - 100.0f, size.x, size.y), new GUIContent(msgTextCurrent), gs);
				
				//Revert GUI Matrix
				GUI.matrix = oldMatrix;
				
				
				//DIsplay "Left-click to Continue"
				if(scrollingCompleted)
				{
					Color cOld = GUI.color;
					GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/1024.0f, Screen.height/768.0f), new Vector2(Screen.width*0.5f,0.0f));

					//Make Alpha Value Oscillate in a Sine Waves Pattern
					
					//Set the flashing period
					float timePeriod = 15.0f;
							
					//Colors.Set Alpha from 0 to 180
					alpha = Mathf.Repeat (
									alpha + Time.deltaTime*((360.0f)/timePeriod), 
									180.0f);
							
					//convert to Radian
					float alphaRad = alpha*Mathf.Deg2Rad;
					
					//now use Sine function to oscillate.
					alphaRad = Mathf.Sin(alphaRad);
							
					GUI.color = new Color(cOld.r, cOld.g, cOld.b, alphaRad);


                    GUIStyle gs2 = new GUIStyle(guiSkin.box);
                    gs2.alignment = TextAnchor.UpperCenter;
                    GUI.Box(new Rect(Screen.width * 0.5f - size.x * 0.5f, 668.0f, size.x, size.y), new GUIContent("<Left Click> to continue"), gs2);
					
					GUI.color = cOld;

					//Revert GUI Matrix
					GUI.matrix = oldMatrix;
				}
			}
		}
		
		GUI.enabled = true;
		
		GUI.skin = tempSkin;
	}
	
	void OnRenderObject()
	{
	}
	
	// This function is called when the object becomes enabled and active.
    void OnEnable()
    {
        
    }

    // This function is called when the behaviour becomes disabled ()
    void OnDisable()
    {
    }
}
