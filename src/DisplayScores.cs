/*
 * Shows a scrollable score table for one level at a time, with rank, name and score columns, taken
 * either from local profiles through ProfileManager or from a web service. RefreshCache rebuilds
 * the three cached column strings, and OnGUI only draws them. OnGUI calls RefreshCache again when
 * the source toggle or a level button is clicked. For global scores, three GetScores coroutines
 * each fetch one column; columnLoaded records which have answered, and the last one turns the
 * display on. enableGlobalScores starts as the server check from Start and is cleared while
 * requests are in flight, which disables the toggle and both level buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// With this attribute the MonoBehaviour callbacks also run in the editor, not only in play mode.
/// </summary>
[ExecuteInEditMode]
public class DisplayScores : MonoBehaviour {
	
	/// <summary>
	/// Index into ProfileManager.levelNames; the level buttons clamp it to 0..Count-1.
	/// </summary>
	int currLevelSelection = 0;
	
	bool isPageBegin;
	bool isPageEnd;
	
	public GUISkin guiSkin;

	string toggleText = "Toggle";
	/// <summary>
	/// toggleGlobalScores only picks the title word, while viewingGlobalScores picks the data
	/// source that RefreshCache reads.
	/// </summary>
	bool toggleGlobalScores = false; // false = local, true = global
	bool viewingGlobalScores = false;
	
	/// <summary>
	/// Caps the rows of each locally built column.
	/// </summary>
	int maxScoresToDisplay = 50;
		
	/// <summary>
	/// The column strings are newline separated, row by row, and wrap the current user's entries in
	/// rich text bold tags.
	/// </summary>
	string cachedRanking = string.Empty;
		
	string cachedNames = string.Empty;
	string cachedScores = string.Empty;
	
	public Vector2 scrollPosition = Vector2.zero;
	
	bool enableGlobalScores = true;
	bool readyToDisplayText = false;
	/// <summary>
	/// One flag per global column in the order rank, name, score; all true means no request is
	/// pending.
	/// </summary>
	bool[] columnLoaded = {true, true, true};
	
	/// <summary>
	/// Content height of the scroll view, set from the measured names text after the view is begun,
	/// so each frame uses the height measured the frame before.
	/// </summary>
	float scrollableHeight = 20;
	
	public string highscoreURL = "http://scores.example/closecall/getscore.php";
	
	// Use this for initialization
	void Start() {
		enableGlobalScores = ProfileManager.instance.IsConnectionToServerOk();
		Debug.Log("Connection to server is ok");
		
		// viewingGlobalScores starts false, so the first fill is always local.
		RefreshCache(viewingGlobalScores);
	}
	
	// Update is called once per frame
	void Update() {
		
	}
	
	// view global scores?
	private void RefreshCache(bool isViewingGlobalScores) {
		// Hides the columns until they are rebuilt; the local branch turns them back on before
		// returning, the global branch waits for the coroutines.
		readyToDisplayText = false;
		
		cachedNames = string.Empty;
		cachedRanking = string.Empty;
		cachedScores = string.Empty;
		
		Debug.Log("Refreshing score cache");
		Debug.Log(enableGlobalScores.ToString() + " " + isViewingGlobalScores.ToString());
		
		// The flags are cleared before the three requests start, because whichever request
		// finishes last checks them all to turn the display on.
		if (enableGlobalScores && isViewingGlobalScores) {
			columnLoaded[0] = false;
			columnLoaded[1] = false;
			columnLoaded[2] = false;
			
			Debug.Log("Getting global scores..");
			StartCoroutine(GetScores(ProfileManager.levelNames[currLevelSelection],1));
			StartCoroutine(GetScores(ProfileManager.levelNames[currLevelSelection],2));
			StartCoroutine(GetScores(ProfileManager.levelNames[currLevelSelection],3));
		}
		else
		{
			// Rows of the three columns line up only by index; the current user's row is found by
			// name, and if a name repeats, the last match sets the bold row.
			List<string> namesList = GetUsernamesList();
			int i = 0;
			string currentUserName = ProfileManager.instance.GetCurrentUserName();
			// Stays -1 when the current user is not in the list, so no rank or score is bold.
			int currentUserIndex = -1;
			bool isCurrentUser = false;
			foreach (string name in namesList) {
				isCurrentUser = false;
				if (currentUserName == name) {
					isCurrentUser = true;
					currentUserIndex = i;
				}
				if (isCurrentUser) cachedNames += "<b>";
				cachedNames += name;
				if (isCurrentUser) cachedNames += "</b>";
				cachedNames += "\n";
				i++;
				if (i >= maxScoresToDisplay) break;
			}
			// TrimEnd drops the newline left after the last name.
			if (namesList.Count == 0) cachedNames = "No users found. Go create one!";
			cachedNames = cachedNames.TrimEnd();
				
			// The rank count comes from GetUserCount, capped at 50: with 3 users it gives 1., 2.
			// and 3.; with zero users it shows "0.", and a negative count leaves the column empty.
			int playerCount = GetPlayersCount();
			if (playerCount > 0) {
				playerCount = playerCount > maxScoresToDisplay ? maxScoresToDisplay : playerCount;
				for (int rank = 0; rank < playerCount; rank++) {
					isCurrentUser = false;
					if (rank == currentUserIndex) isCurrentUser = true;
					if (isCurrentUser) cachedRanking += "<b>";
					cachedRanking = cachedRanking + (rank + 1).ToString() + ".";
					if (isCurrentUser) cachedRanking += "</b>";
					cachedRanking += "\n";
				}
			}
			else if (playerCount == 0) {
				cachedRanking = "0.";
			}
			
			List<int> scoresList = GetScores();
			i = 0;
			foreach (int score in scoresList) {
				isCurrentUser = false;
				// Negative scores are codes: -1 shows "(Not attempted)" and any other negative
				// "(Unavailable)"; a -2 row is never bold. For example, [120, -1, -2] gives 120,
				// (Not attempted), (Unavailable).
				if (currentUserIndex == i && score != -2) isCurrentUser = true;
				if (isCurrentUser) cachedScores += "<b>";
				cachedScores += score >= 0 ? score.ToString() : score == -1 ? "(Not attempted)" : "(Unavailable)";
				if (isCurrentUser) cachedScores += "</b>";
				cachedScores += "\n";
				i++;
				if (i >= maxScoresToDisplay) break;
			}
			if (scoresList.Count == 0) cachedScores = "-";
			readyToDisplayText = true;
		}
	}
	
	// gets the local scores list for the selected level
	List<int> GetScores() {
		return ProfileManager.instance.GetAllScores(ProfileManager.levelNames[currLevelSelection]);
	}
	
	List<string> GetUsernamesList() {
		return ProfileManager.instance.GetAllUserNames();
	}
	
	int GetPlayersCount() {
		return ProfileManager.instance.GetUserCount();
	}
	
	private void OnGUI() {
	#region Draw background box
		// set up scaling
		float centerX = Screen.width * 0.5f;
		float centerY = Screen.height * 0.5f;
		// The layout is written for 1024 by 768 and scaled around the screen centre to the real
		// size.
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/1024f, Screen.height/768f), new Vector2(centerX, centerY));
		
		GUISkin prev = GUI.skin;
		GUI.skin = guiSkin;
		
		// Only logs the index and the known level names; drawing carries on.
		if (currLevelSelection >= ProfileManager.levelNames.Count) {
			Debug.LogWarning("gg currLevelSelection: " + currLevelSelection + "  ProfileManager.levelNames.Count:" + ProfileManager.levelNames.Count);
			foreach(string levelName in ProfileManager.levelNames) {
				Debug.Log(levelName);
			}
		}
		
		const float textMargin = 10;
		
		const float guiWidthPer = 0.7f;
		const float minWidth = 200;
		float tableWidth = Screen.width * guiWidthPer;
		// Table width is 70% of the screen, at least 200, and the background adds 10 on each side:
		// a 1024 wide screen gives 716.8 and 736.8.
		float guiWidth = minWidth > tableWidth ? minWidth : tableWidth;
		float guiWidthBg = guiWidth + textMargin + textMargin;
		
		const float guiHeightPer = 0.7f;
		float tableHeight = Screen.height * guiHeightPer;
		float guiHeight = tableHeight;
		
		// The group is centred, then raised by 50.
		GUI.BeginGroup(new Rect(centerX - guiWidthBg * 0.5f, centerY - (guiHeight * 0.5f + 50), guiWidthBg, guiHeight));
		
		GUI.Box(new Rect(0, 0, guiWidthBg, guiHeight), "\n\n\n\nScores List [" + (toggleGlobalScores ? "Global" : "Local") + "]" + "\n(" + ProfileManager.levelNames[currLevelSelection] + ")");
		
		// GUI.enabled is saved and restored around the button, so the disabling applies only to
		// it; the tooltip explains why it is off.
		bool guiEnabled = GUI.enabled;
		if (!enableGlobalScores) GUI.enabled = false;
		if (GUI.Button(new Rect(guiWidthBg * 0.5f - 75, 0, 150, 35), new GUIContent(toggleText, enableGlobalScores ? "Click to toggle between Local scores and Global scores" : "Unable to view Global scores\nConnection failed." ))) {
			
			viewingGlobalScores = !viewingGlobalScores;
			if (enableGlobalScores) toggleGlobalScores = !toggleGlobalScores;
			RefreshCache(viewingGlobalScores);
		}
		GUI.enabled = guiEnabled;
		
		const float offset = 100;
		
		// The content rect is 220 wide, and its height follows scrollableHeight.
		scrollPosition = GUI.BeginScrollView(new Rect(textMargin, offset, guiWidth, guiHeight - offset - 10), 
			scrollPosition,
			new Rect(0, 0, 220, scrollableHeight));
			
		

		float rankWidth = 40;
		// Ranks are 40 wide at x 5, names start at 40, and scores are placed from the right edge
		// of the background.
		float col1Width = (guiWidth - rankWidth) / 2;
		float colHeight = scrollableHeight;
	
		// While the display flag is off this column shows the loading text and the other two show
		// nothing; the local branch never leaves it off after returning.
		GUI.Label(new Rect(rankWidth, 0, col1Width + 10, colHeight), readyToDisplayText ? cachedNames : "Loading Global Scores...");
		
		GUIStyle theStyle = new GUIStyle("Label");
		Vector2 textSize = theStyle.CalcSize(new GUIContent(cachedNames));
		scrollableHeight = textSize.y;
		
		GUI.Label(new Rect(5, 0, rankWidth, colHeight), readyToDisplayText ? cachedRanking : string.Empty);
		
		GUI.Label(new Rect(guiWidthBg - col1Width + 100, 0, col1Width, colHeight), readyToDisplayText ? cachedScores : string.Empty);
		
		GUI.EndScrollView();
		
		isPageBegin = false;
		isPageEnd = false;
		// These flags disable Previous on the first level and Next on the last.
		if (currLevelSelection == 0) isPageBegin = true;
		if (currLevelSelection == ProfileManager.levelNames.Count - 1) isPageEnd = true;
		
		const float buttonWidth = 120;
		const float butWidth2 = 120;
		const float butHeight2 = 40;
		

		if (isPageBegin) GUI.enabled = false;
		guiEnabled = GUI.enabled;
		if (!enableGlobalScores) GUI.enabled = false;
		if (GUI.Button(new Rect(0, 0, buttonWidth, butHeight2), new GUIContent("Previous\nLevel", "View scores for previous level"))) {
			currLevelSelection -= 1;
			if (currLevelSelection < 0) currLevelSelection = 0;
			
			RefreshCache(viewingGlobalScores);
		}
		GUI.enabled = guiEnabled;
		GUI.enabled = true;
		
		
		if (isPageEnd) GUI.enabled = false;
		guiEnabled = GUI.enabled;
		if (!enableGlobalScores) GUI.enabled = false;
		if (GUI.Button(new Rect(guiWidth - butWidth2 + textMargin + textMargin, 0, butWidth2, butHeight2), new GUIContent("Next\nLevel", "View scores for next level"))) {
			currLevelSelection += 1;
			if (currLevelSelection >= ProfileManager.levelNames.Count) currLevelSelection -= 1;
			
			RefreshCache(viewingGlobalScores);
		}
		GUI.enabled = guiEnabled;
		
		GUI.EndGroup();
	#endregion Draw background box
		
		const float butWidth = 250;
		const float butHeight = 50;
		GUI.enabled = true;
		
		bool guiBack = false;
		// Escape works like the BACK button; any event carrying that key code counts.
		if (Event.current.keyCode==(KeyCode.Escape)) {
  			guiBack = true;
  		}
		
		if (guiBack || GUI.Button(new Rect(centerX - butWidth * 0.5f, Screen.height * 0.8f, butWidth, butHeight), new GUIContent("BACK", "Go back to Main Menu"))) {
			// loads mainmenu
			Application.LoadLevel("Menus");
		}
		
		GUI.skin = prev;
	}
	
	/// <summary>
	/// type 1, 2 and 3 fetch ranks, names and scores; any other value returns at once without
	/// touching the flags. While a request runs, enableGlobalScores is false, which locks the
	/// toggle and level buttons.
	/// </summary>
	IEnumerator GetScores(string level, int type) {
		if (type > 3 || type < 1) yield break;
		
		enableGlobalScores = false;
		// The level name is escaped before it goes into the query string.
		string post_url = highscoreURL + "?level=" + WWW.EscapeURL(level) + "&type=" + type;
		Debug.Log("Post url: " + post_url);
		
		// Post the URL to the site and create a download object to get the result.
		WWW hs_get = new WWW(post_url);
		yield return hs_get; // Wait until the download is done
		
		// An error always lands in the names column, whatever the type, so a names response
		// arriving later replaces it.
		if(hs_get.error != null) {
			cachedNames = "There was an error getting the high score: " + hs_get.error;
			print(cachedNames);
			// The error counts as this column's answer, so the last request still turns the display on.
			columnLoaded[type - 1] = true;
		}
		else {
			switch(type) {
				case 1:
					// Empty responses get placeholder text, so no column shows as blank.
					cachedRanking = hs_get.text.TrimEnd();
					if (cachedRanking.Length == 0) {
						cachedRanking = "0.";
					}
					columnLoaded[0] = true;
					break;
				case 2:
					cachedNames = hs_get.text.TrimEnd();
					if (cachedNames.Length == 0) {
						cachedNames = "(No players found)";
					}
					columnLoaded[1] = true;
					break;
				case 3:
					cachedScores = hs_get.text.TrimEnd();
					if (cachedScores.Length == 0) {
						cachedScores = "(Unavailable)";
					}
					columnLoaded[2] = true;
					break;
				default:
					cachedNames = "Wrong type (" + type + ") was given internally";
					break;
				
			}
		}
		
		// Only the request that completes the set turns the buttons and the display back on.
		if (columnLoaded[0] && columnLoaded[1] && columnLoaded[2]) {
			enableGlobalScores = true;
			readyToDisplayText = true;
		}
	}
}
