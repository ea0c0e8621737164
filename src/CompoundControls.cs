/*
 * Static immediate-mode GUI helpers that build composite widgets from styles looked up by name in
 * the active GUI.skin: label sliders, tooltips, window title banners, shadowed labels, framed
 * images, separators, toggles, radio lists and inset buttons. Most text helpers copy their styles
 * and pass through DoTextWithShadow, which draws the text twice, offset and recoloured, to fake a
 * drop shadow. The static DoButton draws a clickable area inset 13 pixels inside its rectangle and
 * lays shadowed text over the whole rectangle. CustomButton and SingleButton wrap it and track
 * hover over the same inset area with a four-state machine that UpdateGUI advances one step per
 * call. The drawing methods call GUI functions and read Event.current, so they belong in OnGUI.
 */
using UnityEngine;

public class CompoundControls : MonoBehaviour
{
    static public AudioClip hover;
    static public AudioClip click;
    #region Labels/Meters
    //labels and meters
    static public float LabelSlider(Rect screenRect, float sliderValue, float sliderMaxValue, string labelText)
    {
        // Label and slider are the same size: the slider goes in a copy of screenRect moved right
        // by its own width, so a rect at x 10 and width 100 puts the slider at x 110. The returned
        // slider value runs from 0 to sliderMaxValue.
        GUI.Label(screenRect, labelText);
        screenRect.x += screenRect.width;
        sliderValue = GUI.HorizontalSlider(screenRect, sliderValue, 0.0f, sliderMaxValue);

        return sliderValue;
    }
	
	/// <summary>
	/// The label fills screenRect using a copy of the skin's labelsimple style with the given
	/// alignment, so the shared skin is not changed. The slider keeps the rect's height, starts
	/// sliderOffsetX to the right, is sliderWidth wide and sits 5 pixels lower.
	/// </summary>
	static public float SimpleLabelSlider(Rect screenRect, string labelText, TextAnchor ta, float sliderOffsetX, float sliderWidth, float sliderValue, float sliderMaxValue)
	{
		GUIStyle style0 = new GUIStyle(GUI.skin.GetStyle("labelsimple")); 
        style0.alignment = ta;
		
        GUI.Label(screenRect, labelText, style0);
        screenRect.x += sliderOffsetX;
		screenRect.width = sliderWidth;
		screenRect.y += 5;
        sliderValue = GUI.HorizontalSlider(screenRect, sliderValue, 0.0f, sliderMaxValue);
		
		return sliderValue;
	}

    /// <summary>
    /// Draws GUI.tooltip, the tooltip of the control under the mouse as set by controls drawn
    /// earlier in this pass, in a 200 by 40 box at the cursor. With no skin given it returns
    /// without drawing.
    /// </summary>
    static public void ShowTooltips(GUISkin customTooltipSkin)
    {
        if (customTooltipSkin == null)
        {
            return;
        }

        Vector3 mousePos = Input.mousePosition;
        // Input.mousePosition counts y up from the bottom of the screen while GUI rects count down
        // from the top, so y is flipped: on a 768-pixel-high screen a mouse y of 700 becomes 68.
        mousePos[1] = Screen.height - mousePos[1];
        GUIStyle tooltipStyle = new GUIStyle(customTooltipSkin.GetStyle("tooltip"));
        GUI.Label(new Rect(mousePos[0], mousePos[1], 200, 40), GUI.tooltip, tooltipStyle);
    }
    #endregion

