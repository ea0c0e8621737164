using UnityEngine; 
using System.Collections;

/// <summary>
/// Player health with a HUD bar, three colour glows that crossfade by health fraction, hit and heal
/// colour flashes, and debug keys F12, F11 and F10.
/// </summary>
public class PlayerHP : MonoBehaviour {

	public int maxHp;
	public int hp;
	
	public float flashTime;
	public int num_flashes;
	public bool invulnerable = false;
	
	public Color[] materials;
	
	private Texture2D iconHealth;
	private Texture2D iconGlowBlue;
	private Texture2D iconGlowYellow;
	private Texture2D iconGlowRed;
	
	private float elapsedTime = 0f;
	
	//health bar
	private int maxBarHealth;//Maximum length of health bar texture;
	private int currBarHealth;//The length of the health bar texture by current time
	private int lastCurrHealth;//Last monitored health value, for tracking health changes
	private int supposedBarHealth; //Supposed health length based on player's current health
	private bool died;
	//health bar


	// Use this for initialization
	void Start () {
		iconGlowBlue = Resources.Load("HUD/healthglowblue") as Texture2D;
		iconGlowYellow = Resources.Load("HUD/healthglowyellow") as Texture2D;
		iconGlowRed = Resources.Load("HUD/healthglowred") as Texture2D;
		iconHealth = Resources.Load ("HUD/healthbar") as Texture2D;
		
		supposedBarHealth = maxHp;
		// Bar units equal hp units, so the bar value and hp share one scale; OnGUI converts it to
		// pixels.
		maxBarHealth = maxHp;
		hp = maxHp;
		
		// These overwrite whatever the inspector set.
		flashTime = 0.02f;
		num_flashes = 2;
		
		// One above maxHp, so the first Update sees a change and fills the bar; otherwise
		// currBarHealth stays 0 and the bar draws empty until the first hit.
		lastCurrHealth = maxHp + 1;
	}
	
