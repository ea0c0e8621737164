/*
 * Runs a timed reflection shield. While it is active, enemy bullets near the player become player
 * bullets; a cooldown follows before it can be used again. SetAbilityOn starts the shield, either
 * from the "Ability" input polled in Update or from another caller. Update counts the active time
 * down and the cooldown up, both in the single abilityTimer field. OnGUI draws a pulsing HUD glow.
 * Transit crossfades that glow between blue (ready), yellow (active) and red (cooling) through
 * iTween callbacks, and progress goes out through Messenger broadcasts that need no listener.
 */
using UnityEngine;
using System.Xml.Serialization;


public class DamageReflection : MonoBehaviour {

	public GameObject player;
	public float repelRadius = 5.0f;
	public float abilityDuration = 5.0f;
	
	/// <summary>
	/// False only during the cooldown; SetAbilityOn (outside passive mode) and the reflection loop
	/// in Update both need it true.
	/// </summary>
	private bool isReady = true;
	public float cooldownTime = 300.0f;
	private bool isAbilityTriggered = false;	
	/// <summary>
	/// Seconds of shield left while active (counting down from abilityDuration), or seconds of
	/// cooldown elapsed while not ready (counting up from zero).
	/// </summary>
	private float abilityTimer = 0.0f;


	public bool isPassiveModeOn = false;
	
	public bool turnOnParticleEffects = true;
	public GameObject particleObject;
	public GameObject particleObjectShield;
	public GameObject particleCollidedObject;
	private Color originalStartColor;
	private GameObject instance;
	private GameObject instanceShield;

    /// <summary>
    /// Alpha of the pulsing glow; the pulse formula keeps it between 0.25 and 0.5, and Transit uses
    /// it as the crossfade start and end.
    /// </summary>
    private float sinValue = 0.5f;
    private Texture2D iconReflect;
    private Texture2D iconGlowBlue;
    private Texture2D iconGlowRed;
    private Texture2D iconGlowYellow;
    private float elapsedTime = 0.0f;

    public AudioClip m_reflectSound1;
    public AudioClip m_reflectSound2;

    private float alphaAppearing = 1.0f;
    private float alphaDisappearing = 0.5f;

    private Texture2D appearing;
    private Texture2D disappearing;

    /// <summary>
    /// Set by the StartTransition callback and cleared by WhenTransitDoneReset, both from the tween
    /// that Transit starts; while true, OnGUI pauses the pulse and uses the tweened alpha.
    /// </summary>
    private bool transiting = false;
	
    void SetSinValue(float sin)
    {
        this.sinValue = sin;
    }

    void WhenTransitDoneReset()
    {
        transiting = false;
    }

    void SetAlphaAppear(float t)
    {
        alphaAppearing = t;
    }

