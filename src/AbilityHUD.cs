using UnityEngine;

/// <summary>
/// This class acts as a base HUD class for all abilities.
/// </summary>
public abstract class AbilityHUD : MonoBehaviour {

    public Vector2 tilePosition; // relative position in the hud.
    public Texture image;
    public float tileSize;
    protected bool m_showOnScreen;

    protected bool m_isVisible; // is this ability hud element visible? if not visible, don't bother to update the timings.

    protected float scale; // either size or lerp size

    protected abstract void OnEnable();

    protected abstract void OnDisable();

    // initialize members here...
	private void Start () 
    {
        m_showOnScreen = true;
        m_isVisible = true;
	}

    // update this class
    protected virtual void Update()
    {
        // When the level ends, only this component is destroyed. The rest of the GameObject stays.
        if (GameManager.instance.IsGameLevelEnded()) // if game level has ended, stop.
        {
            Destroy(this);
        }
    }

    // hides the display if it is false, shows it if it is true from chagning m_isVisible's value.
    protected virtual void ToggleDrawVisible(bool isVisible)
    {
        m_isVisible = isVisible;
    }

    // manages the HUD to let the user know whether that particular ability is on or off
    protected virtual void ToggleOnOff(bool showOnScreen)
    {
        m_showOnScreen = showOnScreen;
        
        if (m_showOnScreen)
        {
            // A pop effect: scale grows to 16 over one second and then Shrink eases it back to 0.
            // SetScale and Shrink are invoked by name through iTween.
            iTween.ValueTo(gameObject, iTween.Hash("delay", 0,
            "from", scale,
            "to", 16,
            "time", 1f,
            "onUpdate", "SetScale",
            "easeType", iTween.EaseType.easeOutCirc,
            "onComplete","Shrink"
            ));
        }
    }

    private void SetScale(float enlarge)
    {
        scale = enlarge;
    }

    protected virtual void Shrink()
    {
        iTween.ValueTo(gameObject, iTween.Hash("delay", 0f,
        "from", scale,
        "to", 0,
        "time", 1f,
        "onUpdate", "SetScale",
        "easeType", iTween.EaseType.easeOutCirc
        ));
    }

    // GUI is managed here.
    private void OnGUI()
    {
        if (GameManager.instance.isGamePaused)
        {
            return; // do not draw lights if game is paused!
        }

        if (!m_isVisible) // do not draw if is not visible
        {
            return;
        }

        // change alpha value of color to represent if on or off.
        Color oldColor = GUI.color;
        // An ability that is off is drawn at a quarter of full opacity, not hidden.
        float alpha = 1;
        if(!m_showOnScreen)
        {
            alpha = 0.25f;
        }

        GUI.color = new Color(oldColor.r, oldColor.g, oldColor.b, alpha);

        GUI.DrawTexture(new Rect(tilePosition.x, tilePosition.y, tileSize, tileSize), image);

        GUI.color = oldColor;
    }
}
