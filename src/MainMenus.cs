/*
 * Runs the game's front-end menus in Unity's immediate-mode GUI: a main screen, scoreboard,
 * profile list, options and credits, plus a create-profile window and a yes/no confirmation popup.
 * Start builds one MenuWindow per MENUS value, gives each its buttons by index, and opens the menu
 * GameManager asks for. Every OnGUI pass draws the active window. SwitchMenuWindows fades and
 * slides the old window out with iTween, then activates the new one, runs its MenuStart setup and
 * fades it in before re-enabling its input. Popups are modal flags: confirmPopup and createProfile
 * disable the active window, and a confirmed choice is left in confirmPopupDecisionMade for the
 * main or profile screen to act on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// MonoBehaviour whose audio component plays every window's hover and click sounds; button clicks
/// are polled inside the OnGUI pass, so the menu logic runs in the draw methods.
/// </summary>
public class MainMenus : MonoBehaviour
{
	/// <summary>
	/// Each value names one window; Start creates one MenuWindow for every value, so GetMenuWindow
	/// finds each of them.
	/// </summary>
	public enum MENUS
	{
		MAIN, SCORES, PROFILES, OPTIONS, CONFIRMYESNO, CREDITS,
		PROFILECREATE,
}
	
	/// <summary>
	/// One menu screen: its screen rect, a fade alpha read by OnGUI, an input flag and an indexed
	/// button list. Buttons are addressed by the position they were added in, so the AddButton
	/// order in OneTimeWindowButtonSetup fixes the meaning of every btnID used by the draw methods.
	/// </summary>
	public class MenuWindow
	{
		MENUS menu;
		Rect r;
		/// <summary>
		/// Rect given at construction; it stays fixed while r moves, and the slide-in animation and
		/// button offsets are based on it.
		/// </summary>
		Rect originalR;
		int uniqueID;
		/// <summary>
		/// When false, UpdateButtons plays no hover sound, and for the active window DrawWindows
		/// draws its controls with GUI.enabled off.
		/// </summary>
		bool isGUIEnabled;
		/// <summary>
		/// Starts at 0, so a window is invisible until the entry tween raises it through
		/// SetGlobalAlphaEnter.
		/// </summary>
		float alpha;
		
		AudioClip buttonHover;
		AudioClip buttonTrigger;
		AudioSource audio;
		
		List<CompoundControls.CustomButton> buttons = new List<CompoundControls.CustomButton>();
		
		public MenuWindow(int id, MENUS menu, Rect r, AudioSource audio, AudioClip btnHover, AudioClip btnTrigger)
		{
			this.menu = menu;
			this.r = r;
			this.originalR = r;
			this.uniqueID = id;
			this.audio = audio;
			this.buttonHover = btnHover;
			this.buttonTrigger = btnTrigger;
			
			isGUIEnabled = false;
			alpha = 0.0f;
		}
		
		public bool IsUIEnabled()
		{
			return isGUIEnabled;
		}
		
		public void SetUIEnabled(bool enable)
		{
			isGUIEnabled = enable;
		}
		
		public void SetAlpha(float a)
		{
			alpha = a;
		}
		
		public float GetAlpha()
		{
			return alpha;
		}
		
		public int GetUniqueID()
		{
			return uniqueID;
		}
		
		public MENUS GetMenuType()
		{
			return menu;
		}
		
		public Rect GetRect()
		{
			return r;
		}
		
		public void SetRect(Rect r)
		{
			this.r = r;
		}
		
		public Vector2 GetPos()
		{
			return new Vector2(r.x, r.y);
		}
		
		/// <summary>
		/// Keeps the current size and moves only the top-left corner.
		/// </summary>
		public void SetPos(Vector2 pos)
		{
			SetRect(new Rect(pos.x, pos.y, r.width, r.height));
		}
		
		public Rect GetRectOriginal() 
		{
			return originalR;
		}
		
		public Vector2 GetPosOriginal()
		{
			return new Vector2(originalR.x, originalR.y);
		}
		
		public void SetButtonHoverWindowOffset(int btnID, Vector2 offset)
		{
			buttons[btnID].HoverWindowOffset(offset);
		}
		
		/// <summary>
		/// Appends the button, so its btnID is the list count before the call; windowOffset is
		/// handed to the button's HoverWindowOffset.
		/// </summary>
		public CompoundControls.CustomButton AddButton(Rect rb, GUIContent content, Vector2 windowOffset)
		{
			CompoundControls.CustomButton b = new CompoundControls.CustomButton(rb, content);
			b.HoverWindowOffset(windowOffset);
			buttons.Add(b);
			return b;
		}
		
		/// <summary>
		/// Plays the trigger clip on the pass DoButton reports a click. It does not check
		/// isGUIEnabled; callers gate input through GUI.enabled instead.
		/// </summary>
		public bool MakeButton(int btnID)
		{
			if(btnID > buttons.Count)
				Debug.LogError("Button id index out of bounds, need to add button during setup first");
				
			if(buttons[btnID].DoButton())
			{
				audio.PlayOneShot(buttonTrigger);
				return true;
			}
			
			return false;
		}
		
		public void SetButtonEnabled(int btnID, bool enable)
		{
			buttons[btnID].isEnabled = enable;
		}
		
		public void SetButtonRect(int btnID, Rect r)
		{
			buttons[btnID].SetRect(r);
		}
		
		/// <summary>
		/// Keeps the button's width and height and replaces only its position; DrawMain uses this
		/// to slide its buttons with windowOffset.
		/// </summary>
		public void SetButtonPos(int btnID, Vector2 pos)
		{
			buttons[btnID].SetRect(new Rect(pos.x, pos.y, buttons[btnID].GetWidth(), buttons[btnID].GetHeight()));
		}
		
		public Vector2 GetButtonPos(int btnID)
		{
			return buttons[btnID].GetPos();
		}
		
		/// <summary>
		/// call this to retrieve the button's original pos that was set, without window offset
		/// </summary>
		/// <returns>
		/// The button position original.
		/// </returns>
		/// <param name='btnID'>
		/// Button ID.
		/// </param>
		public Vector2 GetButtonPosOriginal(int btnID)
		{
			return buttons[btnID].GetPosOriginal();
		}
		
		public void SetButtonContent(int btnID, GUIContent content)
		{
			buttons[btnID].SetContent(content);
		}
		
		/// <summary>
		/// Runs each button's per-pass UpdateGUI and plays the hover clip when a button reports
		/// ONENTER.
		/// </summary>
		public void UpdateButtons()
		{
			foreach(CompoundControls.CustomButton cb in buttons)
			{
				cb.UpdateGUI();
				// The hover sound needs three switches on at once: the button, this window and
				// Unity's global GUI.enabled; otherwise the state is only logged.
				if(cb.isEnabled && isGUIEnabled && GUI.enabled)
				{
					if(cb.btnState == CompoundControls.CustomButton.BUTTONSTATE.ONENTER)
					{
						audio.PlayOneShot(buttonHover);
						Debug.Log ("playing for "+menu+" "+cb.GetText());
					}
				}
				else
				{
					Debug.Log("winanem:"+menu+" btn:"+cb.GetText()+" guienabled:"+GUI.enabled);
				}
					
			}
		}
	}
	
	public GUISkin spaceDSkin;
	public AudioClip buttonHover;
	public AudioClip buttonTrigger;
	
	/// <summary>
	/// Window drawn by OnGUI; null only until the first SwitchMenuWindows call from Start, which is
	/// why that call skips the exit animation.
	/// </summary>
	MenuWindow activeWindow;
	
	List<MenuWindow> menus = new List<MenuWindow>();
	/// <summary>
	/// Incremented once per window in Start, giving ids 0 to 6 that GUI.Window uses to tell the
	/// windows apart.
	/// </summary>
	int idCount;
	/// <summary>
	/// Layout reference size: OnGUI scales the GUI matrix by screen size over these values, so
	/// fixed coordinates are written for 1024x768; at 1280x720 the scale is (1.25, 0.9375).
	/// </summary>
	float originalWidth = 1024.0f;
	float originalHeight = 768.0f;
	
	bool menusTransiting;
	float globalAlpha;
	/// <summary>
	/// While true, OnGUI draws the confirmation window on top and Escape no longer sends a non-main
	/// screen back to the main menu.
	/// </summary>
	bool confirmPopup;
	/// <summary>
	/// Set true only by the popup's Okay button; DrawMain (quit) or DrawProfiles (delete) reads it
	/// once the popup has closed, then clears it.
	/// </summary>
	bool confirmPopupDecisionMade;
	string confirmMessage;
	/// <summary>
	/// User chosen for deletion when the popup opens; emptied for the Guest profile, whose popup
	/// offers only Back.
	/// </summary>
	string nameToBeDeleted = "NAME_NOT_INITIALIZED";
	
	//options menu variables
	float volume = 1f;
	bool isFullScreen = true;
	bool isAudioOn = true;
	
	string resolution;
	/// <summary>
	/// Index into resolutionList; -1 until the first OPTIONS MenuStart sets it.
	/// </summary>
	int currResolution = -1;
	List<Resolution> resolutionList = new List<Resolution>();
	
	//profile menu
	List<string> cachedUsernames = new List<string>();
	/// <summary>
	/// Index into cachedUsernames bound to the profile radio list; RefreshUsernameCache moves it to
	/// the current user when that name is found.
	/// </summary>
	int selectedUserIndex;
		
	string profileName = string.Empty;
	/// <summary>
	/// True while the create-profile window is open; the profile screen's own input is disabled
	/// meanwhile.
	/// </summary>
	bool createProfile;
	bool previousEnableState = true;
	bool nameAlreadyTaken;
	string oldUsernameInput = string.Empty;
	/// <summary>
	/// Turns the confirmation popup into a notice: the Okay button is hidden, the window is shorter
	/// and the remaining button reads Back.
	/// </summary>
	bool hideConfirmTopButton;
	
	//scrolling menu
	public Vector2 scrollPosition = Vector2.zero;
	/// <summary>
	/// Last value from the slide tweens; DrawMain adds it to its button and label positions because
	/// the main screen is not drawn inside GUI.Window.
	/// </summary>
	private Vector2 windowOffset = Vector2.zero;
	string createProfileError = string.Empty;
	
	//score menu variables
	float focusingID = 0;
	int currLevelSelection;
	Vector2 scrollPosScore = Vector2.zero;
	bool isPageBegin;
	bool isPageEnd;
	
	/// <summary>
	/// Cap on the rows DisplayScores builds for names, ranks and scores.
	/// </summary>
	int maxScoresToDisplay = 50;
	bool enableGlobalScores = false;
	bool viewingGlobalScores = false;
	/// <summary>
	/// Gates the score columns in DrawScores; false shows a loading or no-connection notice
	/// instead.
	/// </summary>
	bool readyToDisplayText;
	
	string cachedRanking = string.Empty;
	string cachedNames = string.Empty;
	string cachedScores = string.Empty;
	
	public string highscoreURL = WWW.EscapeURL("http://scores.example/closecall/getscore.php");
	/// <summary>
	/// One flag per global column (rank, names, scores); GetInternetScores sets its own, and all
	/// three must be true before the columns are shown.
	/// </summary>
	bool[] columnLoaded = {true,true,true};
	
	//other
	string profileInfoText = "Select a user profile to begin.";
	
	/// <summary>
	/// Builds the windows, adds their buttons and opens the start menu. The order matters:
	/// OneTimeWindowButtonSetup needs every window in the list, and the buttons must exist before
	/// MenuStart and drawing use them.
	/// </summary>
	void Start()
	{
		menus.Add(new MenuWindow(idCount++, MENUS.MAIN, new Rect(0,0,Screen.width,Screen.height), audio, buttonHover, buttonTrigger));
		menus.Add(new MenuWindow(idCount++, MENUS.SCORES, new Rect(0,0,Screen.width,Screen.height), audio, buttonHover, buttonTrigger));
		menus.Add(new MenuWindow(idCount++, MENUS.PROFILES, new Rect(0,0,Screen.width,Screen.height), audio, buttonHover, buttonTrigger));
		menus.Add(new MenuWindow(idCount++, MENUS.OPTIONS, new Rect(0,0,Screen.width,Screen.height), audio, buttonHover, buttonTrigger));
		
		float popUpWidth = 400.0f;
		float popUpHeight = 250.0f;
		//popup window
		Rect confirmPopUpRect = new Rect(Screen.width * 0.5f,
										 Screen.height * 0.5f,
										 popUpWidth,
										 popUpHeight);
		// Its top-left sits at the screen centre here, which is the offset its buttons receive at
		// setup; DrawConfirmationWindow recomputes the rect every pass from the message width.
		menus.Add(new MenuWindow(idCount++, MENUS.CONFIRMYESNO, confirmPopUpRect, audio, buttonHover, buttonTrigger));
		   									 
		menus.Add(new MenuWindow(idCount++, MENUS.CREDITS, new Rect(0,0,Screen.width,Screen.height), audio, buttonHover, buttonTrigger));
		
		// Centred 424x450 window: half the width, 212, and about half the height are taken off the
		// screen centre.
		Rect createProfileRect = new Rect((Screen.width*0.5f) - 212.0f,//width is 424 
											(Screen.height*0.5f) - 222.0f,
											424,
											450);
		
		menus.Add(new MenuWindow(idCount++, MENUS.PROFILECREATE, createProfileRect, audio, buttonHover, buttonTrigger));
		
		OneTimeWindowButtonSetup();
		
		Debug.LogWarning(menus[menus.Count-1].GetRect().ToString());
		
		// Opens whichever menu GameManager requested, so returning from a level can land on a
		// chosen screen; the request is reset to MAIN right after, so later loads default to the
		// main menu.
		SwitchMenuWindows(GameManager.instance.startMenu);
		
		//finally, set defaults
		GameManager.instance.startMenu = MENUS.MAIN;
	}
	
	/// <summary>
	/// Linear search by type; on a match MenuStart runs for the new window. An unknown type leaves
	/// the active window unchanged.
	/// </summary>
	void SetActiveWindow(MENUS menu)
	{
		foreach(MenuWindow mw in menus)
		{
			if(mw.GetMenuType() == menu)
			{
				activeWindow = mw;
				MenuStart();
				break;
			}
		}		
	}
	
	/// <summary>
	/// Reloads the names and points selectedUserIndex at the current user. If the current name is
	/// not in the list, the index keeps its old value.
	/// </summary>
	void RefreshUsernameCache()
	{
		string current;
		
		cachedUsernames = ProfileManager.instance.GetAllUserNames();
		current = ProfileManager.instance.GetCurrentUserName();
		
		for(int i = 0; i < cachedUsernames.Count; ++i)
		{
			if(cachedUsernames[i] == current)
			{
				selectedUserIndex = i;
				break;
			}
		}
	}
	
	/// <summary>
	/// Per-screen setup run each time a window becomes active, and again from the Options Reset
	/// button. Screens other than PROFILES, OPTIONS and SCORES need none.
	/// </summary>
	void MenuStart()
	{
		//protocol for when the first activates
		switch(activeWindow.GetMenuType())
		{
		case MENUS.PROFILES:
			RefreshUsernameCache();
			float entryHeight = 32;
			// Scrolls the list to the selected entry at 32 units per entry: index 3 gives y = 96.
			scrollPosition.y = entryHeight * selectedUserIndex;
			break;
		case MENUS.OPTIONS:
			// Rebuilds the choice list from the monitor's modes, keeping widths of 800 or more.
			resolutionList.Clear();
			Resolution[] rl = Screen.resolutions;
			for(int i = 0; i < rl.Length; ++i)
			{
				if(rl[i].width >= 800)
				{
					resolutionList.Add (rl[i]);
				}
			}
			
			// Picks the entry equal to the current screen size. With no match, currResolution
			// keeps its previous value, or becomes 0 below on the first visit.
			for(int i = 0; i < resolutionList.Count; ++i)
			{
				if(resolutionList[i].width == Screen.width)
					if(resolutionList[i].height == Screen.height)
						{
							currResolution = i;
							break;
						}
			}
			
			if(currResolution == -1)
			{
				currResolution = 0;
			}
			
			//if no choices available, add current res
			if(resolutionList.Count == 0)
			{
				// Guarantees index 0 exists so the arrow buttons and Apply can index the list.
				resolutionList.Add(Screen.currentResolution);
			}
			
			//this makes the top text the correct resolution
			resolution = Screen.width+"x"+Screen.height;
			// currResolution is never -1 at this point, so the screen-size text is replaced by the
			// list entry it points to.
			UpdateResolutionString();
			
			isFullScreen = Screen.fullScreen;
			isAudioOn = GameManager.EnableAudio;
			volume = GameManager.GlobalVolume;
			break;
		case MENUS.SCORES:
			RefreshScoreCache();
			break;
		}
	}
	
	/// <summary>
	/// Adds each window's buttons once, in 1024x768 layout units. The add order is the btnID
	/// contract the draw methods rely on, such as MAIN 0 New Game through 5 Quit, and OPTIONS 3 and
	/// 4 for the resolution arrows.
	/// </summary>
	void OneTimeWindowButtonSetup()
	{
		float normWidth = Screen.width * 0.5f;
		float normHeight = Screen.height * 0.5f;
		
		float btnWidth = 242;
		float btnHeight = 71;
		
		foreach(MenuWindow mw in menus)
		{
			switch(mw.GetMenuType())
			{
			case MENUS.MAIN:
				// Main buttons stack with a 20-unit gap: button i sits at y = 125 + 91i, so
				// Options (3) is at 398 and Quit (5) at 580.
				mw.AddButton(new Rect(91,125,btnWidth,btnHeight), new GUIContent("New Game"), mw.GetPosOriginal());
				mw.AddButton(new Rect(91,125+((btnHeight+20)*1),btnWidth,btnHeight), new GUIContent("Scoreboard"), mw.GetPosOriginal());
				mw.AddButton(new Rect(91,125+((btnHeight+20)*2),btnWidth,btnHeight), new GUIContent("Profiles"), mw.GetPosOriginal());
				mw.AddButton(new Rect(91,125+((btnHeight+20)*3),btnWidth,btnHeight), new GUIContent("Options"), mw.GetPosOriginal());
				mw.AddButton(new Rect(91,125+((btnHeight+20)*4),btnWidth,btnHeight), new GUIContent("Credits"), mw.GetPosOriginal());
				mw.AddButton(new Rect(91,125+((btnHeight+20)*5),btnWidth,btnHeight), new GUIContent("Quit"), mw.GetPosOriginal());
				break;
			case MENUS.OPTIONS:
				mw.AddButton(new Rect(100,618,btnWidth,btnHeight), new GUIContent("Back"), mw.GetPosOriginal());
				mw.AddButton(new Rect(944-btnWidth,618,btnWidth,btnHeight), new GUIContent("Apply"), mw.GetPosOriginal());
				mw.AddButton(new Rect(944-btnWidth*2 - 10,618,btnWidth,btnHeight), new GUIContent("Reset"), mw.GetPosOriginal()); 
				// Previous and next resolution arrows beside the resolution text.
				mw.AddButton(new Rect(460,217,35,30), new GUIContent("<"), mw.GetPosOriginal());
				mw.AddButton(new Rect(630,217,35,30), new GUIContent(">"), mw.GetPosOriginal());
				break;
			case MENUS.PROFILES:
				mw.AddButton(new Rect(100,618,btnWidth,btnHeight), new GUIContent("Select"), mw.GetPosOriginal());
				mw.AddButton(new Rect(924-btnWidth,618,btnWidth,btnHeight), new GUIContent("Create New User"), mw.GetPosOriginal());
				mw.AddButton(new Rect(924-btnWidth*2 - 30,618,btnWidth,btnHeight), new GUIContent("Delete Selected User"), mw.GetPosOriginal()); 
				break;
			case MENUS.SCORES:
				mw.AddButton(new Rect(100,618,btnWidth,btnHeight), new GUIContent("Back"), mw.GetPosOriginal());
				mw.AddButton(new Rect(924-btnWidth,618,btnWidth,btnHeight), new GUIContent("Local"), mw.GetPosOriginal());
				// Level arrows are a fifth of a normal button wide: 242 * 0.2 = 48.4.
				float arrowWidth = btnWidth * 0.2f;
				mw.AddButton(new Rect(100+arrowWidth, 150, arrowWidth, btnHeight), new GUIContent("<"), mw.GetPosOriginal());
				mw.AddButton(new Rect(Screen.width-arrowWidth-100, 150, arrowWidth, btnHeight), new GUIContent(">"), mw.GetPosOriginal());
				break;
			case MENUS.CREDITS:
				mw.AddButton(new Rect(100,618,btnWidth,btnHeight), new GUIContent("Back"), mw.GetPosOriginal());
				break;
			case MENUS.PROFILECREATE:
				// Starting rects only; DrawCreateProfileWindow replaces both every pass with
				// positions inside the window.
				mw.AddButton(new Rect(normWidth-btnWidth*0.5f,400,btnWidth,btnHeight), new GUIContent("Create"), mw.GetPosOriginal()); 
				mw.AddButton(new Rect(normWidth-btnWidth*0.5f,420+btnHeight-10,btnWidth,btnHeight), new GUIContent("Cancel"), mw.GetPosOriginal()); 
				break;
			case MENUS.CONFIRMYESNO:
				// Button 0 is Cancel or Back, button 1 is Okay; DrawConfirmationWindow repositions
				// both every pass.
				mw.AddButton(new Rect(normWidth-btnWidth*0.5f,400,btnWidth,btnHeight), new GUIContent("Cancel"), mw.GetPosOriginal()); 
				mw.AddButton(new Rect(normWidth-btnWidth*0.5f,420+btnHeight-10,btnWidth,btnHeight), new GUIContent("Okay"), mw.GetPosOriginal()); 
				break;
			}	
		}
	}
	
	/// <summary>
	/// Returns the first window of the given type, or null after logging a warning.
	/// </summary>
	MenuWindow GetMenuWindow(MENUS menu)
	{
		foreach(MenuWindow mw in menus)
			if(mw.GetMenuType() == menu)
				return mw;
		
		Debug.LogWarning("This is NEVER suppose to happen!");
		return null;
	}
	
	/// <summary>
	/// With a window already showing, the old one fades out first and OnExitAnimationComplete
	/// starts the entry; the first call, from Start, enters directly.
	/// </summary>
	void SwitchMenuWindows(MENUS toMenu)
	{
		if(activeWindow != null)
		{
			Debug.Log("Switching menu from "+activeWindow.GetMenuType()+" to "+toMenu);
			ExitAnimation(toMenu);
		}
		else
		{
			Debug.Log("Switching menu to "+toMenu);
			EnterAnimation(toMenu);
		}
	}
	
	/// <summary>
	/// iTween onUpdate target during the exit fade; activeWindow is still the departing window
	/// then.
	/// </summary>
	void SetGlobalAlpha(float a)
	{
		activeWindow.SetAlpha(a);
	}
	
	/// <summary>
	/// Target of the entry fade, after SetActiveWindow has switched activeWindow to the arriving
	/// window.
	/// </summary>
	void SetGlobalAlphaEnter(float a)
	{
		activeWindow.SetAlpha(a);
	}
	
	/// <summary>
	/// iTween onUpdate target for both slides. Moves the active window to its original position
	/// plus the offset, and keeps the offset for DrawMain.
	/// </summary>
	void SetWindowPosOffset(Vector2 pos)
	{
		windowOffset = pos;
		activeWindow.SetPos(activeWindow.GetPosOriginal()+windowOffset);
	}
	
	/// <summary>
	/// Fades and slides the current window out over one second, disabling its input first so no
	/// button fires mid-transition. Only the alpha tween carries the completion callback, which
	/// passes nextMenu on to OnExitAnimationComplete.
	/// </summary>
	void ExitAnimation(MENUS nextMenu)
	{
		//rotation of camera:
		iTween.RotateAdd(Camera.main.gameObject, iTween.Hash("y",Time.fixedDeltaTime*1.0f/360.0f,"easetype",iTween.EaseType.easeInQuad,"time",1f));
		
		Debug.Log("menu is starting to exit");
		
		activeWindow.SetUIEnabled(false);
		
		iTween.ValueTo(gameObject, iTween.Hash(
			                                     "delay", 0f,
			                                     "from", activeWindow.GetAlpha(),
			                                     "to", 0f, 
			                                     "time", 1f,
			                                     "onUpdate", "SetGlobalAlpha",
			                                     "onUpdateTarget", gameObject,
			                                     "easeType", iTween.EaseType.easeInCubic,
			                                     "onComplete", "OnExitAnimationComplete",
			                                     "onCompleteParams", nextMenu,
			                                     "onCompleteTarget", gameObject
			
			                                     ));
													 
		// Slides left by half a screen width, from offset (0,0) to (-width/2, 0); at 1024 wide
		// that is -512.
		iTween.ValueTo(gameObject, iTween.Hash(
			                                     "delay", 0f,
			                                     "from", Vector2.zero,
			                                     "to", new Vector2(-Screen.width*0.5f, 0),
			                                     "time", 1f,
			                                     "onUpdate", "SetWindowPosOffset",
			                                     "onUpdateTarget", gameObject,
			                                     "easeType", iTween.EaseType.easeInCubic
			
			                                     ));	
	}
	
	/// <summary>
	/// Activates the target window, running its MenuStart, before tweening, so both tweens act on
	/// the new window. The fade starts from the alpha the window was left at, and input stays off
	/// until OnEnterAnimationComplete.
	/// </summary>
	void EnterAnimation(MENUS toMenu)
	{
		//rotation of camera:
		iTween.RotateAdd(Camera.main.gameObject, iTween.Hash("y",Time.fixedDeltaTime*1.0f/360.0f,"easetype",iTween.EaseType.easeInQuad,"time",0.7f));
		
		Debug.Log("menu finished exiting OR menu starting to load");
		
		SetActiveWindow(toMenu);
		menusTransiting = false;
		
		iTween.ValueTo(gameObject, iTween.Hash(
			                                     "delay", 0f,
			                                     "from", activeWindow.GetAlpha(),
			                                     "to", 1f, 
			                                     "time", 1f,
			                                     "onUpdate", "SetGlobalAlphaEnter",
			                                     "onUpdateTarget", gameObject,
			                                     "easeType", iTween.EaseType.easeInCubic,
			                                     "onComplete", "OnEnterAnimationComplete",
			                                     "onCompleteTarget", gameObject
			                                     ));
		
		// Slides in from half a screen to the right: the offset starts at (width/2, 0) and ends at
		// the window's original position, (0,0) for full-screen windows.
		iTween.ValueTo(gameObject, iTween.Hash(
			                                     "delay", 0f,
			                                     "from", new Vector2(Screen.width*0.5f,0),
			                                     "to", activeWindow.GetPosOriginal(),
			                                     "time", 1f,
			                                     "onUpdate", "SetWindowPosOffset",
			                                     "onUpdateTarget", gameObject,
			                                     "easeType", iTween.EaseType.easeInCubic
			                                     ));
	}
	
	void OnEnterAnimationComplete()
	{
		// While a level load is under way, as after New Game, the returning main menu keeps its
		// input disabled.
		if(Application.isLoadingLevel)
		{
			return;
		}
		
		activeWindow.SetUIEnabled(true);
		Debug.Log("menu is fully loaded");
		menusTransiting = true;
	}
	
	/// <summary>
	/// Called by iTween with the menu passed as onCompleteParams in ExitAnimation.
	/// </summary>
	void OnExitAnimationComplete(MENUS toMenu)
	{
		menusTransiting = true;
		
		EnterAnimation(toMenu);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
	
	/// <summary>
	/// ALL game object render stuffs must ALL come under here
	/// </summary>
	void OnGUI ()
	{		
		// Setup the GUI's skin
		GUI.skin = spaceDSkin;
		
		//update buttons
		if(activeWindow.IsUIEnabled())
		{
			// Hover sounds for the active window are updated only while its input is enabled.
			activeWindow.UpdateButtons();
		}
		
		//scales all GUI objects to match the current resolution
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/originalWidth, Screen.height/originalHeight),new Vector2(0,0));
	
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
		// The main screen is drawn straight into OnGUI, not in a GUI.Window, so its contents are
		// placed with windowOffset by hand.
		if(activeWindow.GetMenuType() == MENUS.MAIN)
		{
			DrawWindows(activeWindow.GetUniqueID());
		}
		else
		{
			// The !confirmPopup and !createProfile guards keep Escape, while a popup or the create
			// window is open, from also leaving the current screen; each handles Escape itself.
			if(!confirmPopup && !createProfile && Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape)
			{
				Debug.LogWarning("the general window back to main menu, expected to be executed later");
				SwitchMenuWindows(MENUS.MAIN);
			}
			
			//performing the GUI for the non start menu scene
			GUI.Window(activeWindow.GetUniqueID(), activeWindow.GetRect(), DrawWindows, string.Empty);
			// The create window's buttons belong to another MenuWindow, so their hover update is
			// done here, apart from the active window's.
			if(createProfile)
			{
				MenuWindow mw = GetMenuWindow(MENUS.PROFILECREATE);
				mw.UpdateButtons();
				GUI.Window(mw.GetUniqueID(),mw.GetRect(), DrawCreateProfileWindow, string.Empty);
			}
		}
		
		if(confirmPopup)
		{
			MenuWindow mw = GetMenuWindow(MENUS.CONFIRMYESNO);
			// Forces GUI and window input on just for UpdateButtons so the popup's hover sounds
			// play, then restores both: the window flag goes back to false and GUI.enabled to its
			// earlier value.
			bool guiEnabled = GUI.enabled;
			GUI.enabled = true;
			mw.SetUIEnabled(true);
			mw.UpdateButtons();
			mw.SetUIEnabled(false);
			GUI.Window(mw.GetUniqueID(), mw.GetRect(), DrawConfirmationWindow, string.Empty);
			GUI.enabled = guiEnabled;
		}
	}
	
	void DrawWindows(int windowID)
	{
		// focusingID records the window last clicked with the left button.
		if(Event.current.button == 0 && Event.current.type == EventType.MouseDown)
		{
			focusingID = windowID;		
		}
		
		// The screen's controls go grey and ignore input while its window is disabled, for example
		// during transitions or while a popup is open.
		GUI.enabled = activeWindow.IsUIEnabled();
		
		switch(activeWindow.GetMenuType())
		{
		case MENUS.MAIN:
			DrawMain();
			break;
		case MENUS.OPTIONS:
			DrawOptions();
			break;
		case MENUS.SCORES:
			DrawScores();
			break;
		case MENUS.PROFILES:
			DrawProfiles();
			break;
		// These two have their own draw callbacks in OnGUI, so nothing is drawn for them here.
		case MENUS.CONFIRMYESNO:
			break;
		case MENUS.PROFILECREATE:
			break;
		case MENUS.CREDITS:
			DrawCredits();
			break;
		}
	}
	
	/// <summary>
	/// Adds the trimmed name through ProfileManager. On success it closes the create window,
	/// refreshes the name cache and clears the input; on refusal it keeps the window open with an
	/// error in rich-text colour tags.
	/// </summary>
	bool CreateProfile()
	{
		bool isSuccessful = false;
		
		if(ProfileManager.instance.AddNewUser(profileName.Trim(), true))
		{
			Debug.Log("Added new user profile");
			createProfile = false;
			RefreshUsernameCache();
			profileName = string.Empty;
			createProfileError = string.Empty;
			isSuccessful = true;
		}
		else
		{
			isSuccessful = false;
			oldUsernameInput = profileName.Trim();
			nameAlreadyTaken = true;
			createProfileError = "<color=#FFBABAFF>Handle <i>"+profileName+"</i> has already been taken.</color>";
			// An empty or all-space entry gets its own message instead of the taken-name one.
			if(oldUsernameInput.Length == 0)
			{
				createProfileError = "<color=#FFBABAFF>Enter something sensible!</color>";
			}	
		}
		
		return isSuccessful;
	}
	
	/// <summary>
	/// Callback for the create window, drawn over the disabled profile screen. It forces
	/// GUI.enabled on, lays out its two buttons, and accepts the name through Create or Return,
	/// while Cancel, or Escape on an empty field, closes it.
	/// </summary>
	void DrawCreateProfileWindow(int windowID)
	{
		GUI.BringWindowToFront(windowID);
		
		MenuWindow mw = GetMenuWindow(MENUS.PROFILECREATE);
		
		GUI.enabled = true;
		
		CompoundControls.DoWindowTitle(mw.GetRect(), "Create your own handle!");
		
		float btnWidth = 230;
		float btnHeight = 71;
		float magicYOffset2 = 70;
		
		// Buttons are placed from the bottom of this 424x450 window: x = 212 - 115 = 97; Cancel
		// (1) at y = 450 - 70 - 71 = 309 and Create (0) at 450 - 70 - 142 - 10 = 228.
		mw.SetButtonRect(1, new Rect(mw.GetRect().width*0.5f-btnWidth*0.5f,
									 mw.GetRect().height - magicYOffset2 - btnHeight,
									 btnWidth,
									 btnHeight));
		
		mw.SetButtonRect(0, new Rect(mw.GetRect().width*0.5f-btnWidth*0.5f,
									 mw.GetRect().height - magicYOffset2 - btnHeight*2-10,
									 btnWidth,
									 btnHeight));
		
		Debug.Log("BUTTON 0:"+(mw.GetButtonPos(0))+" but : "+(mw.GetRect().width*0.5f-btnWidth*0.5f));
		
		//create makeshift label
		GUIStyle nameFieldStyle = new GUIStyle(GUI.skin.GetStyle("textfield"));
		nameFieldStyle.wordWrap = false;
		nameFieldStyle.alignment = TextAnchor.MiddleLeft;
		
		//Make Button
		if(mw.MakeButton(0) && CreateProfile())
		{
			// The && means CreateProfile runs only on the pass Create is clicked; profile input
			// comes back only if the name was accepted.
			activeWindow.SetUIEnabled(true);
		}
		
		//Make Button
		if(mw.MakeButton(1))
		{
			// Cancel closes the window and hands input back to the profile screen.
			createProfile = false;
			activeWindow.SetUIEnabled(true);
		}
		
		//apply on enter
		if(Event.current.keyCode == KeyCode.Return && GUI.GetNameOfFocusedControl() == "txtName")
		{
			// Return in the name field submits the same way as the Create button.
			if(CreateProfile())
			{
				activeWindow.SetUIEnabled(true);
			}
		}
		//press escape to clear input if have text, when click begin and focused control is on name
		else if(Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape && GUI.GetNameOfFocusedControl() == "txtName")
		{
			// Escape on an empty field closes the window; with text it only clears the text and
			// any error.
			if(profileName.Length == 0)
			{
				createProfile = false;
				activeWindow.SetUIEnabled(true);
				Debug.Log("YAY WE SHOULD CLOSE THIS CRAP");
			}
			else
			{
				profileName = string.Empty;
				createProfileError = string.Empty; 
			}
			Debug.Log(profileName.Length);
		}
		
		//create makeshift label
		GUIStyle labelStyle = new GUIStyle(spaceDSkin.GetStyle("Label"));
        labelStyle.alignment =  TextAnchor.MiddleCenter;
		
		//affix text and its field
		CompoundControls.DoLabel(new Rect(67,113,290,43), "Handle");
		// Naming then focusing the field every pass keeps keyboard focus on it, which the Return
		// and Escape checks above depend on.
		GUI.SetNextControlName("txtName");
		GUI.FocusControl("txtName");
	  	profileName = GUI.TextField (new Rect (67,140,290,66),profileName, nameFieldStyle);
		
		CompoundControls.DoLabelSimple(new Rect(67,190,300,55), createProfileError, TextAnchor.MiddleCenter);
		
		// After any close during this pass, the input and error are cleared so the next opening
		// starts empty.
		if(!createProfile)
		{
			profileName = string.Empty;
			createProfileError = string.Empty;
		}
	}
	
	/// <summary>
	/// Callback for the yes/no popup. It sizes and centres the window from the message, places its
	/// buttons from the bottom edge, and turns a click or Escape into confirmPopupDecisionMade
	/// before closing the popup and re-enabling the active screen.
	/// </summary>
	void DrawConfirmationWindow(int winID)
	{
		//bring this to front
		GUI.BringWindowToFront(winID);
		//automatically focus on this window
		GUI.FocusWindow(winID);
		
		MenuWindow mw = GetMenuWindow(MENUS.CONFIRMYESNO);
		
		//prevent alpha from getting out of hand
		GUI.enabled = true;
		
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		// The popup stays fully opaque whatever alpha the screen behind it has.
		c.a = 1.0f;
		GUI.color = c;
		
		float btnWidth = 230;
		float btnHeight = 71;
		
		GUIContent msg = new GUIContent(confirmMessage);
		
		//makeshift label
		GUIStyle labelStyle = new GUIStyle(spaceDSkin.GetStyle("Label"));
        labelStyle.alignment =  TextAnchor.MiddleCenter;
		
		//given max width is 650
		Vector2 originalMsgSize = labelStyle.CalcSize(msg);
		float msgWidth = originalMsgSize.x;
		
		// Messages wider than 650 keep their width; ones narrower than 1.3 * 230 = 299 are widened
		// by 1.3, so a 200-wide message counts as 260.
		if(msgWidth > 650)
		{
			labelStyle.wordWrap = true;
		}
		else if (msgWidth < btnWidth*1.3f)
		{
			msgWidth = originalMsgSize.x*1.3f;
		}
		
		
		float refHeight = 450;
		Vector2 refOffset = new Vector2(0,0);
		
		// Window width is 1.55 times the message width: 260 gives 403.
		float winWidth = msgWidth * 1.55f;
		float winHeight = refHeight;
		
		if(hideConfirmTopButton)
		{
			// Dropping the hidden Okay row and its gap takes 81 off, giving 369.
			winHeight -= btnHeight+10;
			mw.SetButtonContent(0, new GUIContent("Back"));
		}
		
		// Vertical placement uses the full 450 height, so a shortened notice keeps the same top
		// edge as the full popup.
		mw.SetRect(new Rect(Screen.width * 0.5f - winWidth*0.5f - refOffset.x,
		                     Screen.height * 0.5f - refHeight*0.5f - refOffset.y,
		                     winWidth,
		                     winHeight));
		
		CompoundControls.DoWindowTitle(mw.GetRect(), "Confirmation");
		
		CompoundControls.DoLabelSimple(new Rect(mw.GetRect().width*0.5f - originalMsgSize.x*0.5f,
			                                    150, 
			                                    originalMsgSize.x, 
			                                    originalMsgSize.y), 
											    confirmMessage, 
											    TextAnchor.MiddleCenter);
		float magicYOffset = 80;
		
		// Cancel or Back sits 80 above the bottom: with height 450 its y is 450 - 80 - 71 = 299,
		// and Okay (1) goes one row up at 218.
		mw.SetButtonRect(0, new Rect(mw.GetRect().width*0.5f-btnWidth*0.5f,
									 mw.GetRect().height - magicYOffset - btnHeight,
									 btnWidth,
									 btnHeight));
		
		mw.SetButtonRect(1, new Rect(mw.GetRect().width*0.5f-btnWidth*0.5f,
									 mw.GetRect().height - magicYOffset - btnHeight*2-10,
									 btnWidth,
									 btnHeight));
		
		// The offsets follow the rect recomputed above, so they match the window's current
		// top-left.
		mw.SetButtonHoverWindowOffset(0, new Vector2(mw.GetRect().x,
													 mw.GetRect().y));
													 
		mw.SetButtonHoverWindowOffset(1, new Vector2(mw.GetRect().x,
													 mw.GetRect().y)); 
		
		// Okay is neither drawn nor clickable in notice mode, so a notice can never set the
		// decision true.
		if(!hideConfirmTopButton && mw.MakeButton(1))
		{
			confirmPopupDecisionMade = true;
			confirmPopup = false;
			activeWindow.SetUIEnabled(true);
			hideConfirmTopButton = false;
		}
		
		// Cancel or Back records no decision and restores the Cancel label in case Back was shown.
		if(mw.MakeButton(0))
		{
			confirmPopupDecisionMade = false;
			confirmPopup = false;
			activeWindow.SetUIEnabled(true);
			hideConfirmTopButton = false;
			mw.SetButtonContent(0, new GUIContent("Cancel"));
		}
		
		if(Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Escape)
		{
			confirmPopupDecisionMade = false;
			confirmPopup = false;
			activeWindow.SetUIEnabled(true);
			hideConfirmTopButton = false;
			mw.SetButtonContent(0, new GUIContent("Cancel"));
			Debug.Log("Updated dimisssed some popup");
			Debug.LogWarning("the cfm win internal if, expected to be executed first");
			// Consumes the Escape so later controls in this pass do not also react to it.
			Event.current.Use();
		}
		
	}
	
	/// <summary>
	/// Draws the main screen outside any GUI.Window, so every element adds windowOffset itself.
	/// Each button either switches screen, starts the game or asks to quit through the popup.
	/// </summary>
	void DrawMain()
	{
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
		// A confirmed quit arrives here after the popup closes.
		if(!confirmPopup && confirmPopupDecisionMade)
		{
			confirmPopupDecisionMade = false;
			Application.Quit();
			activeWindow.SetUIEnabled(false);
		}
		
		// Re-placed every pass from the setup positions plus the slide offset, since these buttons
		// are not inside a moving window.
		activeWindow.SetButtonPos(0, activeWindow.GetButtonPosOriginal(0) + windowOffset); 
		activeWindow.SetButtonPos(1, activeWindow.GetButtonPosOriginal(1) + windowOffset); 
		activeWindow.SetButtonPos(2, activeWindow.GetButtonPosOriginal(2) + windowOffset); 
		activeWindow.SetButtonPos(3, activeWindow.GetButtonPosOriginal(3) + windowOffset); 
		activeWindow.SetButtonPos(4, activeWindow.GetButtonPosOriginal(4) + windowOffset); 
		activeWindow.SetButtonPos(5, activeWindow.GetButtonPosOriginal(5) + windowOffset); 
		
		if(activeWindow.MakeButton(0))
		{
			// New Game resets level data, fades any menu music out, asks GameManager to load the
			// first level and plays the exit animation back to MAIN; OnEnterAnimationComplete then
			// keeps input off while the level loads.
			GameManager.instance.SetIsInGameLevels(true);
			GameManager.instance.ResetLevelData();
			GameObject go = GameObject.Find("BackgroundMusic");
			
			if(go)
			{
				MenuMusic mm = go.GetComponent<MenuMusic>();
				if(mm)
				{
					mm.FadeOut();
				}
			}
			
			GameManager.instance.ChangeLevel("SS Barracks-1", true);
			ExitAnimation(MENUS.MAIN);
		}
		
		if(activeWindow.MakeButton(1))
		{
			SwitchMenuWindows(MENUS.SCORES);
		}
		
		if(activeWindow.MakeButton(2))
		{
			SwitchMenuWindows(MENUS.PROFILES);
		}
		
		if(activeWindow.MakeButton(3))
		{
			SwitchMenuWindows(MENUS.OPTIONS);
		}
		
		if(activeWindow.MakeButton(4))
		{
			SwitchMenuWindows(MENUS.CREDITS);
		}
		
		if(activeWindow.MakeButton(5))
		{
			// Quit only opens the popup; the quit itself happens above once Okay sets the
			// decision.
			confirmPopup = true;
			activeWindow.SetUIEnabled(false);
			confirmMessage="Are you sure you want to quit?";
		}
		
		//game title
		CompoundControls.DoLabelSimpleColorAndSizeAndPosition(new Rect(514+windowOffset.x,
		                                                               0+windowOffset.y,
		                                                               500,
		                                                               768),
		                                                      "Close Call",
		                                                      Color.white,
		                                                      100,
		                                                      TextAnchor.MiddleCenter);
		CompoundControls.DoLabelColorAndSizeAndPosition(new Rect(0+86+windowOffset.x,
																 0+43+20+windowOffset.y,
		                                                         741,
		                                                         43), 
		                                                "Welcome "+ProfileManager.instance.GetCurrentUserName(), 
		                                                Color.white, 
		                                                20, 
		                                                TextAnchor.MiddleLeft);
	}
	
	/// <summary>
	/// Sets the displayed text from the selected list entry, for example 1280x720; it leaves the
	/// text unchanged while no index has been chosen.
	/// </summary>
	void UpdateResolutionString()
	{
		if(currResolution == -1)
		{
			Debug.LogWarning("If you are seeing this in Editor, it's ok. Otherwise, fix it!");
			return;
		}
		resolution = resolutionList[currResolution].width+"x"+resolutionList[currResolution].height;
	}
	
	/// <summary>
	/// Draws the options screen; changes stay in the fields until Apply writes them to the screen,
	/// GameManager and the audio listener.
	/// </summary>
	void DrawOptions()
	{
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
		CompoundControls.DoWindowTitle(activeWindow.GetRect(), "Options");
		
		float componentWidth = 300.0f;
		float componentHeight = 500;
		
		//components
		GUI.BeginGroup(new Rect(Screen.width*0.5f-componentWidth*0.5f,
	   	                        Screen.height*0.5f-componentHeight*0.5f,
		                        componentWidth, 
	  	                        componentHeight));
		
		//resolution heading
		float yoff = 33;
	    CompoundControls.DoLabelSimple(new Rect(0,50,100,100), "Resolution:", TextAnchor.MiddleLeft);
		CompoundControls.DoLabel(new Rect(150, 45+yoff,100,500), resolution);
		
	    CompoundControls.DoLabelSimple(new Rect(0,100,100,100), "Fullscreen:", TextAnchor.MiddleLeft);
		string fulltxt = "Fullscreen Off";
		if(isFullScreen)
			fulltxt = "Fullscreen On";
	    // The label text reflects the value from before this pass's toggle.
	    isFullScreen = CompoundControls.DoToggle(new Vector2(100,100+yoff), isFullScreen,fulltxt);
		
		CompoundControls.DoLabelSimple(new Rect(0,150,100,100), "Audio:", TextAnchor.MiddleLeft);
		string sfxtxt = "Sounds Off";
		if(isAudioOn)
			sfxtxt = "Sounds On";
	    isAudioOn = CompoundControls.DoToggle(new Vector2(100,150+yoff), isAudioOn, sfxtxt);
		
		volume = CompoundControls.SimpleLabelSlider(
			new Rect(0,200+yoff,100,26),//containing rect
			"Volume:",//lable text,
			TextAnchor.UpperLeft,//aligment
			100,//int minWidth,
			200,//int maxWidth,
			volume,//float value,
			1f);//float size)
		
		GUI.EndGroup();
		
		//make buttons 
		if(activeWindow.MakeButton(0))
        {
        	SwitchMenuWindows(MENUS.MAIN);
		}
		
		if(activeWindow.MakeButton(1))
		{
			// Apply uses the listed mode and the toggle. Muting is done by zeroing the listener
			// volume while the chosen volume is still stored in GameManager.
			Screen.SetResolution(resolutionList[currResolution].width,resolutionList[currResolution].height, isFullScreen);
				
			//toggling audio
			GameManager.EnableAudio = isAudioOn;
			GameManager.GlobalVolume = volume;
			if(isAudioOn)
			{
				AudioListener.volume = volume;
			}
			else
			{
				AudioListener.volume = 0;
			}
		}
		
		if(activeWindow.MakeButton(2))
		{
			// Reset re-reads the current screen and GameManager settings, dropping changes not yet
			// applied.
			MenuStart();
		}
		
		// Greys out an end arrow only with two or more choices: with 3 entries, index 0 disables
		// the left arrow and index 2 the right one. With one entry the index checks in the
		// conditions keep it at 0.
		if(resolutionList.Count > 1 && currResolution == 0)
		{
			GUI.enabled = false;
		}
		if(activeWindow.MakeButton(3) && currResolution > 0)
		{
			currResolution-=1;
			UpdateResolutionString();
		}
		//undo
		GUI.enabled = true;
		
		if(resolutionList.Count > 1 && currResolution == resolutionList.Count-1)
		{
			GUI.enabled = false;
		}
		if(activeWindow.MakeButton(4) && currResolution < resolutionList.Count-1)
		{
			currResolution+=1;
			UpdateResolutionString();
		}
		//undo
		GUI.enabled = true;
		
	}
	
	/// <summary>
	/// Draws one level's board as three side-by-side multi-line columns from the cached strings,
	/// with arrows that step currLevelSelection through ProfileManager.levelNames and a button that
	/// flips between local and global data. Any change refreshes the caches through
	/// RefreshScoreCache.
	/// </summary>
	void DrawScores()
	{
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
	    CompoundControls.DoWindowTitle(activeWindow.GetRect(), ("High Scores"));
		
		
		//compute dimension of label
		string lvlName = "Viewing "+(viewingGlobalScores ? "Global":"Local")+" scores\n"+ProfileManager.instance.GetLevelName(currLevelSelection);
		GUIContent GUIlvlName = new GUIContent(lvlName);
		GUIStyle labelStyle = new GUIStyle(spaceDSkin.GetStyle("Label"));
        labelStyle.alignment =  TextAnchor.MiddleCenter;
		
		Vector2 lvlNameSize = labelStyle.CalcSize(GUIlvlName);
		float nameWidth = lvlNameSize.x;
	 	CompoundControls.DoLabelSimple(new Rect(Screen.width*0.5f-716.0f*0.5f, 102, 716, 50), lvlName, TextAnchor.MiddleCenter);
		
		//make control button back
		if(activeWindow.MakeButton(0))
		{
			SwitchMenuWindows(MENUS.MAIN);
		}
		
		// The label names the source that a click switches to.
		activeWindow.SetButtonContent(1, new GUIContent(viewingGlobalScores ? "Go Local" : "Go Global"));
		if(activeWindow.MakeButton(1))
		{
			viewingGlobalScores = !viewingGlobalScores;
			RefreshScoreCache();
		}
		
		// isPageBegin and isPageEnd mark the first and last level; with a single level both are
		// true.
		isPageBegin = false;
		isPageEnd = false;
		
		if(currLevelSelection == 0)
		{
			isPageBegin = true;
		}
		
		if(currLevelSelection == ProfileManager.levelNames.Count-1)
		{
			isPageEnd = true;
		}
		
		//make control button navigation
		activeWindow.SetButtonEnabled(2, true);
		// At the first level the back arrow is greyed out and marked disabled, which also stops
		// its hover sound.
		if(isPageBegin)
		{
			GUI.enabled = false;
			activeWindow.SetButtonEnabled(2, false);
		}
		if(activeWindow.MakeButton(2))
		{
			currLevelSelection-=1;
			// A step past either end is undone; otherwise the new level's scores are loaded.
			if(currLevelSelection < 0)
			{
				currLevelSelection+=1;
			}
			else
			{
				RefreshScoreCache();
			}
		}
		GUI.enabled = true;
		
		activeWindow.SetButtonEnabled(3, true);
		if(isPageEnd)
		{
			GUI.enabled = false;
			activeWindow.SetButtonEnabled(3, false);
		}
		//make control button navigation
		if(activeWindow.MakeButton(3))
		{
			currLevelSelection+=1;
			if(currLevelSelection >= ProfileManager.levelNames.Count)
			{
				currLevelSelection-=1;
			}
			else
			{
				RefreshScoreCache();
			}
		}
		GUI.enabled = true;
		
		//score board
		GUIContent cachedNamesContent = new GUIContent(cachedNames);
		GUIStyle namesStyle = new GUIStyle(spaceDSkin.GetStyle("Label"));
        namesStyle.alignment =  TextAnchor.MiddleLeft;
		
		Vector2 cachedNamesContentOriginal = namesStyle.CalcSize(cachedNamesContent);
		
		// The scroll content is as tall as the names column; with width 0 it never exceeds the
		// view horizontally.
		float scrollContentHeight = cachedNamesContentOriginal.y;
		Rect scrollRect = new Rect(0,0,0,scrollContentHeight);
			
		float scrollWidthAvailable = 400.0f;
		float scrollHeightAvailable = 420.0f;
		
		float rankWidth = 40;
		float itemWidth = 120;
		
		// Columns share the 400-wide view: ranks at x 5 (40 wide), names at 40 (400 - 40 - 120 =
		// 240 wide), scores at 280 (120 wide). Rows line up because the nth line of each string
		// belongs to the same entry.
		float leftWidth = scrollWidthAvailable - rankWidth - itemWidth;
		
		float viewScrollHeight = scrollHeightAvailable;
		
		scrollPosScore = GUI.BeginScrollView(new Rect(Screen.width*0.5f-scrollWidthAvailable*0.5f,
		                                              153,
		                                              scrollWidthAvailable,
		                                              scrollHeightAvailable),
											 scrollPosScore,
		                                     scrollRect,
		                                      false,
		                                      false);
		
		// Until data is ready, one notice fills the view: a connection failure if ProfileManager
		// reports one, otherwise a loading message.
		if(!readyToDisplayText)
		{
			//display spotlight message
			if(!ProfileManager.instance.IsConnectionToServerOk())
			{
				CompoundControls.DoLabelSimple(new Rect(0,
		                                        0,
		                                        scrollWidthAvailable,
		                                        viewScrollHeight),
		                               "Unable to connect to server!",
		                               TextAnchor.UpperCenter);
			}
			else
			{
				CompoundControls.DoLabelSimple(new Rect(0,
		                                        0,
		                                        scrollWidthAvailable,
		                                        viewScrollHeight),
		                               "Loading Global scores. Please wait.",
		                               TextAnchor.UpperCenter);
			}
		}
		CompoundControls.DoLabelSimple(new Rect(rankWidth,
		                                        0,
		                                        leftWidth,
		                                        viewScrollHeight),
		                               readyToDisplayText ? cachedNames : string.Empty,
		                               TextAnchor.UpperLeft);
		
		CompoundControls.DoLabelSimple(new Rect(5,
											0,
											rankWidth,
											viewScrollHeight),
									readyToDisplayText ? cachedRanking : string.Empty,
									TextAnchor.UpperLeft);
									
		CompoundControls.DoLabelSimple(new Rect(scrollWidthAvailable-itemWidth,
											0,
											itemWidth,
											viewScrollHeight),
									readyToDisplayText ? cachedScores : string.Empty,
									TextAnchor.UpperLeft);
		
		
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Clears the three columns and refills them either from local profiles at once or from three
	/// concurrent web requests.
	/// </summary>
	void RefreshScoreCache()
	{
		// The columns show empty, with a loading or no-connection notice, until DisplayScores or
		// the last of the global columns sets this true.
		readyToDisplayText = false;
		cachedNames = string.Empty;
		cachedRanking = string.Empty;
		cachedScores = string.Empty;
		
		Debug.Log ("Refreshing score cache");
		Debug.Log(enableGlobalScores+" "+viewingGlobalScores);
		
		//obtain from online or local?
		if(viewingGlobalScores)
		{
			// Cleared so the columns stay hidden until all three requests have answered.
			columnLoaded[0] = false;
			columnLoaded[1] = false;
			columnLoaded[2] = false;
			
			//do internet stuff
			Debug.Log ("Getting global scores..");
			// Types 1, 2 and 3 fetch the rank, name and score columns for the selected level.
			StartCoroutine(GetInternetScores(ProfileManager.levelNames[currLevelSelection],1));
			StartCoroutine(GetInternetScores(ProfileManager.levelNames[currLevelSelection],2));
			StartCoroutine(GetInternetScores(ProfileManager.levelNames[currLevelSelection],3));
		}
		else if(!viewingGlobalScores)
		{
			Debug.Log ("Refreshing scores for local cache");
			DisplayScores();
		}
	}

	/// <summary>
	/// Builds the local columns from ProfileManager: names in list order with the current user in
	/// italics, ranks 1 to n with the same row italicised, and the level's scores. Each column is
	/// capped at maxScoresToDisplay rows and falls back to a placeholder when empty.
	/// </summary>
	void DisplayScores()
	{
		cachedNames = string.Empty;
		cachedRanking = string.Empty;
		cachedScores = string.Empty;
		
		Debug.Log("DisplayScores");
		readyToDisplayText = true;
		
		//rank 
		List<string> unames = ProfileManager.instance.GetAllUserNames();
		int count=0;
		
		string currentUname = ProfileManager.instance.GetCurrentUserName();
		// Row of the current user; it stays 0 when the current name is not in the list.
		int currentIndex = 0;
		bool setItalic = false;
		foreach(string s in unames)
		{
			setItalic = false;
			if(currentUname == s)
			{
				setItalic = true;
				currentIndex = count;
			}
			if(setItalic)
					cachedNames+="<i>";
			
			cachedNames+=s;
			
			if(setItalic)
				cachedNames+="</i>";
			
			cachedNames+="\n";//TextArea
			count+=1;
			// With 60 users only the first 50 names are added.
			if(count >= maxScoresToDisplay)
				break;
		}
		
		if(unames.Count == 0)
		{
			cachedNames = "No users found. Go create one!";
		}
		
		// Removes the trailing newline; the rank and score strings keep theirs.
		cachedNames = cachedNames.TrimEnd();
		
		// Ranks come from the user count, not the name list: for 3 users with the current one
		// second, the lines are 1., <i>2.</i> and 3.
		count = ProfileManager.instance.GetUserCount();
		if(count > 0)
		{
			count = count > maxScoresToDisplay ? maxScoresToDisplay : count;
			//username (sorted by score)
			for(int i = 0; i < count; ++i)
			{
				setItalic = false;
				if(i == currentIndex)
				{
					setItalic = true;
				}
				
				if(setItalic)
					cachedRanking+="<i>";
				
				cachedRanking += (i+1)+".";
				
				if(setItalic)
					cachedRanking+="</i>";
				cachedRanking += "\n";//TextArea
			}
		}
		else if (count == 0)
		{
			cachedRanking = "0.";
		}
		
		
		//scores
		List<int> scores = ProfileManager.instance.GetAllScores(ProfileManager.levelNames[currLevelSelection]);
		count = 0;
		foreach(int s in scores)
		{
			setItalic = false;
			// A score of -2 is never italicised, even on the current user's row.
			if(currentIndex == count && s != -2)
			{
				setItalic = true;
			}
			
			if(setItalic)
				cachedScores+="<i>";
			
			// Non-negative scores print as numbers, -1 as not attempted and any other negative as
			// unavailable.
			cachedScores += (s >= 0?s.ToString():(s == -1 ? "(Not attempted)" : "(Unavailable)")) ;		if(setItalic)	cachedScores+="</i>";
			cachedScores += "\n";//TextArea
			count+=1;
			
			if(count >= maxScoresToDisplay)
				break;
		}
		
		if(scores.Count == 0)
		{
			cachedScores = "-";
		}
	}
	
	/// <summary>
	/// Coroutine fetching one column of a level's global board; type 1 is ranks, 2 names, 3 scores.
	/// It writes its column's cache and marks its flag, and the reply that completes the set makes
	/// the board visible.
	/// </summary>
	IEnumerator GetInternetScores(string level, int type)
	{
		// Any other type ends the coroutine before a request is made.
		if(type > 3 || type < 1)
		{
			yield break;
		}
		
		enableGlobalScores = false;
		string post_url = "http://scores.example/closecall/getscore.php"+"?level="+(WWW.EscapeURL(level)+"&type="+type);
		
		Debug.Log("Post url: "+post_url);
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_get = new WWW(post_url);
		// Suspends until the download finishes; the three requests can finish in any order.
		yield return hs_get;
		
		
		// On failure the error text goes into cachedNames and this column's flag stays false, so
		// the board remains hidden behind the notice.
		if (hs_get.error != null)
		{
			Debug.Log(highscoreURL);
			cachedNames = "There was an error getting the high score: " + hs_get.error;
			print(cachedNames);
		}
		else
		{
			// An empty reply gets a placeholder so the column still shows something.
			switch(type)
			{
			case 1:
				cachedRanking = hs_get.text.TrimEnd();
				if(cachedRanking.Length == 0)
				{
					cachedRanking = "0.";
				}
				columnLoaded[0] = true;
				break;
			case 2:
				cachedNames = hs_get.text.TrimEnd();
				if(cachedNames.Length == 0)
				{
					cachedNames = "(No players found)";
				}
				columnLoaded[1] = true;
				break;
			case 3:
				cachedScores = hs_get.text.TrimEnd();
				if(cachedScores.Length == 0)
				{
					cachedScores = "(Unavailable)";
				}
				columnLoaded[2] = true;
				break;
			default:
				cachedNames = "Wrong type ("+type+") was given internally";
				break;
			}
		}
		
		//everything is loaded
		if(columnLoaded[0] && columnLoaded[1] && columnLoaded[2])
		{
			Debug.Log("before:\n"+cachedNames);
			// Reached once all three flags are set, which happens on the last successful reply.
			enableGlobalScores = true;
			
			// The three server columns are shown as they are; DisplayScores would refill them from
			// the local profiles.
			readyToDisplayText = true;
			
			Debug.Log("after:\n"+cachedNames);
		}
	}
	
	/// <summary>
	/// Draws the profile list as radio toggles in a scroll view, with buttons to select, create and
	/// delete. A deletion confirmed in the popup is carried out at the start of the next pass.
	/// </summary>
	void DrawProfiles()
	{
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
		// Deletes the name stored when the popup opened, then refreshes the list.
		if(!confirmPopup && confirmPopupDecisionMade)
		{
			confirmPopupDecisionMade = false;
			ProfileManager.instance.DeleteProfile(nameToBeDeleted);
			RefreshUsernameCache();
		}
		
		CompoundControls.DoWindowTitle(activeWindow.GetRect(), "Profiles");
	
		profileInfoText = "You are currently using the handle, <i>"+ProfileManager.instance.GetCurrentUserName()+"</i>";

	  	CompoundControls.DoLabelSimple(new Rect(Screen.width*0.5f-716.0f*0.5f, 102, 716, 50), profileInfoText, TextAnchor.MiddleCenter);
		
		//make control button back
		if(activeWindow.MakeButton(0))
		{
			SwitchMenuWindows(MENUS.MAIN);
			// Select makes the highlighted profile current while the screen starts to leave.
			ProfileManager.instance.SelectProfile(cachedUsernames[selectedUserIndex]);
		}
		
		if(activeWindow.MakeButton(1))
		{
			// Opens the create window; this screen's input is disabled until that window closes.
			activeWindow.SetUIEnabled(false);
			createProfile = true;
			GetMenuWindow(MENUS.PROFILECREATE).SetUIEnabled(true);
		}
		
		if(activeWindow.MakeButton(2))
		{
			confirmPopup = true;
			activeWindow.SetUIEnabled(false);
            nameToBeDeleted = cachedUsernames[selectedUserIndex];
			confirmMessage="Are you sure you want to delete the user "+nameToBeDeleted+"?";
			// The Guest profile turns the prompt into a notice with only Back, so no decision can
			// delete it.
			if(nameToBeDeleted == "Guest")
			{
				nameToBeDeleted = string.Empty;
				confirmMessage = "Unable to delete the default user profile.";
				hideConfirmTopButton = true;
			}
			
		}
		
		int heightOfWidget = (int)new GUIStyle(GUI.skin.GetStyle("radioToggle")).fixedHeight;
		// Scroll content height is rows times the toggle height plus 8: a 24-high toggle and 5
		// users give 160.
		Rect scrollRect = new Rect(0,0,0,((heightOfWidget+8)*cachedUsernames.Count));
		
		float scrollWidthAvailable = 300.0f;
		float scrollHeightAvailable = 420.0f;
		
		scrollPosition = GUI.BeginScrollView(new Rect(Screen.width*0.5f-scrollWidthAvailable*0.5f,
		                                              153,
		                                              scrollWidthAvailable,
		                                              scrollHeightAvailable),
											 scrollPosition,
		                                     scrollRect,
		                                      false,
		                                      false);
		
		// The returned index becomes the new selection that Select and Delete use.
		selectedUserIndex = CompoundControls.ToggleListNoGroup(new Rect(0,0,scrollWidthAvailable,100), 
		                                                      selectedUserIndex, 
		                                                      cachedUsernames.ToArray());
		
		GUI.EndScrollView();
	}
	
	
	/// <summary>
	/// Credits screen with a Back button and a centred 600x450 block of role headings and names.
	/// </summary>
	void DrawCredits()
	{
		//for smooth transitions when changing scenes, using alphablending
		Color c = GUI.color; 
		c.a = activeWindow.GetAlpha();
		GUI.color = c;
		
		CompoundControls.DoWindowTitle(activeWindow.GetRect(), "Credits");

		//make control button back
		if(activeWindow.MakeButton(0))
		{
			SwitchMenuWindows(MENUS.MAIN);
		}
		
		float wideness = 600;
		float height = 450;
		string copyRight = "©";
		CompoundControls.DoLabelSimple(new Rect(Screen.width*0.5f-wideness*0.5f, Screen.height*0.5f-height*0.5f,wideness,height), "<i>President</i>\nAlex Morgan\n\n<i>Dean</i>\nJordan Reyes\n\n<i>Instructor</i>\nSam Carter\n\n\n<i>Technical Director</i>\nChris Walden\n\n<i>Game Designer, Producer</i>\nPat Lindqvist\n\n<i>Programmer</i>\nDana Brooks\nRobin Hale\nCasey Moreau\nJamie Ortega\n\n<i>Special Thanks</i>\nTaylor Quinn\n\nAll content "+copyRight+" 2013 MireRel Institute of Technology Singapore, all rights reserved.", TextAnchor.UpperCenter);
	}
}
