using UnityEngine;
using System.Collections;
using static CompoundControls;

/// <summary>
/// This manages the entire game flow. Every level should have this GameManager running to manage input. One
/// instance should persist throughout the entire game to ensure smooth changes of states.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    // used to denote the status of a game level, did the player win? did the player lose?
    public enum GAMELEVELSTATUS
    {
        LEVELWON,
        LEVELLOST,
        LEVELNA                 // level status not yet determined
    }

    public static bool EnableAudio = true;
    public static float GlobalVolume = 1.0f;
    public static bool InputEnabled = true;
    PauseMenu pauseMenu;
    public int difficulty;
    public bool isGamePaused;
    private ProfileMenuController profileMenu;
    public MainMenus.MENUS startMenu = MainMenus.MENUS.PROFILES;
    private bool gameLevelEnded;

    public string GameTitle = "CloseCall";
    public string TeamName = "Crew Nimbus";
    public int originalWidth = Screen.height; // original width to scale the GUIs to.
    public int originalHeight = Screen.height; // original height to scale the GUIs to.

    private bool isInGameLevels = true;
    private System.Collections.Generic.List<SingleButton> btns = new System.Collections.Generic.List<SingleButton>();
    private GAMELEVELSTATUS gameLevelWinLose = GAMELEVELSTATUS.LEVELNA;
    private float levelTime; // total time taken by player to complete level

	public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;
    private bool ccEnabled = false;
    private bool transitionPeriod = false;
    public Quaternion CameraFacing;                // The direction that the camera is facing. Used for position sprites.

    private AudioClip hover;
    private AudioClip clicked;

    public void SetClosePauseMenu(bool closePause)
    {
    }

    // returns whether if it is inside level section of the game or not.
    public bool GetIsInGameLevels()
    {
        return isInGameLevels;
    }

    // set true if it is inside level section of game, false otherwise.
    public void SetIsInGameLevels(bool isInGameLevels)
    {
        this.isInGameLevels = isInGameLevels;
    }

    // Did the player trigger an end game condition?
    public bool IsGameLevelEnded()
    {
        return gameLevelEnded;
    }

    // returns whether player won the level or lost.
    public GAMELEVELSTATUS GetGameLevelStatus()
    {
        return gameLevelWinLose;
    }

    public GUISkin guiSkin;

    public override void Init()
    {
        DontDestroyOnLoad(gameObject);
        // pauseMenu is only assigned at the end of Init, so a second Init call returns here before
        // the buttons are added again or the Messenger listeners are registered twice.
        if (pauseMenu != null) // if it is not null, do not start again.
        {
            Debug.Log("Init is being called twice again!");
            return;
        }
        difficulty = 5;
        gameObject.AddComponent<AudioSource>().playOnAwake = false; // add audio source to game manager
        hover = Resources.Load("Audio/SFXs/hover") as AudioClip;
        if (hover == null)
        {
            Debug.LogWarning("Failed to load hover soundclip");
        }
        clicked = Resources.Load("Audio/SFXs/Typing/clicked") as AudioClip;
        if (clicked == null)
        {
            Debug.LogWarning("Failed to load clicked soundclip");
        }

        // win level: go to next level
        Rect btnRect;
        btnRect = new Rect();
        // btnRect.height is still 0 at this point, so the half-height term adds nothing. The
        // height of 70 set below applies to both buttons.
        btnRect.y = 0.5f * Screen.height - btnRect.height / 2 - 40;
        float btnWidth = 200;
        float btnHeight = 60;

        btnRect.width = btnWidth;
        btnRect.x = 0.5f * Screen.width - btnRect.width / 2;
        btnRect.height = 70;
        btns.Add(new SingleButton(btnRect, new GUIContent("Continue Game")));
        // btns[0] is always the upper button and btns[1] the lower one. The win and lose dialogs
        // and OnGUI index them by those positions, so this order must not change.
        btns[0].SetAudioSource(audio);
        btns[0].SetAudioHover(hover);
        btns[0].SetAudioClicked(clicked);


        // win level: go back to menus
        btnRect.y += btnHeight + 10;
        btns.Add(new SingleButton(btnRect, new GUIContent("Main Menu")));
        btns[1].SetAudioSource(audio);
        btns[1].SetAudioHover(hover);
        btns[1].SetAudioClicked(clicked);

        // Game manager needs to trigger win/lose to run level win/lose logic.
        Messenger.AddListener("game state pause", Pause);
        Messenger.AddListener("game state unpause", UnPause);
        Messenger.AddListener("game state level won", GameLevelWon);
        Messenger.AddListener("game state level lost", GameLevelLost);

        gameLevelEnded = false;
        ResetLevelData();

        // creates pause menu program
        pauseMenu = gameObject.AddComponent<PauseMenu>();

        // This skin is used by OnGUI and both dialog boxes. If it fails to load, GetStyle on it
        // fails in DrawWinBox and DrawLoseBox.
        guiSkin = Resources.Load("customSpaceDSkin") as GUISkin;
    }

    public void UnityCursor()
    {
        Debug.Log("unitycursor invoked");
        SetCustomCursor(true);
    }

    // Changes the cursor to your custom cursor for the HUD interface.
    public void SetCustomCursor(bool isCustomCursor)
    {
        if (isCustomCursor)
        {
            if (cursorTexture == null)
            {
                Debug.LogWarning("No custom cursor image was provided, there will be no effect");
            }
            // Software cursors are centred on the texture; without one the hot spot is left as it is.
            if (cursorMode == CursorMode.ForceSoftware && cursorTexture != null)
            {
                hotSpot = new Vector2(cursorTexture.width / 2f, cursorTexture.height / 2f);
            }
            Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
            Debug.Log("Custom cursor has been set.");
            ccEnabled = true;
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
            Debug.Log("Custom cursor has been removed.");
            ccEnabled = false;
        }
    }

    // returns true if a custom cursov is set, returns false if it is using unity cursor.
    public bool IsCustomCursorSet()
    {
        return ccEnabled;
    }

    private bool isLevelStarted = false;
    private bool delayAFrame;
    // sets whether the level has started or not, used by HUDManager to manage display of Start!, also used to determine whether pause can be called.
    public void SetIsLevelStarted(bool started)
    {
        isLevelStarted = started;
    }

    // allows other scripts to see whether this level has started or not. Mostly will be Start! screen
    // or hud, if level is not started, pause cannot be invoked.
    public bool IsLevelStarted()
    {
        // this part of code is used for development, in public final release, ensure that it is required.
        GameObject hudObject = GameObject.Find("HUDManager");
        if (hudObject)
        {
            HUDManager hud = hudObject.GetComponent<HUDManager>();
            // This early return of true applies only when an object named HUDManager exists
            // without the component. If no such object exists, the normal flag is returned.
            if (!hud)
            {
                Debug.Log("Please add HUDManager prefab object to your scene! It is required.");
                return true;
            }
        }
        
        return isLevelStarted;
    }

    private void Update()
    {
        // if press t, level won, win the level
        if (InputController.GetKeyDown(KeyCode.T))
        {
            GameLevelWon();
        }

        // if press y, level lost, lose the level
        if (InputController.GetKeyDown(KeyCode.Y))
        {
            GameLevelLost();
        }

        // if press u, go to next level
        if (InputController.GetKeyDown(KeyCode.U))
        {
            ResetLevelData();
            SetIsInGameLevels(true);
            ChangeLevel(MonoSingleton<ProfileManager>.instance.GetNextLevelName(), true);
        }

        // if press m, clears all enemies.
        if (InputController.GetKeyDown(KeyCode.M))
        {
            GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemies)
            {
                Destroy(enemy);
            }
        }

        // allows the in-game escape function.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // escape closes the console first if it is showing
            if (Console.show)
            {
                Console.show = false;
            }
            else if(isInGameLevels)
            {
                Debug.Log("Attempting to show/hide pause menu");
                if(isGamePaused)
                {
                    if (pauseMenu.IsBasePauseMenu())
                    {
                        // Only the top-level pause menu sets this flag. Nothing else happens on
                        // escape while a nested pause menu is open, and nothing in this class
                        // pauses the game here.
                        delayAFrame = true;
                    }
                }
                else
                {
                    Debug.Log("Game is now unpaused. Pausing");
                }

            }

        } // end if escape pressed

    }

    // triggered when player has won the level
    private void GameLevelWon()
    {
        Debug.Log("GameLevelWon()");
        // As in GameLevelLost, the first result stands: a win after a loss is ignored.
        if (gameLevelEnded)
            return;
        gameLevelEnded = true;
        gameLevelWinLose = GAMELEVELSTATUS.LEVELWON;

        // retrieves player score
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // This assumes an object tagged Player with Character_Controls is present. Otherwise the
        // win handler throws before any score is recorded.
        player.GetComponent<Character_Controls>().enabled = false; // stops the character movement after game level has ended
        
        int playerScore = player.GetComponent<Character_Controls>().GetRawScore();

        // retrieves time taken to complete level through SCPT_Timer
        // then calculates user score
        GameObject timer = GameObject.FindGameObjectWithTag("Timer");
        if (timer != null)
        {
            levelTime = timer.GetComponent<SCPT_Timer>().GetCurrentTiming();
        }
        else
        {
            Debug.LogWarning("Please add Timer prefab to scene, or scores/time will not be tracked");
        }

        // level score is based on the raw score and the time taken
        SetLevelScore((int)((playerScore / levelTime) * 1000)); // multiplier!

        // remove custom cursor.
        SetCustomCursor(false);

        btns[0].SetEnabled(true);
        btns[1].SetEnabled(true);
    }

    // triggered when player has lost the level
    private void GameLevelLost()
    {
        // The lose path is ignored once the level has ended, so a death after a win cannot turn
        // the result into a loss. A second lose trigger during the two second delay is ignored as
        // well.
        if (gameLevelEnded)
        {
            Debug.Log("Player win become lose :(");
            return;
        }
        gameLevelEnded = true;
        // LoseLevel is found by name, so renaming that method silently stops the lose dialog from
        // ever showing.
        Invoke("LoseLevel", 2); // delay the popup window
    }

    private void LoseLevel()
    {
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1f));
        Debug.LogWarning("LoseLevel()");
        gameLevelWinLose = GAMELEVELSTATUS.LEVELLOST;
        // remove custom cursor.
        SetCustomCursor(false);

        btns[0].SetEnabled(true);
        btns[1].SetEnabled(true);
    }

    // Pauses the game level.
    public void Pause()
    {
        // A time scale of 0 freezes scaled time. For that reason the volume tween below sets
        // ignoretimescale, or it would never advance.
        Time.timeScale = 0; // scale game t0 0, ie freeze game
        isGamePaused = true;

        // set cursor to default cursor
        SetCustomCursor(false);
        InputEnabled = false;

        // play fade to white = screen fade
        Debug.Log("FadingIn: Pause");
        ScreenFade.Fade(Color.white, 0, 0.5f, 1f, 0, false);
        Debug.Log("Sound disappearng");


        // make sound fade out from listener
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, 
            "from", AudioListener.volume,
            "to", 0,
            "time", 2f,
            "onUpdate", "SetVolume",
            "easeType", iTween.EaseType.easeOutQuint,
            "ignoretimescale",true
            ));
    }

    /// <summary>
    /// This is called by name from iTween's onUpdate, so the method name must stay as it is.
    /// </summary>
    private void SetVolume(float vol)
    {
        AudioListener.volume = vol;
    }

    // Unpauses the game level.
    public void UnPause()
    {

        Time.timeScale = 1f; // game returns to normal
        isGamePaused = false;

        // destroys all pause menu objects.
        GameObject[] childObjects = GameObject.FindGameObjectsWithTag("PauseMenu");
        // The loop variable hides this component's gameObject. The Destroy calls apply to the
        // tagged pause objects, while the iTween call below still uses the manager's own
        // gameObject.
        foreach (GameObject gameObject in childObjects)
        {
            Destroy(gameObject);
        }

        InputEnabled = true;
        Debug.Log("FadingOut: UnPause");
        // play fade away
        ScreenFade.Fade(Color.white, ScreenFade.CurrentAlpha, 0, 0.7f, 0, false);
        // set cursor to custom cursor
        SetCustomCursor(true);
        Debug.Log("Sound appearng");


        // make sound fade back in on the listener
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0f,
            "from", AudioListener.volume,
            "to", GlobalVolume,
            "time", 2f,
            "onUpdate", "SetVolume",
            "easeType", iTween.EaseType.easeOutQuint,
            "ignoretimescale", true
            ));
    }

    // sets user's score for finishing this level
    private void SetLevelScore(int score)
    {
        ProfileManager profileMgr = MonoSingleton<ProfileManager>.instance;
        profileMgr.SetLevelScore(score); // sends score to profile manager
    }

    // returns whether the system is in transition between levels
    public bool IsInTransition()
    {
        return transitionPeriod;
    }

    // change level by int == int value.
    public void ChangeLevel(int loadedLevel, bool fadeIn = true)
    {
        Debug.Log("FadingIn: ChangingLevel");
        if (fadeIn)
        {
            transitionPeriod = true;
            Hashtable arguments = new Hashtable();
            arguments.Add("level", loadedLevel);
            // The value 1 marks the level as a build index for WhenDone, and 0 marks it as a scene
            // name. WhenDone casts the level value according to this marker.
            arguments.Add("intstring", 1);
            iTween.CameraFadeAdd();
            // ignoretimescale keeps the fade running even when the game is paused at time scale 0.
            // WhenDone performs the actual load and clears transitionPeriod.
            iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 1f, "oncomplete", "WhenDone", "oncompleteparams", arguments, "oncompletetarget", gameObject, "ignoretimescale", true));
        }
        else
        {
            Application.LoadLevel(loadedLevel);
        }
    }

    // change level by string == string value.
    public void ChangeLevel(string loadedLevel, bool fadeIn = true)
    {
        Debug.Log("FadingIn: ChangingLevel");
        if (fadeIn)
        {
            transitionPeriod = true;
            Hashtable arguments = new Hashtable();
            arguments.Add("level", loadedLevel);
            arguments.Add("intstring", 0);
            iTween.CameraFadeAdd();
            iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 1f, "oncomplete", "WhenDone", "oncompleteparams", arguments, "oncompletetarget", gameObject, "ignoretimescale", true));
        }
        else
        {
            Application.LoadLevel(loadedLevel);
        }
    }

    private void WhenDone(Hashtable hashTable)
    {
        Debug.Log(Application.isLoadingLevel);
        Debug.Log(Application.loadedLevel);
        // transitionPeriod is cleared right after the load is requested. After that, OnGUI depends
        // on Application.isLoadingLevel to skip drawing until the load finishes.
        if ((int)hashTable["intstring"] == 1) { Application.LoadLevel((int)hashTable["level"]); }
        else { Application.LoadLevel((string)hashTable["level"]); }
        Debug.Log(Application.isLoadingLevel);
        Debug.Log(Application.loadedLevel);

        transitionPeriod = false;
        Debug.Log("transit period = false");
    }

    // quitting game
    public void Quit()
    {
        Debug.Log("FadingIn: Quitting");
        iTween.CameraFadeAdd();
        iTween.CameraFadeTo(iTween.Hash("amount", 1.0f, "time", 1f, "oncomplete", "WhenCompleteQuit", "oncompletetarget", gameObject, "ignoretimescale", true));
    }

    // called when quit is on complete
    private void WhenCompleteQuit()
    {
        Debug.Log("Quiting game!");
        Application.Quit();
    }

    // draw a lose dialog box by taking in a string as a prompt.
    private void DrawLoseBox(GUIContent prompt)
    {
        GUIStyle labelplain = guiSkin.GetStyle("Labelplain");
        GUIStyle newLabelplain = new GUIStyle(labelplain);
        newLabelplain.alignment = TextAnchor.UpperCenter;
        newLabelplain.wordWrap = true;

        Vector2 textSize = newLabelplain.CalcSize(prompt);
        float textWidth = textSize.x;
        // The label is at least 100 units tall, so short prompts still give a fixed minimum dialog
        // height.
        float textHeight = Mathf.Max(100, textSize.y);

        float btnHeight = 70;
        // For a 100 unit text height this is 2*70 + 10 + 150 + 100 = 400 units.
        float boxHeight = 2 * btnHeight + 10 + textHeight * 1.5f + 100; // dialog box height is twice button height
        float boxWidth = 412;
        float boxPosX = Screen.width * 0.5f;
        float boxPosY = Screen.height * 0.5f;

        Rect rect = new Rect(boxPosX - boxWidth * 0.5f, boxPosY - boxHeight * 0.5f, boxWidth, boxHeight);
        GUIStyle boxDialog = new GUIStyle(guiSkin.box);

        GUI.BeginGroup(rect);
        GUI.Box(new Rect(0, 0, boxWidth, boxHeight), string.Empty, boxDialog);

        GUI.BeginGroup(new Rect(0, 0, boxWidth, boxHeight));
        GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 80, textWidth, textHeight), prompt, newLabelplain);
        GUI.EndGroup();

        GUI.EndGroup();

        // The two buttons are stacked from the bottom edge of the box. The first sits two button
        // heights above a 70 unit margin and the second sits one button height above it.
        Vector2 btnPos = new Vector2(Screen.width * 0.5f - btns[0].GetWidth() * 0.5f, rect.y + rect.height - btnHeight - btns[0].GetHeight() * 2);
        btns[0].SetPos(btnPos);
        btnPos.x = Screen.width * 0.5f - btns[1].GetWidth() * 0.5f;
        btnPos.y = rect.y + rect.height - btnHeight - btns[1].GetHeight();
        btns[1].SetPos(btnPos);

    }

    // draw a win dialog box
    private void DrawWinBox()
    {
        string nextLevel = MonoSingleton<ProfileManager>.instance.GetNextLevelName(); // is last level?
        
        GUIStyle labelplain = guiSkin.GetStyle("Labelplain");
        GUIStyle newLabelplain = new GUIStyle(labelplain);
        newLabelplain.alignment = TextAnchor.UpperCenter;
        newLabelplain.wordWrap = true;
        newLabelplain.fontSize = 20;

        float textWidth = 400;
        float textHeight = 400;
        float btnHeight = 70;

        float boxWidth = 576;
        float boxHeight = 700;

        // When the next level name equals the current one, this is treated as the last level and
        // the taller congratulation box is kept.
        if (nextLevel != Application.loadedLevelName)
        {
            boxHeight = 600; 
        }

        float boxPosX = Screen.width * 0.5f;
        float boxPosY = Screen.height * 0.5f;

        Rect rect = new Rect(boxPosX - boxWidth * 0.5f, boxPosY - boxHeight * 0.5f, boxWidth, boxHeight);
        GUIStyle boxDialog = new GUIStyle(guiSkin.box);

        GUI.BeginGroup(rect);
        GUI.Box(new Rect(0, 0, boxWidth, boxHeight), string.Empty, boxDialog);

        GUI.BeginGroup(new Rect(0, 0, boxWidth, boxHeight));

        if (nextLevel != Application.loadedLevelName)
        {
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 80, textWidth, textHeight), "Level Complete!", newLabelplain);
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 160, textWidth, textHeight), "Your level score: " + MonoSingleton<ProfileManager>.instance.GetCurrentUserScore(), newLabelplain);
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 200, textWidth, textHeight), "Time taken: " + levelTime, newLabelplain);
            
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 280, textWidth, textHeight), "Good job Soldier! You have survived well!\nMove to your next location on the double!", newLabelplain);
        }
        else
        {
            newLabelplain.fontSize = 30;
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 80, textWidth, textHeight), "<b>Congratulations</b>", newLabelplain);
            newLabelplain.fontSize = 20;
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 130, textWidth, textHeight), "Level Complete!", newLabelplain);
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 190, textWidth, textHeight), "Your level score: " + MonoSingleton<ProfileManager>.instance.GetCurrentUserScore(), newLabelplain);
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 230, textWidth, textHeight), "Time taken: " + levelTime, newLabelplain);
            GUI.Label(new Rect(boxWidth * 0.5f - textWidth * 0.5f, 310, textWidth, textHeight), "You certainly did a very good job Soldier <i>" + MonoSingleton<ProfileManager>.instance.GetCurrentUserName() + "</i>!\nWe salute you for a job well done!\nTake some rest, and proceed to return to base and await for further instructions.", newLabelplain);
        }

        GUI.EndGroup();

        GUI.EndGroup();

        Vector2 btnPos = new Vector2(Screen.width * 0.5f - btns[0].GetWidth() * 0.5f, rect.y + rect.height - btnHeight - btns[0].GetHeight() * 2);
        btns[0].SetPos(btnPos);
        btnPos.x = Screen.width * 0.5f - btns[1].GetWidth() * 0.5f;
        btnPos.y = rect.y + rect.height - btnHeight - btns[1].GetHeight();
        btns[1].SetPos(btnPos);
    }

    private void OnGUI()
    {
        // Drawing is skipped during fades and loads, so the buttons cannot be clicked twice and
        // start another level change.
        if (IsInTransition())
        {
            return;
        }
        if (Application.isLoadingLevel)
        {
            return;
        }

        GUISkin oldSkin = GUI.skin;
        GUI.skin = guiSkin;
        
        // game level is ended, not paused but won or lost
        if (gameLevelEnded && isInGameLevels)
        {
            // every element in GUI has to be scaled to properly fit in the screen with width & height varying.
            GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(0.5f * Screen.width, 0.5f * Screen.height));

            // flip the y coordinates
            Vector3 point = Input.mousePosition;
            point[1] = (Screen.height - point[1]);

            if (gameLevelWinLose == GAMELEVELSTATUS.LEVELWON)
            {
                DrawWinBox();

                // next level / main menu btns for winning game
                string checknextlevel = MonoSingleton<ProfileManager>.instance.GetNextLevelName();

                // next level exists, go to next level
                if (checknextlevel != Application.loadedLevelName) // if it is not the last level, please proceed to next level.
                {
                    btns[0].SetContent(new GUIContent("Soldier on!", "Are you ready?"));
                    
                    if (btns[0].DoButton())
                    {
                        // The button is disabled before the level changes, so repeated OnGUI
                        // passes cannot queue a second ChangeLevel.
                        btns[0].SetEnabled(false);
                        SetIsInGameLevels(true);
                        ResetLevelData();
                        ChangeLevel(checknextlevel, true);
                    }

                    btns[1].SetContent(new GUIContent("Break time!"));
                    if (btns[1].DoButton())
                    {
                        btns[1].SetEnabled(false);
                        Time.timeScale = 1; // continue game
                        SetIsInGameLevels(false);
                        gameLevelEnded = false;
                        isGamePaused = false;
                        ChangeLevel("Menus", true);
                        // startMenu is read once the Menus scene loads, so it is set here in the
                        // same frame as the change request.
                        startMenu = MainMenus.MENUS.MAIN;
                    }
                }
                
                // if it is the last level, prompt for higscores and main menu
                else
                {
                    btns[0].SetContent(new GUIContent("View score board!"));
                    if (btns[0].DoButton())
                    {
                        btns[0].SetEnabled(false);
                        Time.timeScale = 1; // continue game
                        SetIsInGameLevels(false);
                        gameLevelEnded = false;
                        isGamePaused = false;
                        ChangeLevel("Menus", true);
                        startMenu = MainMenus.MENUS.SCORES;
                    }

                    btns[1].SetContent(new GUIContent("View credits!"));
                    if (btns[1].DoButton())
                    {
                        btns[1].SetEnabled(false);
                        Time.timeScale = 1; // continue game
                        SetIsInGameLevels(false);
                        gameLevelEnded = false;
                        isGamePaused = false;
                        ChangeLevel("Menus", true);
                        startMenu = MainMenus.MENUS.CREDITS;
                    }
                }
                
            }
                // end level won gui drawing
            // draw level lost gui
            else if (gameLevelWinLose == GAMELEVELSTATUS.LEVELLOST)
            {
                DrawLoseBox(new GUIContent("Game over! You died. :(\n\nGood thing we have the technology\nto clone you back, eh?"));
                
                btns[0].SetContent(new GUIContent("Try Again!", "Reattempt!"));
                if (btns[0].DoButton())
                {
                    btns[0].SetEnabled(false);
                    ResetLevelData();
                    SetIsInGameLevels(true);
                    ChangeLevel(Application.loadedLevel, true);
                }

                btns[1].SetContent(new GUIContent("Give Up!", "Back to Main Menu"));
                if (btns[1].DoButton())
                {
                    btns[1].SetEnabled(false);
                    ResetLevelData();
                    SetIsInGameLevels(false);
                    ChangeLevel("Menus", true);
                    startMenu = MainMenus.MENUS.MAIN;
                }
            }   // end lose level gui drawing

        }
        else  // if everything is fine still
        {
            GameObject[] eventArray = GameObject.FindGameObjectsWithTag("Event");
            foreach (GameObject eventObj in eventArray)
            {
                surviveEvent sEve = eventObj.GetComponent<surviveEvent>();
                if (sEve.isTriggered() == 1 && sEve.GetSurviveTimeElapsed() < 5.0f)
                {
                    break;
                }
            }
        }
        GUI.skin = oldSkin;
    }

    // resets level data such as level won or lose.
    public void ResetLevelData()
    {
        Time.timeScale = 1.0f;
        gameLevelWinLose = GAMELEVELSTATUS.LEVELNA;
        gameLevelEnded = false;
        isGamePaused = false;
        isLevelStarted = false;
        Debug.Log("isLevelStarted = false");
    }
}
