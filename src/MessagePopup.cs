/*
 * Flashes messageText in a centred box after the player enters this trigger. ResetPlay arms it.
 * Update then alternates between showing it for timeToShowText and hiding it for
 * timeBetweenEachFlash, counting each show until numberOfTimesToShowText is reached. OnGUI draws
 * only while the popup is armed and in its visible phase. Without triggerRepeat,
 * hasBeenActivatedBefore blocks any later restart.
 */
using UnityEngine;

public class MessagePopup : MonoBehaviour {

	public float timeBetweenEachFlash = 1.3f;
	public float timeToShowText = 3.5f;
	public int numberOfTimesToShowText = 5;

	public string messageText = "Hello";
	
	public bool showPopupFirst = true;
	public GUISkin guiSkin;
	
	public bool triggerRepeat = false;
	private bool hasBeenActivatedBefore = false;
	private bool triggerMessagePopup = false;
	
	
	private bool draw = false;
	private float timer = 0.0f;
	private int numOfCyclesCompleted = 0;
	
	private int timesShown = 0;
	
	// Use this for initialization
	void Start() {
	
	}
	
	void ResetPlay() {
		timesShown = 0;
		triggerMessagePopup = true;
		// showPopupFirst picks whether the cycle opens with the text visible or with a hidden gap.
		if (showPopupFirst) {
			timer = timeToShowText;
			draw = true;
		}
		else {
			timer = timeBetweenEachFlash;
			draw = false;
		}
	}
	
	// Update is called once per frame
	void Update() {
		if (!triggerMessagePopup) return;
		
		if (!triggerRepeat && numOfCyclesCompleted > 0) {
			Debug.Log("This message \"" + messageText + "\" has played before, ignoring.");
			triggerMessagePopup = false;
			return;
		}
		
		timer -= Time.deltaTime;
		if (draw) {
			if (timer <= 0) {
				draw = false;
				timer = timeBetweenEachFlash;
				
				timesShown++;
				// A show counts when its visible phase ends: with the defaults and the text shown
				// first, the fifth show ends after 5 × 3.5 + 4 × 1.3 = 22.7 s.
				if (timesShown >= numberOfTimesToShowText) {
					triggerMessagePopup = false;
				}
			}
		}
		else {
			if (timer <= 0) {
				draw = true;
				timer = timeToShowText;
			}
		}
	}
	
	private void OnGUI() {
		GUISkin prev = GUI.skin;
		GUI.skin = guiSkin;
		
		if (triggerMessagePopup && draw) {
			float screenWidth = Screen.width;
			float screenHeight = Screen.height;
			
			GUIStyle boxStyle = new GUIStyle(guiSkin.box);
			boxStyle.alignment = TextAnchor.MiddleCenter;
			// The skin must be set and hold a style named "labelplain".
			GUIStyle pureTextStyle = new GUIStyle(guiSkin.GetStyle("labelplain"));
			pureTextStyle.alignment = TextAnchor.MiddleCenter;
			
			GUIUtility.ScaleAroundPivot(new Vector2(Screen.width/1024f, Screen.height/768f), new Vector2(Screen.width * 0.5f,Screen.height * 0.5f));
			
			GUIContent c = new GUIContent(messageText);
			Vector2 textSize = pureTextStyle.CalcSize(c);
			float textMargin = 25;
			// Text width plus 50 of margin plus 100, capped at 70% of the scaled 1024-wide screen
			// with word wrap. For example, 300 of text gives 450.
			float guiWidth = textSize.x + textMargin + textMargin + 100;
			if (guiWidth > 1024f * 0.7f) {
				pureTextStyle.wordWrap = true;
				guiWidth = 1024f * 0.7f;
			}
			
			const float minHeight = 200;
			float textHeight = textSize.y * 1.5f;
			// Height is 1.5 times the text height, at least 200.
			float guiHeight = Mathf.Max(textHeight,minHeight);
			
			// The horizontal centre is the pivot of the scaling, so the box stays centred; its top
			// sits at 200 minus half the text height.
			Rect r = new Rect(screenWidth * 0.5f - guiWidth * 0.5f, 200 - textSize.y *0.5f, guiWidth, guiHeight);
			
			GUI.Box(r, string.Empty, boxStyle);
			GUI.BeginGroup(r);
			
			// The label covers the middle 70% of the box and the full box height.
			GUI.Label(new Rect(guiWidth * 0.5f - guiWidth * 0.7f * 0.5f, 0, guiWidth * 0.7f, r.height), c, pureTextStyle);
			
			GUI.EndGroup();
		}
		
		GUI.skin = prev;
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject.tag == "Player") {
			
			Debug.Log("MessagePopup Triggered: " + messageText);
			if (hasBeenActivatedBefore == false) {
				ResetPlay();
				// With triggerRepeat the flag stays false, so each entry starts the popup again.
				hasBeenActivatedBefore = triggerRepeat ? false : true;
			}
		}
	}
}
