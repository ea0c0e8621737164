using UnityEngine;

/// <summary>
/// This class acts as a HUD extension class for the black hole HUD.
/// </summary>
public class BlackHoleHUD : AbilityHUD {

    float abilityTimer = 10.0f; // shows how much timer is left until ability is recharged.
    float cooldownTime = 10.0f; // shows the total amount of cooldown until ability is recharged.
	
    // initialize members here...
	void Start () 
    {
        // The base Start is private and is hidden by this one, so m_isVisible stays at its default
        // of false until a visible message arrives.
        m_showOnScreen = true;
        
	}

	// update members here...
	void Update () {
		
	}

    protected override void OnEnable()
    {
        Messenger<bool>.AddListener("blackhole ability hud update", ToggleOnOff);
        Messenger<float, float>.AddListener("blackhole ability hud time left", UpdateTimeLeft);
        Messenger<bool>.AddListener("blackhole ability hud visible", ToggleDrawVisible);
    }

    protected override void OnDisable()
    {
        Messenger<bool>.RemoveListener("blackhole ability hud update", ToggleOnOff);
        Messenger<float, float>.RemoveListener("blackhole ability hud time left", UpdateTimeLeft);
        Messenger<bool>.RemoveListener("blackhole ability hud visible", ToggleDrawVisible);
    }

    // updates the time left until the cooldown until the ability is ready again
    private void UpdateTimeLeft(float timeLeft, float rechargeTime)
    {
        // timeLeft is clamped to the range 0 to rechargeTime, so the fill ratio below stays
        // between 0 and 1.
        if (timeLeft < 0)
        {
            timeLeft = 0;
        }
        if (timeLeft > rechargeTime)
        {
            timeLeft = rechargeTime;
        }
        abilityTimer = timeLeft;
        cooldownTime = rechargeTime;
    }

    // shows whether the ability is on or off.
    private void ToggleOnOff(bool showOnScreen)
    {
        base.ToggleOnOff(showOnScreen);
    }

    // hides the display if it is false, shows it if it is true from chagning m_isVisible's value.
    private void ToggleDrawVisible(bool isVisible)
    {
        base.ToggleDrawVisible(isVisible);
    }
    
    /// <summary>
    /// This private OnGUI hides the base OnGUI. Pausing does not hide this HUD, and it applies its
    /// own alpha and matrix.
    /// </summary>
    private void OnGUI()
    {
        if(!m_isVisible) // do not draw if is not visible
        {
            return;
        }
        // Graphics.DrawTexture only works during the Repaint event, so the other GUI events are
        // skipped.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            // only draws the ability icon when the level has not ended
            if (!GameManager.instance.IsGameLevelEnded())
            {
                float alpha = 1;
                if (!m_showOnScreen)
                {
                    alpha = 0.2f;
                }
                Color fillColor = new Color(1,1,1, alpha);

                // A cooldownTime of 0 makes this ratio NaN or infinite. With the default values of
                // 10 and 10, the ratio is 1, a full bar.
                float ratio = abilityTimer / cooldownTime;
                

                // width of the filled part shows how far the ability has recharged.
                float percentWidth = (tileSize + scale) * ratio;

                if (InputController.GetKeyDown(KeyCode.Q))
                {
                    fillColor = new Color(1, 1, 1, 1);
                }

                int guiWidth = 1024;
                int guiHeight = 768;

                // to fit any resolution we are going to scale the GUI...
                Matrix4x4 matrix = GUI.matrix;// backup our matrix to restore after scaling

                // figure out difference between current and default
                Matrix4x4 scaledMatrix = Matrix4x4.TRS(Vector3.zero,
                                            Quaternion.identity,
                                            new Vector3((1.0f * Screen.width) / (float)guiWidth,
                                                        (1.0f * Screen.height) / (float)guiHeight,
                                                        1f)
                                            );

                GUI.matrix = scaledMatrix;

                Graphics.DrawTexture(new Rect(tilePosition.x, tilePosition.y, tileSize + scale, tileSize + scale), image, new Rect(0, 0, 1, 1), 0, 0, 0, 0, new Color(1, 1, 1, 0.2f));
                // The source rect's width matches the ratio, so the texture is cropped rather than
                // squashed inside the partial bar.
                Graphics.DrawTexture(new Rect(tilePosition.x, tilePosition.y, percentWidth, tileSize + scale), image, new Rect(0, 0, ratio, 1), 0, 0, 0, 0, fillColor);

                // put back old matrix
                GUI.matrix = matrix;
            }
        }
    }
}
