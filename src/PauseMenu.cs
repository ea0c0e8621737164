/*
 * Draws and drives an IMGUI pause menu that drops in from above the screen. When a running level
 * is not paused, Escape in Update pauses it and starts a named iTween value tween that feeds
 * tweenY through SetScale, and OnGUI shifts the background and every button by tweenY. The first
 * seven entries of btns form the main layer. Picking one sets hideMainLayer and buttonSelected,
 * greys the main layer and enables the sub-layer buttons that OnGUI's switch then draws: options,
 * how to play, credits or a confirmation popup. Reset rebuilds the resolution list, reloads the
 * editable option copies and snaps the menu back above the screen. Layouts are written for a
 * 1024x768 design and scaled to the real screen through GUI.matrix.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static CompoundControls;

public class PauseMenu : MonoBehaviour
{
    /// <summary>
    /// Names which sub-layer OnGUI draws while hideMainLayer is true. The order of these values has
    /// no link to the indices in btns.
    /// </summary>
    private enum BUTTONSELECTED : int
    {
		OPTIONS,
		HOWTOPLAY,
        CREDITS,
        RESTART,
        MAINMENU,
        QUITGAME
    };



    public GUISkin mySkin;

    //This is for sub menu like options, credits etc
    bool hideMainLayer;

    /// <summary>
    /// Loaded from Resources in Start and handed to every button; if a load fails, only a warning
    /// is logged and the null clip is still passed on.
    /// </summary>
    AudioClip hover, clicked;

    /// <summary>
    /// volume, isAudioOn, resolution and isFullScreen are editable copies shown in the options
    /// screen. They reach GameManager or Screen only when Apply is pressed, and LoadInitialOptions
    /// overwrites them on Revert and Reset.
    /// </summary>
    float volume;
    bool hide;
    bool isAudioOn = true;

    string resolution;
    /// <summary>
    /// Holds only the screen resolutions at least 800 wide, in the order Screen.resolutions gives
    /// them; currResolution indexes into it, and -1 means no entry matched the screen size.
    /// </summary>
    List<Resolution> resolutionList = new List<Resolution>();
    int currResolution = -1;
    bool isFullScreen;

    /// <summary>
    /// Fixed layout by index: 0 Continue, 1 Options, 2 How to Play, 3 Credits, 4 Quit Game, 5
    /// Restart Level, 6 Main Menu, 7 Close, 8 Apply, 9 Revert, 10 Cancel, 11 Okay, 12 "&lt;", 13
    /// "&gt;". OnGUI and the draw methods address buttons by these numbers, so the adds in Start
    /// must keep this order.
    /// </summary>
    List<SingleButton> btns = new List<SingleButton>();

    BUTTONSELECTED buttonSelected;

    /// <summary>
    /// Vertical offset added to the menu each frame. -300 keeps it above the screen, and the open
    /// tween drives it to 76.8.
    /// </summary>
    float tweenY = -300.0f;

    public void SetSkin(GUISkin gs) { mySkin = gs; }


    /// <summary>
    /// Builds the "WxH" text from the selected list entry. With no selection it returns early,
    /// leaving whatever text was set before, such as the Screen size from LoadInitialOptions.
    /// </summary>
    void UpdateResolutionString()
	{
        if (currResolution == -1)
        {
            Debug.LogWarning("If you are seeing this in Editor, it's ok. "+
                "Otherwise, fix it!");
            return;
        }
        resolution = resolutionList[currResolution].width + "x" +
            resolutionList[currResolution].height;
    }

    /// <summary>
    /// Called from Start, on unpause and when going to the main menu, so each reopening starts from
    /// the current screen settings. Example: resolutions 640x480, 800x600 and 1280x720 on a
    /// 1280x720 screen give a list of [800x600, 1280x720] and currResolution 1.
    /// </summary>
    public void Reset()
    {
        resolutionList.Clear();
        Resolution[] reslist = Screen.resolutions;
        for (int i = 0; i < reslist.Length; ++i)
        {
            if (reslist[i].width >= 800)
                resolutionList.Add(reslist[i]);
        }
        // currResolution is only assigned on a match and is never reset here, so when nothing
        // matches it keeps its earlier value (-1 on the first call).
        for (int i = 0; i < resolutionList.Count; ++i)
        {
            Debug.Log(resolutionList[i].width + "x" + resolutionList[i].height);
            if (resolutionList[i].width == Screen.width &&
                resolutionList[i].height == Screen.height)
            {
                currResolution = i;
                break;
            }
        }

        // This fallback runs after the match search, so currResolution is not pointed at the entry
        // added here.
        if (resolutionList.Count == 0)
            resolutionList.Add(Screen.currentResolution);

        LoadInitialOptions();
        
        // Stopping the drop-in tween by name before setting tweenY stops a running tween from
        // moving a closed menu back down through SetScale.
        iTween.StopByName(gameObject, "dropdownanimation");
        tweenY = -300.0f;
	}

    // Use this for initialization
    void Start()
    {
        Debug.LogWarning("started pause menu");
        // Resources.Load returns null when the asset is missing, and the "as" cast also gives null
        // for a non-GUISkin asset.
        SetSkin(Resources.Load("customSpaceDSkin") as GUISkin);

        Reset();

        //Load Sounds
        hover = Resources.Load("Audio/SFXs/hover") as AudioClip;
        if (hover == null)
            Debug.LogWarning("Failed to load hover soundclip");

        clicked = Resources.Load("Audio/clicked") as AudioClip;
        if (clicked == null)
            Debug.LogWarning("Failed to load clicked soundclip");

        
        // Main buttons are laid out in the 1024x768 design space: x = 512 - 125 = 387 centres the
        // 250-wide button. Each row is 61 - 5 = 56 apart, and tweenY is already -300 here. This
        // gives y = 405 - 30.5 + 56*i + 50 - 300 = 124.5 + 56*i, so 124.5 for Continue.
        float bwidth = 250;
        float bheight = 61;
        float leftOffset = 1024 * 0.5f;
        float startY = 405;
        float spaceLeft = 50;
        int i = 0;
        //init btns array
        Rect r = new Rect(0, 0, 0, 0);
        r.width = bwidth;
        r.height = bheight;

        r.x = leftOffset - bwidth * 0.5f;
        // This first top and r.y are overwritten below before any button is created.
        float top = r.height * i + spaceLeft;
        r.y = startY - bheight*0.5f + top;

        float giveMoreSpaceMoreReadable = -5;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Continue Game")));
        // audio is the component shortcut for this object's AudioSource, which the button uses to
        // play the hover and click clips.
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 1;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Options")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 2;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("How to Play")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 3;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Credits")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 4;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Quit Game")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 5;
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft + tweenY;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Restart Level")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        i = 6;
        // The extra 10 separates Main Menu from the rows above: y = 124.5 + 336 + 10 = 470.5
        // before the tween offset.
        top = (r.height + giveMoreSpaceMoreReadable) * i + spaceLeft +
            tweenY + 10;
        r.y = startY - bheight * 0.5f + top;
        btns.Add(new SingleButton(r, new GUIContent("Main Menu")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        //the small buttons
        ++i;
        // The sub-layer buttons get placeholder rects here, because DrawOptions, DrawCredits,
        // DrawHowToPlay and ShowPopUpConfirmation call SetPos on them each frame before drawing.
        r = new Rect(Screen.width*0.5f - bwidth*0.5f, 
            Screen.height*0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("Close")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
            Screen.height * 0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("Apply")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
        Screen.height * 0.5f + 10 + bheight, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("Revert")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
            Screen.height * 0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("Cancel")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
            Screen.height * 0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("Okay")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        //the arrows now
        bwidth = 35;
        bheight = 35;
        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
            Screen.height * 0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent("<")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        ++i;
        r = new Rect(Screen.width * 0.5f - bwidth * 0.5f,
            Screen.height * 0.5f, bwidth, bheight);
        btns.Add(new SingleButton(r, new GUIContent(">")));
        btns[i].SetAudioSource(audio);
        btns[i].SetAudioHover(hover);
        btns[i].SetAudioClicked(clicked);

        // Everything starts disabled. OpenDone enables the main layer once the drop-in tween
        // finishes.
        EnableMainButtons(false);
    }

	/// <summary>
	/// Only clears the flag. The enabled state of each button is left unchanged.
	/// </summary>
	public void SetToBasePauseMenu()
	{
		hideMainLayer = false;
	}

	public bool IsBasePauseMenu()
	{
		return hideMainLayer == false;
	}

	/// <summary>
	/// Runs only while the game is paused, not hidden, not fading and not loading, so nothing is
	/// drawn or clicked during those states.
	/// </summary>
	void OnGUI()
	{
		if ( !GameManager.instance.isGamePaused) return;

		if (hide) return;

        //do not show if fade still going on
		if (GameManager.instance.IsInTransition()) return;

		if (Application.isLoadingLevel) return;

        // Every frame, each button's stored position is moved down by the current tweenY. The
        // stored positions already include the starting -300, so at the end of the tween Continue
        // sits at 124.5 + 76.8 = 201.3 in design space.
        for (int i = 0; i < btns.Count; ++i)
        {
            btns[i].UpdateGUI();
            btns[i].SetPos(btns[i].GetPosOriginal() + new Vector2(0, tweenY));
        }

        bool prevGUIEnabled = GUI.enabled;
        // While a sub-layer is open, the main layer is still drawn but greyed and unclickable.
        // GUI.enabled is restored before the sub-layer is drawn.
        if (hideMainLayer == true)
            GUI.enabled = false;
        
        float centerX = Screen.width * 0.5f;
		float centerY = Screen.height * 0.5f;

        //modify matrix to scale
        Matrix4x4 myTempMatrix = GUI.matrix;
        // Scaling around the horizontal screen centre keeps the background box, which is
        // positioned in screen pixels around centerX, centred at any width. At 2048x1536 both axes
        // scale by 2.
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, 0.0f));


        GUISkin oldSkin = GUI.skin;
        GUI.skin = mySkin;
        Rect labelBG;
        labelBG = new Rect();
        // The background is 409.6 wide and placed at y = 307.2 - 288.8 + tweenY = 18.4 + tweenY,
        // so it drops together with the buttons.
        labelBG.width = 1024 * 0.4f;
        labelBG.height = 577.6f;
        labelBG.x = centerX - labelBG.width * 0.5f;
        labelBG.y = 1024 * 0.3f - labelBG.height * 0.5f + tweenY;

        GUIStyle style = mySkin.box;
        GUI.Box(labelBG, string.Empty, style);

        style = new GUIStyle(mySkin.GetStyle("label"));
        style.alignment = TextAnchor.UpperCenter;
        CompoundControls.DoWindowTitleSimple(labelBG, "Paused");

        //revert matrix
        GUI.matrix = myTempMatrix;
        // Buttons use a pivot at the origin, so their design-space coordinates (387 wide offset
        // for a 1024 screen) map proportionally to the real screen.
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(0.0f, 0.0f));


        // Continue resumes play and puts the menu back in its hidden, disabled starting state, so
        // the next pause replays the drop-in.
        if (btns[0].DoButton())
        {
			GameManager.instance.UnPause();
            Reset();
            EnableMainButtons(false);
        }

        // EnableMainButtons(false) only turns off indices 0-6, so the sub-layer buttons it needs
        // (Apply, Revert, Close and both arrows) are enabled explicitly afterwards.
        if (btns[1].DoButton())
        {
            hideMainLayer = true;
			GameManager.instance.SetClosePauseMenu(false);
            buttonSelected = BUTTONSELECTED.OPTIONS;
            EnableMainButtons(false);
            btns[8].SetEnabled(true); //apply
            btns[9].SetEnabled(true); //revert
            btns[7].SetEnabled(true); //close
            btns[12].SetEnabled(true);
            btns[13].SetEnabled(true);
        }

        if (btns[2].DoButton()) //GAMEPLAY
        {
            hideMainLayer = true;
            buttonSelected = BUTTONSELECTED.HOWTOPLAY;
            EnableMainButtons(false);
            btns[7].SetEnabled(true);
        }

        if (btns[3].DoButton())
        {
            hideMainLayer = true;
            buttonSelected = BUTTONSELECTED.CREDITS;
            EnableMainButtons(false);
            btns[7].SetEnabled(true);
        }

        // Quit, Restart and Main Menu only open the confirmation popup with Cancel and Okay. The
        // action itself runs in ShowPopUpConfirmation when Okay is pressed.
        if (btns[4].DoButton()) //CONFIRM QUIT GAME
        {
            hideMainLayer = true;
            buttonSelected = BUTTONSELECTED.QUITGAME;
            EnableMainButtons(false);

            btns[10].SetEnabled(true);
            btns[11].SetEnabled(true);
        }

        if (btns[5].DoButton()) //RESTART
        {
            hideMainLayer = true;
            buttonSelected = BUTTONSELECTED.RESTART;
            EnableMainButtons(false);

            btns[10].SetEnabled(true);
            btns[11].SetEnabled(true);
        }

        if (btns[6].DoButton()) //MAIN MENU
        {
            hideMainLayer = true;
            buttonSelected = BUTTONSELECTED.MAINMENU;
            EnableMainButtons(false);

            btns[10].SetEnabled(true);
            btns[11].SetEnabled(true);
        }

        //restore GUI
        GUI.enabled = prevGUIEnabled;


        // Each sub-layer is handed the matrix saved before any scaling, because each one applies
        // its own scale and pivot.
        if (hideMainLayer == true)
        {
            switch (buttonSelected)
            {
                case BUTTONSELECTED.OPTIONS:
                    GUI.matrix = myTempMatrix;
                    DrawOptions();
                    break;
                case BUTTONSELECTED.HOWTOPLAY:
                    GUI.matrix = myTempMatrix;
                    DrawHowToPlay();
                    break;
                case BUTTONSELECTED.CREDITS:
                    GUI.matrix = myTempMatrix;
                    DrawCredits();
                    break;
                case BUTTONSELECTED.MAINMENU:
                    GUI.matrix = myTempMatrix;
                    ShowPopUpConfirmation("Are you sure?\nAll your current progress will be lost!");
                    break;
                case BUTTONSELECTED.QUITGAME:
                    GUI.matrix = myTempMatrix;
                    ShowPopUpConfirmation("Are you sure?\nAll your current progress will be lost!");
                    break;
                case BUTTONSELECTED.RESTART:
                    GUI.matrix = myTempMatrix;
                    ShowPopUpConfirmation("Are you sure you want to restart this level?");
                    break;
                default:
                    Debug.LogWarning("Main layer is hidden but wrong button selected?");
                    break;
            }
        }
        GUI.skin = oldSkin;
	}

    /// <summary>
    /// Target of the iTween "onUpdate" callback, which passes each eased value of the drop-in tween
    /// into tweenY.
    /// </summary>
    void SetScale(float y)
	{
        tweenY = y;
	}

	void OnDisable()
	{
		
	}

    /// <summary>
    /// Indices 0-6 are the main layer. Enabling them also disables every later button. Disabling
    /// them leaves the later buttons as they are, which lets callers enable just the sub-layer
    /// buttons they need.
    /// </summary>
    void EnableMainButtons(bool enable)
    {
        int i = 0;
        for (i = 0; i < 7; ++i)
        {
            btns[i].SetEnabled(enable);
        }

        if (enable)
        {
            //disable all other buttons that are not main (top layer)
            for (; i < btns.Count; ++i)
            {
                btns[i].SetEnabled(false);
            }
        }
    }
    
    void Update() {
		// Escape is ignored before a level starts and after it ends. Otherwise it opens the menu;
		// from a sub-layer it steps back to the main layer; from the main layer it closes the
		// menu.
		if (Input.GetKeyDown( KeyCode.Escape ))
		{
			Debug.Log("hudmanager escape triggered");

			if (GameManager.instance.IsLevelStarted() == false)
			{
				Debug.Log("Level not yet started: user can't pause");
				return;
			}
			else if (GameManager.instance.IsGameLevelEnded() == true)
			{
				Debug.Log( "Level has ended, user have to select an option: can't pause");
				return;
			}
			
			if ( GameManager.instance.isGamePaused == false) 
			{
				Enable();
				GameManager.instance.Pause();
			}
			else
			{
				if (hideMainLayer == true)
				{
					hideMainLayer = false;
					Debug.Log("UNHIDDING MAIN LAYER OK");
					EnableMainButtons(true);
				}
				else
				{
					GameManager.instance.UnPause();
					Reset();
                    EnableMainButtons(false);
                }
			}
		}
	}

    /// <summary>
    /// Yields a WaitForSeconds, so a coroutine run through this resumes after delay seconds of
    /// scaled game time.
    /// </summary>
    IEnumerator WaitDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
    }

	/// <summary>
	/// Yields null, so a coroutine run through this resumes on the next frame.
	/// </summary>
	IEnumerator YieldEmpty()
	{
		yield return null;
	}

	void Enable()
	{
		// Tweens tweenY from its current value to 76.8 (a tenth of 768) over 0.7 seconds with an
		// overshooting ease. "ignoretimescale" lets it run whatever Time.timeScale is. Each step
		// calls SetScale and the end calls OpenDone. The name lets Reset stop it.
		iTween.ValueTo(gameObject,
					   					iTween.Hash(
                                        "delay",0,
									    "from", tweenY,
									    "to", 768 * 0.1f,
										"ignoretimescale", true,
									   	"onUpdate", "SetScale",
									   	"time", 0.7f, 
									   	"easeType", iTween.EaseType.easeOutBack,
									   	"onComplete","OpenDone",
                                        "name","dropdownanimation"
					   					));
		
		GameManager.instance.SetClosePauseMenu(true);
	}

    /// <summary>
    /// Main buttons become clickable only after the drop-in finishes, so they cannot be pressed
    /// while still moving.
    /// </summary>
    void OpenDone()
    {

        EnableMainButtons(true);
    }

    /// <summary>
    /// GUI.enabled is forced on so the popup stays clickable whatever state the caller left. The
    /// dialog is 400 high (512 * 0.78125) and 100 + 1.25 * text width wide, so a 400-pixel message
    /// gives a 600-wide box centred on screen.
    /// </summary>
    void ShowPopUpConfirmation(string message)
    {
        GUI.enabled = true;
                
        float lineHeight = 200;
        float dialogueBoxHeight = 50;

        Matrix4x4 myTempMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        GUIContent gc = new GUIContent(message);
        // A string converts to the GUIStyle of that name in the current GUI.skin. OnGUI has set
        // that to mySkin before this is called.
        GUIStyle style = "Labelplain";
        style.alignment = TextAnchor.MiddleCenter;
        Vector2 labelSize = style.CalcSize(gc);
        float inWidth = labelSize.x;
        // The label is given at least 100 of height, so short messages still fill a fixed band
        // starting 100 below the box top.
        float inHeight = Mathf.Max(100.0f, labelSize.y);

        float cx = Screen.width * 0.5f;
        float cy = Screen.height * 0.5f;
        float height = 512.0f * 0.78125f;
        float width = 100.0f + inWidth*1.25f;
        Rect dialogueBox = new Rect(cx - width * 0.5f, cy - height * 0.5f, width, height);

        GUI.BeginGroup(dialogueBox);

        GUIStyle popStyle = mySkin.box;

        GUI.Box(new Rect(0, 0, width, height), string.Empty, popStyle);
        CompoundControls.DoWindowTitleSimple(new Rect(0, 0, width, height), "Confirmation");

        //Text
        GUI.BeginGroup(new Rect(0, 0, width, height));

        GUI.Label(new Rect(width * 0.5f - inWidth * 0.5f, 100, inWidth, inHeight),
            gc,
            style);

        GUI.EndGroup();

        // CONFIRMATION
        GUI.EndGroup();

        // Okay is placed two button heights plus 80 above the box bottom, and Cancel one height
        // plus 80 above it, so Okay sits directly above Cancel.
        btns[11].SetPos(new Vector2(Screen.width * 0.5f - btns[11].GetWidth() * 0.5f,
            dialogueBox.y + dialogueBox.height - 80 - btns[11].GetHeight()*2));
        btns[10].SetPos(new Vector2(Screen.width * 0.5f - btns[10].GetWidth() * 0.5f,
            dialogueBox.y + dialogueBox.height - 80 - btns[10].GetHeight()));
            
        // Okay carries out the action recorded in buttonSelected when the popup was opened.
        if (btns[11].DoButton())
        {

            //current state reload level, etc
            //close this screen
            //close pause screen
            //and proceed

            switch (buttonSelected)
            {
                case BUTTONSELECTED.RESTART:

                    //must clear this scenecontroller before loading the next level
                    GameManager.instance.ResetLevelData();


                    //level reset
                    GameObject hudObject = GameObject.Find("HUDManager");
                    if (hudObject)
                    {
                        HUDManager hm = hudObject.GetComponent<HUDManager>();
                        if (hm)
                            hm.ResetScrolling();
                    }

					// The current level is reloaded by its index. The camera fade to black is
					// started after the change request, and the listener volume is set back from
					// GameManager when audio is enabled.
					GameManager.instance.ChangeLevel(Application.loadedLevel, true);

                    //fade (is starting new level, so fade on scene start
					iTween.CameraFadeSwap(iTween.CameraTexture(Color.black));

					if (GameManager.EnableAudio == true)
                        AudioListener.volume = GameManager.GlobalVolume;

                    //close pause screens and restart this level.
					hideMainLayer = false;
					
					break;
				
			case BUTTONSELECTED.QUITGAME:

				GameManager.instance.Quit();
				hideMainLayer = false;
				break;
				
			case BUTTONSELECTED.MAINMENU:
				// Time.timeScale is set back to 1 before leaving for the menu scene. Then the
				// pause state is cleared through UnPause and Reset, as Continue does.
				Time.timeScale = 1;
				GameManager.instance.ChangeLevel("Menus", true);
				GameManager.instance.startMenu = MainMenus.MENUS.MAIN;
					
				//fade
				iTween.CameraFadeSwap(iTween.CameraTexture(Color.black));
				
				if (GameManager.EnableAudio == true)
					AudioListener.volume = GameManager.GlobalVolume;
					
				
				hideMainLayer = false;
				GameManager.instance.UnPause();
                Reset();
                EnableMainButtons(false);
                break;
                default:
                    break;

            }

            // Runs after every case, leaving the seven main buttons enabled and all the others
            // disabled.
            EnableMainButtons(true);
        }

        // Cancel only returns to the main layer; nothing in the game state changes.
        if (btns[10].DoButton())
        {
            hideMainLayer = false;
            EnableMainButtons(true);
        }


        GUI.matrix = myTempMatrix;
    }
    
    /// <summary>
    /// Copies the current GameManager audio settings and Screen state into the editable fields. The
    /// Screen-size text is replaced by the list entry's text when currResolution is set.
    /// </summary>
    void LoadInitialOptions()
    {
        isAudioOn = GameManager.EnableAudio;
        volume = GameManager.GlobalVolume;
        resolution = Screen.width + "x" + Screen.height;
        UpdateResolutionString();
        isFullScreen = Screen.fullScreen;
	}

    /// <summary>
    /// Options window, 712x550 and centred 50 above the screen centre. Controls sit in a group at
    /// (centerX - 150, centerY - 270), which is why the label and toggle positions inside it are
    /// small local values.
    /// </summary>
    Matrix4x4 DrawOptions()
    {
        //modify matrix to scale
        Matrix4x4 myTempMatrix = GUI.matrix;
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        float centerX = Screen.width * 0.5f;
        float centerY = Screen.height * 0.5f;
        float width = 712.0f;
        float height = 550.0f;
        GUIStyle style = mySkin.box;

        //background
        Rect r = new Rect(centerX - width * 0.5f,
            centerY - (height * 0.5f + 50),
            width, height);
        GUI.Box(r, string.Empty, style);
        CompoundControls.DoWindowTitleSimple(r, "Options");

        //start y for the labels
        float deltaY = height;

        //The window for the options
        Rect optionsWindow = new Rect(centerX - width * 0.5f,
           centerY - (height * 0.5f + 50),
           width, height);
        Rect control1 = new Rect(
            centerX - 150, 
            centerY - 270,
            width, 
            height);
        GUI.BeginGroup(control1);

        float yOffset = 33;

        //RESOLUTION
        CompoundControls.DoLabelSimple(
            new Rect(0, 50, 100, 100), "Resolution:", TextAnchor.MiddleLeft);
        style = mySkin.label;
        style.alignment = TextAnchor.LowerRight;
        CompoundControls.DoLabel( new Rect(150, 35+yOffset, 100, 500), resolution);

        //FULL SCREEN
        CompoundControls.DoLabelSimple(
            new Rect(0, 100, 100, 100), "Fullscreen:", TextAnchor.MiddleLeft);
        string fullScreenstr = "Fullscreen Off";
        if (isFullScreen == true) fullScreenstr = "Fullscreen On";
        isFullScreen = CompoundControls.DoToggle( 
            new Vector2(100,100+yOffset), isFullScreen, fullScreenstr);
		
        //Audio
        CompoundControls.DoLabelSimple(
            new Rect(0, 150, 100, 100), "Audio:", TextAnchor.MiddleLeft);
        string audioStr = "Sounds Off";
        if (isAudioOn == true) audioStr = "Sounds On";
        isAudioOn = CompoundControls.DoToggle(
            new Vector2(100, 150+yOffset), isAudioOn, audioStr);

        //Volume
        volume = CompoundControls.SimpleLabelSlider(
            new Rect(0, 200+yOffset, 100, 26), "Volume:", TextAnchor.LowerLeft,
            100, 200, volume, 1f);

        GUI.EndGroup();

        float WI = width * 0.5f;
        float HI = 31;

        //Draw < > 
        bool prevEnabledLeft = GUI.enabled;

        // The left arrow is greyed at the first list entry and the right arrow at the last. The
        // click handlers check the bounds again before changing currResolution.
        if (currResolution == 0)
            GUI.enabled = false;
        
        // In screen terms the left arrow starts 50 left of centre (35 wide + 15 gap), and the
        // right arrow starts at centre + 35 + 35 + 45 = centre + 115, so the resolution text lies
        // between them. Both are 190 above centerY.
        btns[12].SetPos(
            new Vector2(
                Screen.width * 0.5f - btns[12].GetWidth() - 15, control1.y + 80));


        if (btns[12].DoButton())
        {
            if (currResolution > 0)
            {
                --currResolution;
				UpdateResolutionString();
			}
        }
        GUI.enabled = prevEnabledLeft;

        bool prevEnabledRight = GUI.enabled;
        if (currResolution == resolutionList.Count - 1)
            GUI.enabled = false;

        btns[13].SetPos(
            new Vector2(
                Screen.width * 0.5f + btns[12].GetWidth() + btns[13].GetWidth() + 45, control1.y + 80));

        if (btns[13].DoButton())
        {
            if (currResolution < resolutionList.Count - 1)
            {
                ++currResolution;
				UpdateResolutionString();
			}
        }

        GUI.enabled = prevEnabledRight;

        //APPLY
        float offsetButtonWidth = 100;

        // optionsWindow bottom is centerY + 225, so Apply and Revert sit at centerY + 225 - 80 -
        // 122 = centerY + 23 with 61-high buttons. Apply ends at the centre line and Revert starts
        // there.
        btns[8].SetPos(
            new Vector2(
                Screen.width * 0.5f - btns[8].GetWidth(),
                optionsWindow.y + optionsWindow.height - 80 - btns[8].GetHeight()* 2));
		
        // Apply writes audio and volume to GameManager. It changes resolution and fullscreen only
        // when a list entry is selected (currResolution not -1).
        if (btns[8].DoButton())
        {
            GameManager.EnableAudio = isAudioOn;
            GameManager.GlobalVolume = volume;
            
            if (currResolution >= 0)
                Screen.SetResolution(
				    resolutionList[currResolution].width, 
				    resolutionList[currResolution].height, 
				    isFullScreen);
        }

        //revert
        btns[9].SetPos(
            new Vector2(
                Screen.width * 0.5f,
                optionsWindow.y + optionsWindow.height - 80 - btns[9].GetHeight()* 2));

        // Revert drops unapplied edits by reloading from GameManager and Screen. It does not touch
        // the resolution list or currResolution.
        if (btns[9].DoButton())
        {
            LoadInitialOptions();
        }

        //BACK
        float wid = 250f;
        float hei = 50f;

        //revert matrix
        GUI.matrix = myTempMatrix;
        // Close is drawn under a scale pivoted at the screen centre, one button height plus 80
        // above the window bottom (centerY + 84 for a 61-high button), below Apply and Revert.
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, centerY));

        btns[7].SetPos(
            new Vector2(
                Screen.width * 0.5f - btns[7].GetWidth() * 0.5f,
                optionsWindow.y + optionsWindow.height - 80 - btns[7].GetHeight())
                );

        if (btns[7].DoButton())
        {
            hideMainLayer = false;
            EnableMainButtons(true);
        }

        return myTempMatrix;
    }


    /// <summary>
    /// Credits is a 612x670 box centred on screen, with a word-wrapped label covering 80% of its
    /// width and height, starting 50 below the top.
    /// </summary>
    private void DrawCredits()
    {
        Matrix4x4 myTempMatrix = GUI.matrix;
        float centerX = Screen.width * 0.5f;
        float centerY = Screen.height * 0.5f;
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, centerY));

        float width = 612;
        float height = 670f;
        Rect dialogueBox = new Rect(centerX - width * 0.5f, centerY - height * 0.5f, width, height);

        GUI.BeginGroup(dialogueBox);

        GUIStyle style = mySkin.box;
        
        GUI.Box(new Rect(0, 0, width, height), string.Empty, style);
        CompoundControls.DoWindowTitleSimple(new Rect(0, 0, width, height), "Credits");


        // FindStyle returns the skin's own style object, so the wordWrap setting stays on it for
        // later draws that use the same style.
        GUIStyle s = mySkin.FindStyle("labelplain");
        s.wordWrap = true;

        float labelWid = width * 0.8f;
        float labelHei = height * 0.8f;

        string copyrightString = "©";

        GUI.Label(new Rect(width * 0.5f - labelWid * 0.5f, 50, labelWid, labelHei), new GUIContent(
            "<i>President</i>"+
            "\nAlex Rowan"+
            "\n\n<i>Dean</i>"+
            "\nJordan Pike"+
            "\n\n<i>Instructor</i>"+
            "\nSam Hollis"+
            "\n\n"+
            "\n<i>Technical Director</i>"+
            "\nCasey Dunn"+
            "\n\n<i>Game Designer, Producer</i>"+
            "\nRobin Hart"+
            "\n\n<i>Programmer</i>"+
            "\nTaylor Reed"+
            "\nMorgan Vale"+
            "\nJamie Stone"+
            "\nDrew Lane"+
            "\n\n<i>Special Thanks</i>"+
            "\nRiley Frost"+
            "\n\nAll content "+copyrightString+" 2013 MireRel Institute of Technology Singapore, all rights reserved."
            ), s);

        GUI.EndGroup();


        GUI.matrix = myTempMatrix;
        // After the group ends, the matrix is reset and Close is placed with a horizontal-centre
        // pivot, one button height plus 80 above the credits box bottom.
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, 0));

        float buttonWidth = 250f;
        float buttonHeight = 50f;

        btns[7].SetPos(
            new Vector2(
                Screen.width * 0.5f - btns[7].GetWidth() * 0.5f,
                dialogueBox.y + dialogueBox.height - 80 - btns[7].GetHeight())
                );

        if (btns[7].DoButton())
        {
            hideMainLayer = false;
            EnableMainButtons(true);
        }
    }

    /// <summary>
    /// The controls help screen. The blank lines in controlsText keep room for the two columns below.
    /// </summary>
    void DrawHowToPlay()
    {
		// The action names and keys start MEASURE_NO - 3 = 30 below the "Controls" heading at 150,
		// so from y 180.
		const float MEASURE_NO = 33;
		
        Matrix4x4 myTempMatrix = GUI.matrix;
        float centerX = Screen.width * 0.5f;
        float centerY = Screen.height * 0.5f;
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, centerY));

        float width = 612;
        float height = 500.8f;
        Rect dialogueBox = new Rect(centerX - width * 0.5f, centerY - (height * 0.5f + 50), width, height);

        GUI.BeginGroup(dialogueBox);

        GUIStyle style = mySkin.box;

        GUI.Box(new Rect(0, 0, width, height), string.Empty, style);
        CompoundControls.DoWindowTitleSimple(new Rect(0, 0, width, height), "How to Play");


        GUIStyle s = mySkin.FindStyle("labelplain");
        // Word wrap is turned off because the key and action lists depend on their own line breaks
        // to stay in matching rows.
        s.wordWrap = false;

        float labelWid = width;
        float labelHei = height;


        string controlsText = "Controls" +
                     "\n\n\n\n\n\n\n\n\nRemember to pick up boosters to add grenade ammo or \nto make your weapons more powerful!";

        float deltaY = 150;
        
        CompoundControls.DoLabelPlain(new Rect(0, deltaY, width, height), controlsText, TextAnchor.UpperCenter);
        
        string actionNames = "Movement:" +
                     "\nInstant Gun:" +
                     "\nRocket Launcher:" +
                      "\nGrenade:" +
                      "\nReflector Ability:";

        deltaY += MEASURE_NO - 3;
        // Names are right-aligned in the left half, moved 25 left, and keys are left-aligned from
        // the centre plus 25. This leaves a 50-wide gap on the centre line between the two
        // columns, with one row per action.
        CompoundControls.DoLabelPlain(new Rect(-25, deltaY, width*0.5f, height), actionNames, TextAnchor.UpperRight);

        string actionKeys = "W, A, S, D" +
                     "\nLeft Mouse Button" +
                     "\nRight Mouse Button" +
                      "\nE" +
                      "\nQ" ;

        CompoundControls.DoLabelPlain(new Rect(width*0.5f + 25, deltaY, width, height), actionKeys, TextAnchor.UpperLeft);


        GUI.EndGroup();

        GUI.matrix = myTempMatrix;
        GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(centerX, 0));

        // Close sits one button height plus 80 above the help box bottom. It returns to the main
        // layer, as it does in the other sub-layers.
        btns[7].SetPos(
            new Vector2(
                Screen.width * 0.5f - btns[7].GetWidth() * 0.5f,
                dialogueBox.y + dialogueBox.height - 80 - btns[7].GetHeight())
                );

        if (btns[7].DoButton())
        {
            hideMainLayer = false;
            EnableMainButtons(true);
        }
    }
}
