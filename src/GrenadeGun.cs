/*
 * Launches grenades toward the mouse on the Grenade button, limited by ammo and a cooldown, and
 * draws a HUD panel with a glow, an icon and the ammo count. Boosts and ammo pickups arrive as
 * Messenger events registered while enabled. A boost raises the multiplier given to each new
 * grenade, adds ammo and lasts a window that Update counts down to Unboost. The glow is red when
 * empty, blue when armed and yellow while boosted, and Transit cross-fades between them with
 * iTween.
 */
using UnityEngine;

public class GrenadeGun : Weapon {
	
	public GameObject grenade;
	public int ammo;
	/// <summary>
	/// Seconds after a throw before the next one is accepted; delayTimer counts it down.
	/// </summary>
	public float delay = 5f;
	
	private float timer;
	private float delayTimer;

	public Texture2D imgGrenade;
	public Vector2 currentPos = new Vector2(150, 170);
	
	private bool isBoostEnabled = false;
	private float boostTimer = 1.0f;
	private float boostTimerOriginal = 1.0f;
	public float multiplier = 1f;
	
	public GUISkin guiSkin;
	
	//glowing and transition
	Texture2D iconGrenade;
	Texture2D iconGlowBlue;
	Texture2D iconGlowRed;
	Texture2D iconGlowYellow;
	
	/// <summary>
	/// Current pulse value of the boost glow, kept in the range 0.25 to 0.75. Transit fades out
	/// from it so the swap starts at the visible alpha.
	/// </summary>
	float sinValue = 0.5f;
	
	GUISkin mySkin;
	
	float elapsedTime = 0f; //for sin
	
	/// <summary>
	/// Extra font size in points, driven by the grenadefontsize tween from 0 up to 16 and back.
	/// </summary>
	int tweenSize = 0;
	bool startAmmoTween = false;
	int lastAddedAmount = 0;
	
	//for transision
	bool transiting = false;
	
	/// <summary>
	/// Alphas of the two stacked glow layers. Transit crossfades them, and the boost pulse
	/// overwrites alphaAppearing.
	/// </summary>
	float alphaAppearing = 0.0f;
	float alphaDisappearing = 0.5f;
	
	Texture2D appearing;
	Texture2D disappearing;

	// Use this for initialization
	void Start () {

		if(imgGrenade == null) {
			imgGrenade = Resources.Load("question") as Texture2D;
		}
		
		mySkin = Resources.Load("customSpaceDSkin") as GUISkin;
		
		iconGlowBlue = Resources.Load("HUD/glowblue") as Texture2D;
		iconGlowRed = Resources.Load("HUD/glowred") as Texture2D;
		iconGlowYellow = Resources.Load("HUD/glowyellow") as Texture2D;
		
		iconGrenade = Resources.Load("HUD/grenadeicon") as Texture2D;
		
		appearing = iconGlowBlue;
		disappearing = iconGlowBlue;
		// An empty launcher starts with the red glow instead of blue.
		if(ammo == 0) {
			appearing = iconGlowRed;
			disappearing = iconGlowRed;
		}
	}
	
	void BoostUpdate() {
		if(!isBoostEnabled) {
			return;
		}
		
		boostTimer -= Time.deltaTime;
		if(boostTimer < 0f) {
			Unboost ();
		}
	}
	
	void SetScale(int enlarge) {
		tweenSize = enlarge;
	}
	