    void SetAlphaDisappear(float t)
    {
        alphaDisappearing = t;
    }
	/// <summary>
	/// Draws the outgoing glow, then the incoming glow, then the icon on top, so during a crossfade
	/// the two glows blend under an unchanged icon.
	/// </summary>
	void OnGUI() {
		if (GameManager.instance.isGamePaused)
			return;
		
		// && binds tighter than ||, so this returns when the level has ended with a status other
		// than LEVELNA, or when the level has not started.
		if (GameManager.instance.IsGameLevelEnded ()
			&& GameManager.instance.GetGameLevelStatus () != GameManager.GAMELEVELSTATUS.LEVELNA
				|| !GameManager.instance.IsLevelStarted ())
			return;

		if (Event.current.type == EventType.Repaint)
		{
            Color colorThisFrame = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			if (this.isReady && this.isAbilityTriggered && !this.transiting) {
                
                // The pulse speeds up as the shield runs out. With abilityDuration 5 and 5 s left,
                // stageTime is 1 and elapsedTime grows 0.3 per second; under 3 s left, stageTime
                // is fixed at 0.2, giving 1.5 per second and also avoiding a division by zero at
                // the end.
                float stageTime = abilityTimer / this.abilityDuration;
                if (abilityTimer < 3.0f)
                    stageTime = 0.2f;
                this.elapsedTime += Time.deltaTime * (1.0f / stageTime) * 0.3f;
                this.sinValue = 0.25f * Mathf.Sin(this.elapsedTime * Mathf.PI) + 0.5f;
                // The sine gives 0.25 to 0.75; capping at 0.5 holds the upper half of each cycle
                // flat at 0.5.
                this.sinValue = Mathf.Min(0.5f, this.sinValue);
                colorThisFrame.a = this.sinValue;
            }
            // Lays the HUD out on a 1024x768 reference screen scaled to the real resolution, so
            // every rectangle below uses those fixed units.
            GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / 1024f, Screen.height / 768f), new Vector2(0f, 0f));
            colorThisFrame.a = this.alphaDisappearing;
            // Bottom-aligned at x 40 of the reference screen, with the tint alpha from the
            // fading-out tween.
            Graphics.DrawTexture(new Rect(40.0f, 768 - disappearing.height, disappearing.width, disappearing.height), disappearing, new Rect(0, 0, 1, 1), 0, 0, 0, 0, colorThisFrame);
            colorThisFrame.a = this.sinValue;
            if (this.transiting)
            {
                colorThisFrame.a = this.alphaAppearing;
            }
            Graphics.DrawTexture(new Rect(40.0f, 768 - appearing.height, appearing.width, appearing.height), appearing, new Rect(0, 0, 1, 1), 0, 0, 0, 0, colorThisFrame);
            