    #region Window Dressing
    /// <summary>
    /// Draws in the coordinates of the current group or window: only winRect.width is used and its
    /// position is ignored. Layers go back to front: a background inset 36 pixels on each side, the
    /// title text across the full width at y 56, four shadow-style copies drawn after and so over
    /// the text, then an overlay inset 37 pixels. A 400-wide window gets a 328-wide background and
    /// a 326-wide overlay.
    /// </summary>
    static public void DoWindowTitle(Rect winRect, string text)
    {
        // Draw Background
        Vector2 bgPos = new Vector2(36, 15);
        float bgWidth = winRect.width - (2 * bgPos.x);
        float bgHeight = 91;

        Rect bgRect = new Rect(bgPos.x, bgPos.y, bgWidth, bgHeight);
        GUI.Label(bgRect, string.Empty, "windowTitleBackground");

        //draw text such that to emulate shadow text
        Vector2 textPos = new Vector2(0, 56);
        Vector2 textPosShadow_BL = new Vector2(2, 53);
        Vector2 textPosShadow_BR = new Vector2(-3, 57);
        Vector2 textPosShadow_TL = new Vector2(1, 55);
        Vector2 textPosShadow_TR = new Vector2(4, 53);
        Vector2 textWidthHeight = new Vector2(winRect.width, 29);

        // Draw Text
        GUI.Label(new Rect(textPos.x, textPos.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitle");


        // Draw Text Fake Shadow
        GUI.Label(new Rect(textPosShadow_BL.x, textPosShadow_BL.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_BR.x, textPosShadow_BR.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_TL.x, textPosShadow_TL.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_TR.x, textPosShadow_TR.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");


        // Draw overlay
        Vector2 overlayPos = new Vector2(37, 41);
        float overlayWidth = winRect.width - (2 * overlayPos.x);
        float overlayHeight = 55;

        Rect overlayRect = new Rect(overlayPos.x, overlayPos.y, overlayWidth, overlayHeight);
        GUI.Label(overlayRect, string.Empty, "windowTitleOverlay");
    }

    /// <summary>
    /// Same layout as DoWindowTitle, but every rect is moved by winRect.x and winRect.y, for
    /// drawing where coordinates are absolute rather than inside a group; a window at (100, 50)
    /// gets its background at (136, 65).
    /// </summary>
    static public void DoWindowTitleSimple(Rect winRect, string text)
    {
        // Draw Background
        Vector2 bgPos = new Vector2(36, 15);
        float bgWidth = winRect.width - (2 * bgPos.x);
        float bgHeight = 91;

        Rect bgRect = new Rect(winRect.x + bgPos.x, winRect.y + bgPos.y, bgWidth, bgHeight);
        GUI.Label(bgRect, string.Empty, "windowTitleBackground");

        //draw text such that to emulate shadow text
        Vector2 textPos = new Vector2(winRect.x + 0, winRect.y + 56);
        Vector2 textPosShadow_BL = new Vector2(winRect.x + 2, winRect.y + 53);
        Vector2 textPosShadow_BR = new Vector2(winRect.x + -3, winRect.y + 57);
        Vector2 textPosShadow_TL = new Vector2(winRect.x + 1, winRect.y + 55);
        Vector2 textPosShadow_TR = new Vector2(winRect.x + 4, winRect.y + 53);
        Vector2 textWidthHeight = new Vector2(winRect.width, 29);

        // Draw Text
        GUI.Label(new Rect(textPos.x, textPos.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitle");


        // Draw Text Fake Shadow
        GUI.Label(new Rect(textPosShadow_BL.x, textPosShadow_BL.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_BR.x, textPosShadow_BR.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_TL.x, textPosShadow_TL.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");
        GUI.Label(new Rect(textPosShadow_TR.x, textPosShadow_TR.y, textWidthHeight.x, textWidthHeight.y), text, "windowTitleShadow");


        // Draw overlay
        Vector2 overlayPos = new Vector2(37, 41);
        float overlayWidth = winRect.width - (2 * overlayPos.x);
        float overlayHeight = 55;

        Rect overlayRect = new Rect(winRect.x + overlayPos.x, winRect.y + overlayPos.y, overlayWidth, overlayHeight);
        GUI.Label(overlayRect, string.Empty, "windowTitleOverlay");
    }

        #region Label
    // <dirty helpers>
    static public void DoLabel(Rect r, string text)
    {
        // Each label helper copies its skin styles before changing them, so the shared skin keeps
        // its settings. Only the shadow colour is taken from labelTextShadow; DoTextWithShadow
        // draws both passes with txtStyle, the shadow one pixel right and one down.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("label"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
    static public void DoLabelColor(Rect r, string text, Color fontcolor)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("label"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));

        // The colour is set on the copy and then passed on as the foreground colour.
        txtStyle.normal.textColor = fontcolor;

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
    
    static public void DoLabelColorAndSize(Rect r, string text, Color fontcolor, int fontSize)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("label"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));

        txtStyle.fontSize = fontSize;
        shadowStyle.fontSize = fontSize;

        // With word wrap off the text stays on one line whatever the width of r.
        txtStyle.wordWrap = false;
        shadowStyle.wordWrap = false;

        txtStyle.normal.textColor = fontcolor;

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
    static public void DoLabelColorAndSizeAndPosition(Rect r, string text, Color fontcolor, int fontSize, TextAnchor anchor)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("label"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));

        txtStyle.fontSize = fontSize;
        shadowStyle.fontSize = fontSize;

        txtStyle.wordWrap = false;
        shadowStyle.wordWrap = false;

        // The anchor places the text inside r, for example MiddleCenter centres it both ways.
        txtStyle.alignment = anchor;
        shadowStyle.alignment = anchor;

        txtStyle.normal.textColor = fontcolor;

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
	
	static public void DoLabelSimple(Rect r, string text, TextAnchor ta)
    {
        // Same steps as DoLabel, but starting from the labelsimple style with a caller-chosen
        // alignment.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("labelsimple"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));
        txtStyle.alignment = ta;
        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
    
	static public void DoLabelPlain(Rect r, string text, TextAnchor ta)
    {
        // Same steps as DoLabelSimple, starting from the labelplain style.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("labelplain"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));
        txtStyle.alignment = ta;
        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }

    static public void DoLabelSimpleColorAndSizeAndPosition(Rect r, string text, Color fontcolor, int fontSize, TextAnchor anchor)
    {
        // Same steps as DoLabelColorAndSizeAndPosition, starting from labelsimple instead of
        // label.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("labelsimple"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("labelTextShadow"));

        txtStyle.fontSize = fontSize;
        shadowStyle.fontSize = fontSize;

        txtStyle.wordWrap = false;
        shadowStyle.wordWrap = false;

        txtStyle.alignment = anchor;
        shadowStyle.alignment = anchor;

        txtStyle.normal.textColor = fontcolor;

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
    }
        #endregion

        #region Image
    static public void DoImage(Vector2 offset, Texture2D imageTexture)
    {
        // The frame is 8 pixels larger than the texture each way, leaving a 4-pixel border: a 64
        // by 64 texture gets a 72 by 72 frame at offset and is drawn at (4, 4) inside it.
        // imageTexture must not be null, since its size is read first.
        Vector2 backgroundSize = new Vector2(imageTexture.width + 8.0f, imageTexture.height + 8.0f);

        // The group makes the frame and texture rects relative to offset.
        GUI.BeginGroup(new Rect(offset.x, offset.y, backgroundSize.x, backgroundSize.y));

        GUI.Label(new Rect(0.0f, 0.0f, backgroundSize.x, backgroundSize.y), string.Empty, "imageFrame");
        GUI.DrawTexture(new Rect(4.0f, 4.0f, imageTexture.width, imageTexture.height), imageTexture);

        GUI.EndGroup();
    }
        #endregion

    /// <summary>
    /// Fakes a drop shadow by drawing the content twice with one style: first in shadowColor at
    /// rect moved by direction, then in txtColor at the original rect, so the text lands on top.
    /// The style object passed in is changed in place and ends with its normal text colour set to
    /// txtColor; the callers here pass fresh copies, so the skin is unchanged. rect is a struct, so
    /// the caller's rect is not moved.
    /// </summary>
    static public void DoTextWithShadow(Rect rect, GUIContent content, GUIStyle style, Color txtColor, Color shadowColor, Vector2 direction)
    {
        GUIStyle originalStyle = new GUIStyle(style);

        // draw shadow first
        style.normal.textColor = shadowColor;
        // shift a bit
        rect.x += direction.x;
        rect.y += direction.y;
        GUI.Label(rect, content, style);
        // draw text
        style.normal.textColor = txtColor;
        // shift back
        rect.x = rect.x - direction.x;
        rect.y = rect.y - direction.y;
        // draw again
        GUI.Label(rect, content, style);

        style = originalStyle;
    }
    static public void DoTextStyle1(Rect r, string text)
    {
        // Colours come from the textStyle1 and textStyle1Shadow skin styles, with the shadow 2
        // pixels right and 1 down.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("textStyle1"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("textStyle1Shadow"));

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(2.0f, 1.0f));
    }
    static public void DoTextStyle2(Rect r, string text)
    {
        // Same as DoTextStyle1 with the textStyle2 pair.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("textStyle2"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("textStyle2Shadow"));

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(2.0f, 1.0f));
    }

        #region Seperator
    static public void DoSeparator(Vector2 offset)
    {
        // A fixed 340 by 16 separator, drawn as an empty label in the separator style.
        Vector2 separatorSize = new Vector2(340.0f, 16.0f);

        GUI.Label(new Rect(offset.x, offset.y, separatorSize.x, separatorSize.y), string.Empty, "separator");
    }
        #endregion

        #region Toggle
    /// <summary>
    /// Returns the new toggle state, so callers keep it as x = DoToggle(pos, x, text). A 349 by 146
    /// group at offset holds a 32 by 32 checkbox at its corner and shadowed text 39 pixels right
    /// and 2 down, 278 by 32.
    /// </summary>
    static public bool DoToggle(Vector2 offset, bool toggle, string text)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("toggleText"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("toggleTextShadow"));

        Vector2 backgroundSize = new Vector2(349.0f, 146.0f);
        Vector2 toggleSize = new Vector2(32.0f, 32.0f);
        Vector2 togglePos = new Vector2(0.0f, 0.0f);
        Vector2 textSize = new Vector2(278.0f, 32.0f);
        Vector2 textPos = new Vector2(39.0f, 2.0f);

        GUI.BeginGroup(new Rect(offset.x, offset.y, backgroundSize.x, backgroundSize.y));

        toggle = GUI.Toggle(new Rect(togglePos.x, togglePos.y, toggleSize.x, toggleSize.y), toggle, string.Empty);
        DoTextWithShadow(new Rect(textPos.x, textPos.y, textSize.x, textSize.y), new GUIContent(text), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(2.0f, 1.0f));

        GUI.EndGroup();

        return toggle;
    }
        #endregion
        #region ToggleList 
    static public int ToggleList(Rect offset, int selected, string[] items)
    {
        // Radio-button list returning the index to keep selected. selected is first clamped to
        // 0..items.Length-1, so 7 with five items becomes 4 and -2 becomes 0; with an empty array
        // a negative value comes back as 0 and any other as -1.
        selected = selected < 0 ? 0 : selected >= items.Length ? items.Length - 1 : selected;
        GUIStyle toggleStyle = new GUIStyle(GUI.skin.GetStyle("radioToggle"));
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("toggleText"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("toggleTextShadow"));

        // Row size comes from the radioToggle style's fixed width and height, cut to whole pixels.
        int toggleHeight = (int)toggleStyle.fixedHeight;
        int toggleWidth = (int)toggleStyle.fixedWidth;

        // Group height is toggleHeight times the item count plus one more toggleHeight, while rows
        // step toggleHeight + 8 apart: with a height of 30 and three items the group is 120 high
        // and rows start at 0, 38 and 76.
        GUI.BeginGroup(new Rect(offset.x,
                                offset.y,
                                offset.width,
                                (toggleHeight * items.Length) + toggleHeight));
        GUILayout.BeginVertical();
        float yOffset = 0;
        float xOffsetText = 37.0f;

        for (int i = 0; i < items.Length; ++i)
        {
            // Only the selected row is drawn on. Clicking another row makes its Toggle return true
            // and selects it; clicking the selected row returns false and changes nothing, so one
            // row stays selected.
            bool result = GUI.Toggle(new Rect(0,
                                       yOffset,
                                       toggleWidth,
                                       toggleHeight),
                                       selected == i, string.Empty, toggleStyle);
            // Text sits 37 pixels right of the toggle column and 3 pixels lower, filling the rest
            // of offset.width.
            DoTextWithShadow(new Rect(xOffsetText, yOffset + 3, offset.width - xOffsetText, toggleHeight), new GUIContent(items[i]), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
            if (result) selected = i;
            yOffset += toggleHeight + 8;
        }

        GUILayout.EndVertical();
        GUI.EndGroup();

        return selected;
    }

    // same as ToggleList, for use inside a group that is already offset
    static public int ToggleListNoGroup(Rect offset, int selected, string[] items)
    {
        // Only offset.width is used here; rows start at (0, 0) of the current group, so the
        // caller's group decides where the list appears. Clamping, spacing and selection match
        // ToggleList.
        selected = selected < 0 ? 0 : selected >= items.Length ? items.Length - 1 : selected;
        GUIStyle toggleStyle = new GUIStyle(GUI.skin.GetStyle("radioToggle"));
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("toggleText"));
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("toggleTextShadow"));

        int toggleHeight = (int)toggleStyle.fixedHeight;
        int toggleWidth = (int)toggleStyle.fixedWidth;

        GUILayout.BeginVertical();
        float yOffset = 0;
        float xOffsetText = 37.0f;

        for (int i = 0; i < items.Length; ++i)
        {
            bool result = GUI.Toggle(new Rect(0,
                                       yOffset,
                                       toggleWidth,
                                       toggleHeight),
                                       selected == i, string.Empty, toggleStyle);
            DoTextWithShadow(new Rect(xOffsetText, yOffset + 3, offset.width - xOffsetText, toggleHeight), new GUIContent(items[i]), txtStyle, txtStyle.normal.textColor, shadowStyle.normal.textColor, new Vector2(1.0f, 1.0f));
            if (result) selected = i;
            yOffset += toggleHeight + 8;
        }

        GUILayout.EndVertical();

        return selected;
    }
        #endregion
    static public void DoTextContainerTitle(Rect r, string text)
    {
        // Container title and body text take their shadow colour from the same style's hover text
        // colour instead of a separate shadow style, offset 2 right and 1 down.
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("textContainerTitle"));

        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, txtStyle.hover.textColor, new Vector2(2.0f, 1.0f));
    }
    static public void DoTextContainerText(Rect r, string text)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("textContainerText"));
        DoTextWithShadow(r, new GUIContent(text), txtStyle, txtStyle.normal.textColor, txtStyle.hover.textColor, new Vector2(2.0f, 1.0f));
    }

        #region Button

    /// <summary>
    /// Keeps its rect relative to its parent, tracks hover through BUTTONSTATE and draws through
    /// the static DoButton. HoverWindowOffset moves only the hover test, not the drawing.
    /// </summary>
    public class CustomButton //class should contain relative coordinates as it may be a subset of a groupbox
    {
        /// <summary>
        /// ONENTER and ONEXIT each last for exactly one UpdateGUI call, so a caller reading
        /// btnState after UpdateGUI sees them as one-shot enter and leave events; NA and ONHOVER
        /// persist.
        /// </summary>
        public enum BUTTONSTATE //buttons will always start out as NA, which is the default state
        {
            NA,
            ONHOVER,
            ONENTER,
            ONEXIT
        }
        /// <summary>
        /// Shared by all instances, so each new button gets the next id, starting at 0.
        /// </summary>
        static int idCount = 0;

        Rect r; //should be shifted accordingly for drawing
        public GUIContent content;
        int id; //used for keeping track of things
        /// <summary>
        /// Position at construction; SetRect leaves it alone, so GetPosOriginal still returns it
        /// after the button moves.
        /// </summary>
        Vector2 originalPos;
        /// <summary>
        /// Zero until HoverWindowOffset is called.
        /// </summary>
        Vector2 windowOffset;
        public bool isEnabled = true;

        public CustomButton(Rect r, GUIContent content)
        {
            btnState = BUTTONSTATE.NA;
            this.r = r;
            this.content = content;
            id = idCount++;
            isEnabled = true;
            originalPos = new Vector2(r.x, r.y);
        }

        public BUTTONSTATE btnState { get; private set; } //keep track of LAST seen state

        public string GetText()
        {
            return content.text;
        }

        public void HoverWindowOffset(Vector2 winOffset)
        {
            windowOffset = winOffset;
        }

        /// <summary>
        /// Advances the hover state one step per call. The hit area is r inset 13 pixels on every
        /// side, the same area DoButton gives its clickable GUI.Button, moved by windowOffset: r
        /// (0, 0, 200, 80) with no offset tests (13, 13, 174, 54). OnGUI runs once per GUI event,
        /// often several times a frame, so the one-call states can pass within one frame.
        /// </summary>
        public void UpdateGUI()
        {
            bool isMouseOver = false;

            //first determine if mouse is within me
            if (new Rect(windowOffset.x + r.x + 13, windowOffset.y + r.y + 13, r.width - 26, r.height - 26).Contains(Event.current.mousePosition))
            {
                isMouseOver = true;
            }

            // NA goes to ONENTER when the mouse is over; ONENTER goes to ONHOVER on the next call
            // whatever the mouse does; ONHOVER goes to ONEXIT once the mouse leaves; ONEXIT
            // returns to NA on the next call. A brief pass over the button still yields ONENTER,
            // ONHOVER, ONEXIT.
            switch (btnState)
            {
                case BUTTONSTATE.NA:
                    if (isMouseOver)
                    {
                        btnState = BUTTONSTATE.ONENTER;
                    }
                    break;
                case BUTTONSTATE.ONENTER:
                    btnState = BUTTONSTATE.ONHOVER;
                    break;
                case BUTTONSTATE.ONHOVER:
                    if (!isMouseOver)
                    {
                        btnState = BUTTONSTATE.ONEXIT;
                    }
                    break;
                case BUTTONSTATE.ONEXIT:
                    btnState = BUTTONSTATE.NA;
                    break;
            }
        }

        public void SetRect(Rect rr)
        {
            this.r = rr;
        }

        public void SetContent(GUIContent content)
        {
            this.content = content;
        }

        public float GetWidth()
        {
            return r.width;
        }

        public float GetHeight()
        {
            return r.height;
        }

        public Vector2 GetPos()
        {
            return new Vector2(r.x, r.y);
        }

        public Vector2 GetPosOriginal()
        {
            return originalPos;
        }


        public int getid()
        {
            return id;
        }

        public bool DoButton()
        {
            // Draws at r without windowOffset; true on the pass the button is clicked.
            return CompoundControls.DoButton(r, content);
        }
    }

    /// <summary>
    /// Like CustomButton without window offset or id, plus sounds: the hover clip plays through its
    /// AudioSource when the mouse enters, the clicked clip when DoButton reports a click.
    /// </summary>
    public class SingleButton
    {     
        private Rect r;
        public GUIContent content;

        private Vector2 originalPos;
        private AudioSource audio;
        private AudioClip hover;
        private AudioClip clicked;
        public bool isEnabled = true;

        public SingleButton(Rect r, GUIContent content)
        {
            btnState = BUTTONSTATE.NA;
            this.r = r;
            this.content = content;
            // Starts disabled, overriding the field's initial true, so no sound plays until
            // SetEnabled(true).
            this.isEnabled = false;
            originalPos = new Vector2(r.x, r.y);
        }

        public enum BUTTONSTATE //buttons will always start out as NA, which is the default state
        {
            NA,
            ONHOVER,
            ONENTER,
            ONEXIT
        }

        public BUTTONSTATE btnState { get; private set; } //keep track of LAST seen state

        public void SetPos(Vector2 p)
        {
            // Keeps width and height and does not change the original position.
            this.r = new Rect(p.x, p.y, r.width, r.height);
        }

        public void SetAudioSource(AudioSource a)
        {
            this.audio = a;
        }

        public void SetAudioHover(AudioClip a)
        {
            this.hover = a;
        }

        public void SetAudioClicked(AudioClip a)
        {
            this.clicked = a;
        }

        public void UpdateGUI()
        {
            bool isMouseOver = false;

            //first determine if mouse is within me
            if (new Rect(r.x + 13, r.y + 13, r.width - 26, r.height - 26).Contains(Event.current.mousePosition))
            {
                isMouseOver = true;
            }

            switch (btnState)
            {
                case BUTTONSTATE.NA:
                    if (isMouseOver)
                    {
                        btnState = BUTTONSTATE.ONENTER;
                        // Plays only on the NA to ONENTER step, so once per entry, and only when
                        // both this button and the GUI are enabled. SetAudioSource must have been
                        // called first, since audio is used directly.
                        if (isEnabled && GUI.enabled)
                        {
                            Debug.Log("PLAYING HOVER SOUND FOR PAUSE MENU");
                            audio.PlayOneShot(hover);
                        }
                    }
                    break;
                case BUTTONSTATE.ONENTER:
                    btnState = BUTTONSTATE.ONHOVER;
                    break;
                case BUTTONSTATE.ONHOVER:
                    if (!isMouseOver)
                    {
                        btnState = BUTTONSTATE.ONEXIT;
                    }
                    break;
                case BUTTONSTATE.ONEXIT:
                    btnState = BUTTONSTATE.NA;
                    break;
            }
        }

        public void SetEnabled(bool e)
        {
            this.isEnabled = e;
        }

        public void SetRect(Rect r)
        {
            this.r = r;
        }

        public void SetContent(GUIContent content)
        {
            this.content = content;
        }

        public float GetWidth()
        {
            return r.width;
        }

        public float GetHeight()
        {
            return r.height;
        }

        public Vector2 GetPos()
        {
            return new Vector2(r.x, r.y);
        }

        public Vector2 GetPosOriginal()
        {
            return originalPos;
        }

        public bool DoButton()
        {
            if (CompoundControls.DoButton(r, content))
            {
                // The click sound needs only isEnabled, not GUI.enabled; the return value depends
                // on neither.
                if (isEnabled)
                {
                    Debug.Log("playing clicked pause sound");
                    audio.PlayOneShot(clicked);                
                }
                return true;
            }           
            return false;
        }
    }

    /// <summary>
    /// The clickable GUI.Button is r inset 13 pixels on each side with no text; content is then
    /// drawn as shadowed text over the whole of r. Returns GUI.Button's result, true on the pass
    /// the inner area is clicked.
    /// </summary>
    static public bool DoButton(Rect r, GUIContent content)
    {
        GUIStyle txtStyle = new GUIStyle(GUI.skin.GetStyle("buttonText"));
        GUIStyle txtStyleBackup = new GUIStyle(txtStyle); // backup of the text style
        GUIStyle shadowStyle = new GUIStyle(GUI.skin.GetStyle("buttonTextShadow"));
            
        Rect defaultText    = new Rect(0.0f, 0.0f, r.width, r.height);
        Rect defaultScaled  = new Rect(13.0f, 13.0f, (r.width - (26.0f)), (r.height - (26.0f)));
            
        // Inside the group, rects and Event.current.mousePosition are relative to r, so the inset
        // rect and the mouse test below line up.
        GUI.BeginGroup(r);
        bool pressed = GUI.Button(defaultScaled, string.Empty);

        Color txtColor, shadowColor;
        
        // button event check for text color
        // color order NORMAL, HOVER, ACTIVE
        
        if (defaultScaled.Contains(Event.current.mousePosition) && Input.GetMouseButton(0))
        {
            txtColor    = txtStyle.active.textColor;
            shadowColor = shadowStyle.active.textColor;
        }
        else if (defaultScaled.Contains(Event.current.mousePosition))
        {
            txtColor    = txtStyle.hover.textColor;
            shadowColor = shadowStyle.hover.textColor;
        }
        else
        {
            txtColor    = txtStyle.normal.textColor;
            shadowColor = shadowStyle.normal.textColor;
        }

        // The shadow falls 1 pixel straight down.
        Vector2 shadowDirection = new Vector2(0.0f, 1.0f);
        
        // A disabled GUI shows the normal colours whatever the mouse does.
        if( ! GUI.enabled )
        {
            txtColor    = txtStyle.normal.textColor;
            shadowColor = shadowStyle.normal.textColor;
        }
            
        DoTextWithShadow(defaultText, content, txtStyle, txtColor, shadowColor, shadowDirection);

        GUI.EndGroup();
        
        #region Button Text Color Switcher
        // Resets the copy's normal text colour from the backup, as DoTextWithShadow left it set to
        // txtColor.
        txtStyle.normal.textColor = txtStyleBackup.normal.textColor;
        #endregion

        return pressed;
    }
        #endregion
    #endregion
}