	void Shrink(){
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "from", tweenSize, "to", 0, "time", 1f, "onUpdate", "SetScale", "easeType", iTween.EaseType.easeOutCirc, "onComplete", "ShrinkDone", "name", "grenadefontsize"));
	}
	
	void ShrinkDone() {
		startAmmoTween = false;
	}
	
	// Update is called once per frame
	void Update () {
		BoostUpdate();
		
		// The cooldown keeps running every frame, so it can go negative while idle. A throw is
		// possible once it is at or below zero.
		delayTimer -= Time.deltaTime;
		
		if(delayTimer <= 0) {

			timer += Time.deltaTime;
			
			if (InputController.GetButtonDown("Grenade")) {
			
				Debug.Log("Fire Grenade");
				
				// Returning here ends the whole Update for this frame, which is harmless because
				// nothing else follows.
				if(ammo <= 0) {
					return;
				}
				ammo--;
				// Switches to red on the last grenade, but not while boosted, because the yellow
				// glow stays until Unboost picks red or blue.
				if(ammo == 0 && !isBoostEnabled)
					Transit (appearing, iconGlowRed);
				
				// Spawns 2.5 units up and 1 forward from the launcher with no rotation.
				GameObject g = (GameObject)Instantiate(grenade, transform.position + transform.up * 2.5f + transform.forward * 1f, Quaternion.Euler(0, 0, 0));
				
				if(audio) {
					audio.Play();
				}
				
				g.GetComponent<Grenade>().p1 = MousePos();
				// Passes the multiplier in effect at throw time, so a grenade keeps its boost even
				// if the boost ends mid-flight.
				g.GetComponent<Grenade>().Boost(multiplier);
				
				// Send a grenade!
				timer = 0f;
				delayTimer = delay;
			}
		}
	}
	
	void OnGUI() {
		
		//if paused, close
		if(GameManager.instance.isGamePaused || ((GameManager.instance.IsGameLevelEnded() && GameManager.instance.GetGameLevelStatus () != GameManager.GAMELEVELSTATUS.LEVELNA) || !GameManager.instance.IsLevelStarted())) {
			return;
		}
		if (Event.current.type.Equals (EventType.Repaint)) {
			float originalWidth = 1024f;
			float originalHeight = 768f;
			Matrix4x4 svMat = GUI.matrix; // save current matrix
			// Lays out in a fixed 1024x768 space scaled to the real screen from the top-left
			// corner, so the hard-coded rectangles below are in that space.
			GUIUtility.ScaleAroundPivot(new Vector2(Screen.width / originalWidth, Screen.height / originalHeight), new Vector2(0,0));
			
			Color glow = new Color(0.5f, 0.5f, 0.5f, 0.5f);
			
			//glow animation
			if(isBoostEnabled && !transiting) {
				
				// The pulse speeds up as the boost runs out. At full time elapsedTime grows 0.3
				// per second, a full sine period of about 6.7 s. With under 10% left the 0.1 clamp
				// caps the rate at 3 per second, about 0.67 s. The pause during a transition keeps
				// the pulse from overwriting the crossfade.
				var percent = boostTimer/boostTimerOriginal;
				if(percent < 0.1f) {
					percent = 0.1f;
				}
				
				elapsedTime += Time.deltaTime * (1/percent) * 0.3f; // 1/percent for more frequency wen finish
				sinValue = 0.25f * Mathf.Sin (elapsedTime * Mathf.PI) + 0.5f;
				
				alphaAppearing = sinValue;
			}
			
			glow.a = alphaDisappearing;
		
			// Both glow layers share one bottom-aligned spot: the outgoing texture is drawn under
			// the incoming one, each with its own alpha.
			Graphics.DrawTexture (new Rect (720, 768-disappearing.height, disappearing.width, disappearing.height), disappearing, new Rect (0,0,1,1), 0, 0, 0, 0, glow);
			
			glow.a = alphaAppearing;
		
			Graphics.DrawTexture (new Rect (720, 768-appearing.height, appearing.width, appearing.height), appearing, new Rect (0,0,1,1), 0, 0, 0, 0, glow);
			
			Graphics.DrawTexture (new Rect (745, 768-iconGrenade.height, iconGrenade.width, iconGrenade.height), iconGrenade, new Rect (0,0,1,1), 0, 0, 0, 0);
			
	        GUIStyle fontStyle = new GUIStyle(mySkin.GetStyle("hud"));
			fontStyle.alignment = TextAnchor.MiddleLeft;
			// Grows the hud style's base size by tweenSize so the count swells after a pickup.
			fontStyle.fontSize = new GUIStyle(mySkin.GetStyle("hud")).fontSize+tweenSize;
			
			GUI.Label (new Rect(785, 690, 100, 100), ammo+"", fontStyle);
			
			if(startAmmoTween) {
				string addedText = "(+" + lastAddedAmount+ ")";
				
				char[] splitted = addedText.ToCharArray();
				
				// The added amount, such as (+3), is drawn in green one character per label 15
				// units apart. It starts further right as the count's font grows.
				Rect rectPos =new Rect(800+tweenSize, 690, 100, 100);
				for(int i = 0; i < splitted.Length; i++) {
					
					GUI.Label(rectPos, "<color=#00ff00ff>"+splitted[i]+"</color>", fontStyle);
					
					rectPos.x += 15;
				}
				
			}
			
			GUI.matrix = svMat; // restore matrix
		}
	}
	
	void OnEnable() {
		// Listeners are added here and removed in OnDisable, so a disabled launcher ignores boosts
		// and pickups.
		Messenger<float, int, float>.AddListener("grenade boost", Boost);
		Messenger<int>.AddListener("grenade ammo pickup", AddAmmo);
		Messenger.AddListener("unboost all", Unboost);
	}
	
	void OnDisable() {
		Messenger<float, int, float>.RemoveListener("grenade boost", Boost);
		Messenger<int>.RemoveListener("grenade ammo pickup", AddAmmo);
		Messenger.RemoveListener("unboost all", Unboost);
	}
	
	/// <summary>
	/// A fresh boost fades blue to yellow, and a repeat boost re-fades yellow to yellow.
	/// </summary>
	void Boost(float multiply, int ammoBoost, float boostDuration) {
		if(isBoostEnabled) {
			Transit(iconGlowYellow, iconGlowYellow);
		}
		else {
			Transit (iconGlowBlue, iconGlowYellow);
		}
		
		boostTimerOriginal = boostDuration;
		elapsedTime = 0.0f;
		isBoostEnabled = true;
		// Keeps the longer of the remaining and new time: 2 s left with a 5 s boost gives 5 s.
		// With 7 s left, 7 s stays while boostTimerOriginal becomes 5, so the pulse starts slower
		// than normal.
		boostTimer = Mathf.Max(boostTimer, boostDuration);
		multiplier = multiply;
		
		AddAmmo(ammoBoost);
	}
	
	void StartAmmoTween() {
		startAmmoTween = true;//reset
	}
	
	void AddAmmo(int amount) {
		// Leaving zero ammo turns the glow from red to blue, unless a boost already shows yellow.
		if(ammo == 0 && !isBoostEnabled) {
			Transit (iconGlowRed, iconGlowBlue);
		}
		
		ammo += amount;
		
		// Cancels any running grow or shrink so the new grow starts from the current tweenSize.
		// Grow reaches 16 over 1 s, then Shrink returns to 0 and ShrinkDone hides the added text.
		iTween.StopByName(gameObject, "grenadefontsize");
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0, "from", tweenSize, "to", 16, "time", 1f, "onUpdate", "SetScale", "easeType", iTween.EaseType.easeOutCirc, "onComplete", "Shrink", "name", "grenadefontsize"));
		startAmmoTween = true;
		lastAddedAmount = amount;
	}
	
	void Unboost() {
		if(isBoostEnabled) {
			// Hands the glow back to blue, or to red if ammo ran out during the boost.
			if(ammo != 0)
				Transit (iconGlowYellow, iconGlowBlue);
			else
				Transit (iconGlowYellow, iconGlowRed);
		}
		
		// Spent, so the next boost lasts its own duration (Boost takes the Max).
		boostTimer = 0f;
		isBoostEnabled = false;
		multiplier = 1f;
	}
	
	/// <summary>
	/// Stops any running crossfade first, because both tweens share the grenadeglow name.
	/// </summary>
	void Transit(Texture2D fromTexture, Texture2D toTexture) {
		iTween.StopByName(gameObject, "grenadeglow");
		
		disappearing = fromTexture;
		appearing = toTexture;
		
		//quickly setsin value to 0
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0, "from", sinValue, "to", 0f, "onUpdate", "SetAlphaDisappear", "time", 0.25f, "easeType", iTween.EaseType.linear, "name", "grenadeglow", "onstart", "StartTransition", "oncomplete", "WhenTransitDoneReset"));
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0, "from", 0f, "to", 0.5f, "onUpdate", "SetAlphaAppear", "time", 0.25f, "easeType", iTween.EaseType.linear, "name", "grenadeglow"));
	}
	
	void StartTransition() {
		transiting = true;
	}
	
	void WhenTransitDoneReset() {
		transiting = false;
	}
	
	void SetAlphaAppear(float t) {
		alphaAppearing = t;
	}
	
	void SetAlphaDisappear(float t) {
		alphaDisappearing = t;
	}
}