            Graphics.DrawTexture(new Rect(55.0f, 768 - iconReflect.height, iconReflect.width, iconReflect.height), iconReflect, new Rect(0, 0, 1, 1), 0, 0, 0, 0);
            
		}
	}

	/// <summary>
	/// Loads the HUD textures, picks the player and the prefabs, and creates the two effect objects
	/// hidden; both glow slots start on blue, the ready state.
	/// </summary>
	void Start () {


        iconReflect = Resources.Load("HUD/reflectoricon") as Texture2D;
        iconGlowBlue = Resources.Load("HUD/glowblue") as Texture2D;
        iconGlowRed = Resources.Load("HUD/glowred") as Texture2D;
        iconGlowYellow = Resources.Load("HUD/glowyellow") as Texture2D;
        appearing = iconGlowBlue;
        disappearing = iconGlowBlue;
		if(player == null)
		{
			player = this.gameObject;
			if(player == null)
			{
				Debug.LogWarning("The impossible has happened");
				player = GameObject.FindGameObjectWithTag ("Player");
				if(player == null) 
				{
					Debug.LogWarning("Player object not found! Ability will not work!");
				}
			}
		}

		if(particleObject == null) {
			Debug.Log("Particle gameobject for ability reflection is missing! Loading backup..");
			particleObject = (GameObject)Resources.Load("DamageReflection", typeof(GameObject));
			if(particleObject == null) {
				Debug.LogError("Please attach a particle object, DamageReflection.prefab, to the DamageReflection.cs script!");
			}
		}
		// Created once and only toggled afterwards; Update moves it to follow this object each
		// frame.
		instance = (GameObject) Instantiate(particleObject, player.transform.position, player.transform.rotation);
		instance.transform.localRotation = Quaternion.AngleAxis(290, Vector3.up);
		instance.SetActive(false);
		




        instanceShield = (GameObject)Instantiate(particleObjectShield, player.transform.position, player.transform.rotation);
        instanceShield.SetActive(false);
		if(particleCollidedObject == null) {
			particleCollidedObject = (GameObject)Resources.Load("ReflectionShockwave", typeof(GameObject));
			if(particleCollidedObject == null) {
				Debug.LogError("Please attach a particle object, ReflectionShockwave.prefab, to the DamageReflection.cs script!");
			}
			
		}

		// Saved so every activation can restore full colour after the previous one's fade-out
		// tween lowered the alpha.
		originalStartColor = instanceShield.renderer.material.GetColor("_Color");
		Debug.Log(originalStartColor.ToString());
	}

	// Update is called once per frame
	void Update () {

		if(InputController.GetButton("Ability")) {
			this.SetAbilityOn();
		}

		
		float deltaTime = Time.deltaTime;
		
		// Both effects track this object 2.5 units up, not player, even when player was assigned
		// separately.
		if(instance != null)
			instance.transform.position = this.gameObject.transform.position + new Vector3(0.0f, 2.5f, 0.0f);
		if(instanceShield != null)
            instanceShield.transform.position = this.gameObject.transform.position + new Vector3(0.0f, 2.5f, 0.0f);
		
		if( isReady) {
			if(isAbilityTriggered) {
				
				abilityTimer -= deltaTime;
				// On expiry the timer is zeroed so the cooldown branch counts up from zero; the
				// bullet scan below still runs this one frame.
				if(abilityTimer < 0.0f)	{
					Debug.Log("Disabling ability.");
					
					abilityTimer = 0.0f;
					isAbilityTriggered = false;
					isReady = false;
					if(instance != null)
						instance.SetActive(false);
					if (instanceShield != null)
						instanceShield.SetActive(false);
                    Transit(iconGlowYellow, iconGlowRed);
					// The cooldown branch adds to abilityTimer from zero until it reaches
					// cooldownTime.
					abilityTimer = 0.0f;
				}



				// Distance is measured from player. A reflected bullet is retagged "PlayerBullet",
				// so later frames' searches skip it and each bullet is reflected at most once.
				GameObject[] enemyBullets = 
					GameObject.FindGameObjectsWithTag("EnemyBullet");
				foreach(GameObject enemyBullet in enemyBullets ) {
					float distance = Vector3.Distance(enemyBullet.transform.position, player.transform.position);
					if(distance <= repelRadius) {
						float val = UnityEngine.Random.value;
						if(val > 0.5f)
						{
							AudioSource.PlayClipAtPoint(m_reflectSound2, transform.position);
						}
						else
						{
							AudioSource.PlayClipAtPoint(m_reflectSound1, transform.position);
						}
						
						// Bullets with an eMissile component only change sides; they get no push
						// and no shockwave.
						if (enemyBullet.GetComponent<eMissile>()) {
							enemyBullet.tag = "PlayerBullet";
							enemyBullet.layer = LayerMask.NameToLayer("Player Weapon");
						}
						else {
                            GameObject ob = (GameObject)Instantiate(particleCollidedObject, enemyBullet.transform.position, player.transform.rotation);
							DestroyObject(ob, 3f);


                            // Points from the player to the bullet, flattened and scaled by 100: a
                            // bullet 2 units along x and 1 along z from the player gets force
                            // (200, 0, 100).
                            Vector3 force = -(player.transform.position- enemyBullet.transform.position);
							force.y = 0;
							force.x *= 100;
							force.z *= 100;
							enemyBullet.rigidbody.AddForce(force);
							
							force.Normalize();
							enemyBullet.transform.position = new Vector3(
								enemyBullet.transform.position.x, 
								enemyBullet.transform.position.y, 
								enemyBullet.transform.position.z);
							enemyBullet.tag = "PlayerBullet";
							enemyBullet.layer = LayerMask.NameToLayer("Player Weapon");
						}
					}
				}
			}
		}
		else {
		
			//cooldown
			abilityTimer += deltaTime;
			// Sends elapsed and total cooldown every frame so a HUD can show progress.
			Messenger <float, float> .Broadcast("reflection ability hud time left", abilityTimer, cooldownTime, MessengerMode.DONT_REQUIRE_LISTENER);
			if(abilityTimer >= cooldownTime) {
				//Restore reflection ability
				isReady = true;
				// Primes the timer to a full duration so the next activation starts with the whole
				// shield time.
				abilityTimer = abilityDuration;
				Messenger<bool>.Broadcast("reflection ability hud update", true, MessengerMode.DONT_REQUIRE_LISTENER);
                Transit(iconGlowRed, iconGlowBlue);
			}
		}	
	}
    void StartTransition()
    {
        transiting = true;
    }

	/// <summary>
	/// Starts a 0.35 s linear crossfade from fromTexture to toTexture; both tweens share the name
	/// "reflectglow", so the stop call cancels any crossfade still running.
	/// </summary>
	void Transit(Texture2D fromTexture, Texture2D toTexture)
	{
        iTween.StopByName(this.gameObject, "reflectglow");
        disappearing = fromTexture;
        appearing = toTexture;
        // Fades the outgoing glow from the current pulse alpha to zero; only this tween raises and
        // clears transiting.
        iTween.ValueTo(this.gameObject, iTween.Hash("delay", 0,
            "from", sinValue,
            "to", 0.0f,
            "onUpdate", "SetAlphaDisappear",
            "time", 0.35f,
            "easeType", iTween.EaseType.linear,
            "name", "reflectglow",
            "onstart", "StartTransition",
            "oncomplete", "WhenTransitDoneReset"));

        // Fades the incoming glow up to the pulse alpha taken when Transit was called.
        iTween.ValueTo(this.gameObject, iTween.Hash("delay", 0,
                                        "from", 0.0f,
                                        "to", sinValue,
                                        "onUpdate", "SetAlphaAppear",
                                        "time", 0.35f,
                                        "easeType", iTween.EaseType.linear,
                                        "name", "reflectglow"));
	}
	/// <summary>
	/// Called by the fade-out colour tween from SetAbilityOn with each interpolated colour; writes
	/// _TintColor on the particle instance and _Color on the shield.
	/// </summary>
	void UpdateColor(Color newColor)
	{
		if(instance != null)
			instance.renderer.material.SetColor("_TintColor", newColor);
		if(instanceShield != null)
			instanceShield.renderer.material.SetColor("_Color", newColor);
	}

	public void SetAbilityOn(){
		// Passive mode skips the ready check, broadcasts, effects and glow change; each call only
		// re-arms the timer to a full duration.
		if(isPassiveModeOn) {
			isAbilityTriggered = true;
			abilityTimer = abilityDuration;
		}
		else if( isReady && !isAbilityTriggered) {
			Debug.Log ("DR enabled");
			isAbilityTriggered = true;
			Messenger<bool>.Broadcast("reflection ability hud update", false, MessengerMode.DONT_REQUIRE_LISTENER);
			Messenger <float, float> .Broadcast("reflection ability hud time left", 0.0f, cooldownTime, MessengerMode.DONT_REQUIRE_LISTENER);
			abilityTimer = abilityDuration;
			
			if(turnOnParticleEffects) {
				particleObject.transform.position = player.transform.position;
				if(instance != null) {
					instance.renderer.material.SetColor("_TintColor", originalStartColor);
					instance.SetActive(true);
				}
				if(instanceShield != null) {
					instanceShield.renderer.material.SetColor("_Color", originalStartColor);
					instanceShield.SetActive(true);
				}

                if (instance && instanceShield)
                {
                    // Fades alpha to zero over the last 2 s: with abilityDuration 5, the fade
                    // waits 3 s and ends at 5 s; durations under 2 s start at once.
                    iTween.ValueTo(this.gameObject, iTween.Hash("delay", Mathf.Max(0, this.abilityDuration - 2.0f),
                        "from", originalStartColor,
                        "to", new Color(originalStartColor.r, originalStartColor.g, originalStartColor.b, 0.0f),
                        "onUpdate", "UpdateColor",
                        "time", 2.0f,
                        "easeType", iTween.EaseType.easeOutQuad));
                }
				
			}
            // Restarts the pulse phase so each activation begins at the same point of the sine.
            this.elapsedTime = 0.0f;
            Transit(iconGlowBlue, iconGlowYellow);
		}
	}
	
	public bool IsAbilityReady() {
		return isReady;
	}
	
	public void SetPassiveMode(bool isPassive) {
		isPassiveModeOn = isPassive;
	}
}