	void OnGUI()
	{
		// The HUD is hidden while paused, before the level starts, and after it ends with any
		// status other than LEVELNA.
		if( MonoSingleton<GameManager>.instance.isGamePaused ||
		   (MonoSingleton<GameManager>.instance.IsGameLevelEnded() && 
		    (MonoSingleton<GameManager>.instance.GetGameLevelStatus() != GameManager.GAMELEVELSTATUS.LEVELNA)) ||
		   !MonoSingleton<GameManager>.instance.IsLevelStarted() )
		{
			return;
		}
		
		// Drawing only on Repaint keeps the red pulse's elapsedTime from advancing on every other
		// GUI event in the frame.
		if(Event.current.type.Equals(EventType.Repaint))
		{
		
			//health bar
			
			Matrix4x4 cachedMatrix = GUI.matrix;
	        // Everything below is laid out in a 1024x768 space scaled about the top centre, so y =
	        // 768 is the screen bottom.
	        GUIUtility.ScaleAroundPivot( new Vector2(Screen.width / 1024f, Screen.height / 768f), new Vector2(Screen.width * 0.5f, 0) );
	 
	         //Calcuating main health bar texture orientation
		     float texRatio = (float)iconHealth.width/(float)maxHp;
		     // Pixel width of the bar, e.g. a 400-pixel texture with maxHp 100 and currBarHealth
		     // 45 gives 180.
		     float currBarTexLength = texRatio * currBarHealth;
		
		     //Calculate blue glow variable
		     float hpRatio = (float)hp / (float)maxHp;
		     
		     Color guiColor = GUI.color;
		     float opacity = 0f;
		     float max = 0.7f;
		     float minBoundary = 0.4f;//inclusive (lower bound), exclusive (upper bound)
		     float maxBoundary = 0.7f;//inclusive (lower bound), exclusive (upper bound)
		     // Blue is full at 70% health and up, and fades linearly to 0 at 40%, e.g. 55% gives
		     // 0.5.
		     if(hpRatio >= max)
		     {
		     	opacity = 1;
		     }
		     else if(hpRatio >= minBoundary && hpRatio <= maxBoundary)
		     {
		     	opacity = (hpRatio - minBoundary)/(maxBoundary - minBoundary);
		     }

		     Color newColor = new Color(guiColor.r,guiColor.g,guiColor.b,opacity);
		     GUI.color =  newColor;
		     //draw
		     GUI.DrawTexture(new Rect(Screen.width * 0.5f - iconGlowBlue.width*0.5f, 768-iconGlowBlue.height, 
	                           		iconGlowBlue.width, iconGlowBlue.height), iconGlowBlue, ScaleMode.ScaleToFit, true);
		     GUI.color = guiColor;
		     	
		     //Calculate yellow glow
		     Color guiColor2 = GUI.color;
		     float opacity2 = 0f;
		     float middle1 = 0.3f;//inclusive (lower bound), exclusive (upper bound)
		     float middle2 = 0.5f;//inclusive (lower bound), exclusive (upper bound)
		     float min2 = 0.2f;//inclusive (lower bound), exclusive (upper bound)
		     float maxBorder2 = 0.3f;//inclusive (lower bound), exclusive (upper bound)
		     float minBorder2 = 0.4f;//inclusive (lower bound), exclusive (upper bound)
		     float end2 = 0.7f;//inclusive (lower bound), exclusive (upper bound)
		     // The first matching branch wins: full from 30% to 50%, rising from 0 at 20%. The
		     // fade branch only applies above 50%, starting near 0.67 and reaching 0 at 70%.
		     if(hpRatio >= middle1 && hpRatio <= middle2)
		     {
		     	opacity2 = 1;
		     }
		     else if(hpRatio >= min2 && hpRatio <= maxBorder2)
		     {
		     	opacity2 = (hpRatio - min2)/(maxBorder2 - min2);
		     }
		     else if(hpRatio >= minBorder2 && hpRatio <= end2)
		     {
		     	opacity2 = 1 - ((hpRatio - minBorder2)/(end2 - minBorder2));
		     }
		     
		     Color newColor2 = new Color(guiColor2.r,guiColor2.g,guiColor2.b,opacity2);
		     GUI.color =  newColor2;
		     //draw
		     GUI.DrawTexture(new Rect(Screen.width * 0.5f - iconGlowYellow.width*0.5f, 768-iconGlowYellow.height, 
	                           		iconGlowYellow.width, iconGlowYellow.height), iconGlowYellow, ScaleMode.ScaleToFit, true);
		     GUI.color = guiColor2;
		     
		     
		     	
		     float glowRedSize = 0; 
		     //Calculate red glow variable
			 Color guiColor3 = GUI.color;
		     float opacity3 = 0f;
		     // Below 20% red pulses between 0.75 and 1.25 alpha; elapsedTime grows 1.5 per second,
		     // so one sine cycle takes about 1.33 s.
		     if(hpRatio < 0.2f)
		     {
		     	float cycleSecond = 0.2f;
		     	elapsedTime += Time.deltaTime * (1/cycleSecond) * 0.3f ;
		     	opacity3 = 1;
		     	glowRedSize = 0.25f * Mathf.Sin(elapsedTime * Mathf.PI);
		     	opacity3 += glowRedSize;
		     }
		     else if(hpRatio >= 0.2f && hpRatio <= 0.4f)
		     {
		     	// Between 20% and 40% red fades from 1 to 0, e.g. 30% gives 0.5.
		     	opacity3 = 1 - (hpRatio - 0.2f)/(0.4f - 0.2f);
		     }
		     
		     Color newColor3 = new Color(guiColor3.r,guiColor3.g,guiColor3.b,opacity3);
		     GUI.color =  newColor3;
		     //draw
		     GUI.DrawTexture(new Rect(Screen.width * 0.5f - iconGlowRed.width*0.5f, 768-iconGlowRed.height, 
	                           		iconGlowRed.width, iconGlowRed.height), iconGlowRed, ScaleMode.ScaleToFit, true);
		     GUI.color = guiColor3;
		     
		     
	         //Calcuating main health bar texture orientation
		     GUI.DrawTexture(new Rect(Screen.width * 0.5f - iconHealth.width*0.5f - currBarTexLength/2 + currBarTexLength/2, 768-iconHealth.height-5f, 
	            				currBarTexLength, iconHealth.height), iconHealth, ScaleMode.StretchToFill, false);
	         
	         //Reset the GUI matrix to the way it was initially before using it to scale the screen
	         GUI.matrix = cachedMatrix;
	         
	         
	         // for HP farming demo
 			 GUIUtility.ScaleAroundPivot( new Vector2(Screen.width / 1024f, Screen.height / 768f), new Vector2(Screen.width * 0.5f, Screen.height) );
 			
		     // Shown while the F10 debug toggle is on.
		     if(invulnerable)
		     {
			     GUIStyle style = new GUIStyle();
				 style.alignment = TextAnchor.MiddleCenter;
				 style.fontSize = 20;
				 style.normal.textColor = new Color (1.0f, 1.0f, 1.0f);
				 GUI.Label(new Rect( Screen.width*0.5f-50, Screen.height-iconHealth.height-3, 100, iconHealth.height), "God Mode",style);
		     }
		     
	         //health bar ends
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		
		if(InputController.GetKeyDown(KeyCode.F12))
		{
			// Debug damage of 45% of maxHp, truncated, e.g. 45 for maxHp 100.
			Hit( (int)(0.45f * maxHp) );
		}
		
		if(InputController.GetKeyDown(KeyCode.F11))
		{
			Hit( (int)(0.05f * maxHp) );
		}
		
		if(InputController.GetKeyDown(KeyCode.F10))
		{
			invulnerable = !invulnerable;
		}
		
		// monitors health value changes and update health bar status
		int currHealth = hp;
		int maxHealth = maxHp;
		// The tween starts from the previous target, not the value currently shown, so a hit
		// mid-tween jumps the bar to where the last tween was heading.
		if(currHealth >= 0 && currHealth != lastCurrHealth)
		{
			currBarHealth = supposedBarHealth;
			// e.g. hp 45 of 100 with maxBarHealth 100 gives 45.
			supposedBarHealth = (int)((float)currHealth/(float)maxHealth*maxBarHealth);//uses player's health value to calculate the supposed transition bar value
			// Unity objects test false once destroyed, so no tween starts on a dead component.
			if(this)
			{
				iTween.EaseType type = iTween.EaseType.easeInOutBack;
				// Drops, including the first-frame fill, bounce; rises ease with overshoot.
				if(lastCurrHealth > currHealth)
				{
					type = iTween.EaseType.easeOutBounce;
				}
				// iTween calls UpdateHealthValue by name, so renaming it stops the bar moving with
				// no compile error.
				iTween.ValueTo(gameObject, iTween.Hash("delay", 0, 
												   	 "from", currBarHealth, 
												   	 "to", supposedBarHealth,
												   	 "time", 0.4f,
												   	 "onUpdate", "UpdateHealthValue",
												   	 "easeType", type));
			}
			lastCurrHealth = currHealth;
		}
		// done
	}
	
	
	/// <summary>
	/// Clamped to 0..maxBarHealth because back easing overshoots its end values.
	/// </summary>
	private void UpdateHealthValue(int barLength)
	{
		currBarHealth = barLength;
		//This is meant to adjust the health value because of accuracy errors.
		if(currBarHealth < 0)
		{
			currBarHealth = 0;
		}
		else if(currBarHealth > maxBarHealth)
		{
			currBarHealth = maxBarHealth;
		}
	}
	
	
	/// <summary>
	/// Damage is ignored while invulnerable, before the level starts and after it ends; hp never
	/// goes below 0.
	/// </summary>
	void Hit(int damage)
	{
		if(!invulnerable &&
		   (!MonoSingleton<GameManager>.instance.IsGameLevelEnded() &&
		   MonoSingleton<GameManager>.instance.IsLevelStarted()))
		{
			// Assumes a Character_Controls component on the same object.
			Character_Controls controls = this.GetComponent<Character_Controls>();
			controls.isHit = true;//we use this to disable the aiming of the weapon when we're getting damage
	
			hp -= damage;
			if(hp < 0)
			{
				hp = 0;
			}
			StartCoroutine( Flash(true) );//flash in red to signal that the player's been damaged
			
			//game over
			if(hp <= 0 && !died)
			{
				// Runs once: died stays set, so further hits at zero hp send no second loss.
				Messenger.Broadcast("game state level lost");
				gameObject.BroadcastMessage("HealthZero", SendMessageOptions.DontRequireReceiver);//tell all player scripts that you're dead
				died = true;
				
				GameManager.InputEnabled = false;
			}
		}
	}
	
	/// <summary>
	/// Heal has no level or invulnerability check. Any excess becomes score, e.g. hp 90 healed by
	/// 25 with maxHp 100 sends AddScore(15) and sets hp to 100.
	/// </summary>
	void Heal(int HealAmount)
	{
		// Restarts the red pulse at sin 0, full opacity, the next time health drops below 20%.
		elapsedTime = 0f;
		hp +=HealAmount;
		StartCoroutine( Flash(false) ); 
		
		if(hp > maxHp)
		{
			gameObject.SendMessage("AddScore", hp - maxHp);
			hp = maxHp;
		}
	}
	
	void SetInvulnerable(bool state)
	{
		invulnerable = state;
	}
	
	
	public int GetCurrentHp()
	{
		return hp;
	}
	
	/// <summary>
	/// materials needs at least three entries: 0 normal, 1 damage, 2 heal. A flash lasts flashTime
	/// × (1 + 2 × num_flashes), 0.1 s with the Start values, and always ends on materials[0].
	/// </summary>
	IEnumerator Flash(bool isDamaged)
	{
		if(isDamaged)
		{
			renderer.material.color = materials[1];
			yield return new WaitForSeconds(flashTime);
			renderer.material.color = materials[0];
		
			int i = 0;
			while(i < num_flashes)
			{
				yield return new WaitForSeconds(flashTime);
				renderer.material.color = materials[1];
				yield return new WaitForSeconds(flashTime);
				renderer.material.color = materials[0];
				i++;
			}
		}
		//for healing the player
		else
		{
			renderer.material.color = materials[2];
			yield return new WaitForSeconds(flashTime);
			renderer.material.color = materials[0];
		
			int i = 0;
			while(i < num_flashes)
			{
				yield return new WaitForSeconds(flashTime);
				renderer.material.color = materials[2];
				yield return new WaitForSeconds(flashTime);
				renderer.material.color = materials[0];
				i++;
			}
		}
	}

	
}
