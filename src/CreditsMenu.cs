/*
 * Draws a centred credits panel in OnGUI on a GUI scaled from a 1024 by 768 layout, with a Back
 * button or Escape loading the Menus scene; ExecuteInEditMode makes it draw in the editor too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CreditsMenu : MonoBehaviour
{
    public GUISkin    guiSkin;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    void OnGUI()
	{
		float _dialogWidth   = Screen.width * 0.5f;
		float _dialogHeight  = Screen.height * 0.5f;
		
		float _centerX       = Screen.width * 0.5f;
		float _centerY       = Screen.height * 0.5f;
		
		// Scales all GUI drawing by the screen size over 1024 by 768, around the screen centre: on
		// 2048 by 1536 everything is drawn twice as large.
		GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024.0f, Screen.height / 768.0f), new Vector2(_centerX, _centerY));
		
		// The caller's enabled flag and skin are saved here and restored below so this menu leaves
		// them as it found them.
		bool    gui_enabled			= GUI.enabled;
		GUISkin gui_original_skin	= GUI.skin;
		
		GUI.skin				    = guiSkin;
		GUI.enabled				    = true;
		
		float window_width			= Screen.width * 0.5f;
		// Height uses the 768 layout height, 537.6 units, while width is half the real screen
		// width; the group is centred and then raised 50 units.
		float window_height			= 768.0f * 0.7f;
		
		GUI.BeginGroup (new Rect((_centerX - (window_width  * 0.5f)), (_centerY - ((window_height   * 0.5f) + 50)),  window_width, window_height));

			// The leading newlines push the box title down.
			GUI.Box (new Rect (0, 0, window_width, window_height), "\n\nCredits");
        
            // FindStyle returns the skin's own style, so turning on word wrap changes it for
            // everything using this skin.
            GUIStyle labelWrappedStyle		= guiSkin.FindStyle ("label");
            labelWrappedStyle.wordWrap		= true;
        
            float label_width				= window_width * 0.8f;
            float label_height				= window_height * 0.8f;

            GUI.Label(new Rect((window_width * 0.5f) - (label_width * 0.5f), 70.0f, label_width, label_height), 
                new GUIContent("President\n" +
                            "Alex Morgan\n\n" +
                            "Dean\n" +
                            "Jordan Lee\n\n" +
                            "Instructor\n" +
                            "Sam Carter\n\n\n" +
                            "Technical Director\n" +
                            "Chris Dale\n\n" +
                            "Game Designer, Producer\n" +
                            "Pat Quinn\n\n" +
                            "Programmer\n" +
                            "Robin Hale\n"+
                            "Taylor Brooks\n"+
                            "Casey Reed\n"+
                            "Jamie Fox\n\n" +
                            "All content [C] 2013 Northwind Academy, all rights reserved."), labelWrappedStyle);

            // Restored before the Back button is drawn, so the button uses the caller's enabled
            // state.
            GUI.enabled = gui_enabled;
		GUI.EndGroup ();
		
		float menubutton_width	= 250;
		float menubutton_height = 50;

        bool goBack = false;
        // Any event whose key code is Escape counts, key down or key up, and acts like clicking
        // Back.
        if (Event.current.keyCode == KeyCode.Escape) goBack = true;
		
        // The button is centred at y 614.4, that is 768 × 0.8, in the scaled layout.
        if(goBack || GUI.Button (new Rect (_centerX - (menubutton_width * 0.5f), (768.0f * 0.8f), menubutton_width, menubutton_height), new GUIContent("BACK", "Go back to Main Menu")))
		{
			Application.LoadLevel("Menus");           
		}
		
		// apply gui attributes
		GUI.skin = gui_original_skin;
	}
}
