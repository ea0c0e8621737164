/*
 * Fires volleys of rockets toward the mouse from a clip that refills one rocket per reloadTime,
 * and draws a HUD glow, a reload-progress icon and the ammo count. A "rocket boost" message starts
 * a timed boost that halves the reload time and passes its multiplier to each fired rocket. When
 * the timer runs out, or on "unboost all", Unboost restores the reload time and broadcasts "rocket
 * unboost" to rockets in flight. The glow is two textures drawn one over the other and crossfaded
 * by iTween in Transit: blue normally, red for an empty clip, yellow while boosted.
 */
using UnityEngine;

public class RocketPod : Weapon {
	public GameObject rocket;
	public AudioClip noAmmo;
	int ammo;
	public int clipSize;
	public int vollySize;
	public float reloadTime;
	public float angle;
	float reloadTimer;
	bool isBoostEnabled = false;
	/// <summary>
	/// Reload time read at Start; Boost and Unboost set reloadTime from it rather than from its
	/// current value.
	/// </summary>
	float cachedReloadTime = 0;
	public float delay = .3f;

	//HUD variables
	private float multiplier = 1;
	/// <summary>
	/// Seconds left in the current boost; boostTimerOriginal holds that boost's full length, which
	/// sets the pulse rate in OnGUI.
	/// </summary>
	private float boostTimer = 5;
	private float boostTimerOriginal = 5;
	private Texture2D iconRocket;
	private Texture2D iconGlowBlue;
	private Texture2D iconGlowRed;
	private Texture2D iconGlowYellow;
	/// <summary>
	/// Pulsing glow alpha while boosted, and the value a new crossfade starts fading out from.
	/// </summary>
	private float sinValue = .5f;
	private float delayTimer;
	private GUISkin mySkin;
	private float elapsedTime = 0;
	private bool transiting;
	private float alphaAppearing;
	private float alphaDisappearing = .5f;
	/// <summary>
	/// The glow fading in and the one fading out; OnGUI draws disappearing first and appearing over
	/// it.
	/// </summary>
	private Texture2D appearing, disappearing;

	// Use this for initialization
	void Start () 
	{
		ammo = clipSize;
		cachedReloadTime = reloadTime;
		
		mySkin = Resources.Load("customSpaceDSkin") as GUISkin;

		iconGlowBlue = Resources.Load("HUD/glowblue") as Texture2D;
		iconGlowRed = Resources.Load("HUD/glowred") as Texture2D;
		iconGlowYellow = Resources.Load("HUD/glowyellow") as Texture2D;

		iconRocket = Resources.Load("HUD/rocketiconflat") as Texture2D;

		appearing = iconGlowBlue;
		disappearing = iconGlowBlue;
		// An empty clip at start shows the red glow.
		if(ammo == 0)
		{
			appearing = iconGlowRed;
			disappearing = iconGlowRed;
		}
	}
	
	void OnGUI()
	{
		if( MonoSingleton<GameManager>.instance.isGamePaused ||
		   (MonoSingleton<GameManager>.instance.IsGameLevelEnded() && 
		    (MonoSingleton<GameManager>.instance.GetGameLevelStatus() != GameManager.GAMELEVELSTATUS.LEVELNA)) ||
		   !MonoSingleton<GameManager>.instance.IsLevelStarted() )
		{
			return;
		}
		
		// Drawing only on Repaint also keeps elapsedTime from advancing once per GUI event.
		if(Event.current.type == EventType.Repaint)
		{
			Color guiColor2 = new Color(.5f, .5f, .5f, .5f);

			if(isBoostEnabled)
			{
				// The pulse speeds up as the boost runs out: with half the boost left, elapsedTime
				// grows 0.6 per second (a sine period of about 3.3 s); the 0.1 floor caps it at 3
				// per second, about 0.67 s.
				float cycleSecond = boostTimer/boostTimerOriginal;
				if(cycleSecond < .1f)
				{
					cycleSecond = .1f;
				}
				elapsedTime += Time.deltaTime * (1/cycleSecond)*0.3f ;
				// sinValue stays within 0.25 to 0.75 and replaces the tween's alphaAppearing on
				// every repaint during a boost.
				sinValue = 0.25f * Mathf.Sin(elapsedTime * Mathf.PI) + .5f;
				alphaAppearing = sinValue;		
			}

			Matrix4x4 cachedMatrix = GUI.matrix;
			
			// Scaling around the origin maps the 1024x768 layout coordinates used below onto the
			// actual screen.
			GUIUtility.ScaleAroundPivot( new Vector2(Screen.width / 1024f, Screen.height / 768f), new Vector2(0, 0) );
			
			guiColor2.a = alphaDisappearing;
			Graphics.DrawTexture(new Rect(865, 768-disappearing.height, 
                              			disappearing.width, disappearing.height), disappearing, 
                              			new Rect(0, 0, 1, 1), 0, 0, 0, 0, guiColor2);

			guiColor2.a = alphaAppearing;
			
			Graphics.DrawTexture(new Rect(865, 768-appearing.height, 
                              		appearing.width, appearing.height), appearing, new Rect(0, 0, 1, 1), 0, 0, 0, 0, guiColor2);

			
			GUI.matrix = cachedMatrix;
			

			int resolutionWidth = 1024;
			int resolutionHeight = 768;
		
			//Calculating the reload icon orientation
			float reloadPercentage = 1;
			reloadPercentage = reloadTimer/reloadTime;
			// A zero timer means a full clip or a reload that just finished, so the icon is shown
			// whole. E.g. 0.5 s into a 2 s reload draws a quarter of it, with the source rect
			// cropped to match so the texture is not stretched.
			if(reloadTimer <= 0)
			{
				reloadPercentage = 1;
			}
			float reloadSegment = iconRocket.width * reloadPercentage;
			Vector2 pivotPoint = new Vector2(890+iconRocket.width*0.5f, 768-iconRocket.height*0.5f-7.5f); 
			Matrix4x4 rotOld = GUI.matrix;
			// The rotation about a pivot in layout coordinates is captured and the matrix reset,
			// then the resolution scale is applied after the rotation, so the rotated icon lands
			// in the same place at any screen size.
			GUIUtility.RotateAroundPivot(-45, pivotPoint);//rotate it
			Matrix4x4 rotNew = GUI.matrix;
			GUI.matrix = cachedMatrix;
			Matrix4x4 scaleResolution = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(1f*Screen.width/resolutionWidth, 
															1f*Screen.height/resolutionHeight, 1f));
			GUI.matrix = scaleResolution * rotNew;
			Graphics.DrawTexture(new Rect(890, 768-iconRocket.height-15, 
                              reloadSegment, iconRocket.height), iconRocket, new Rect(0, 0, reloadPercentage, 1), 0, 0, 0, 0);
			GUI.matrix = cachedMatrix;
			

			GUIUtility.ScaleAroundPivot( new Vector2(Screen.width / 1024f, Screen.height / 768f), new Vector2(0, 0) );
			GUI.Label(new Rect(935, 713, 100,100), ammo.ToString(), mySkin.GetStyle("hud"));
			GUI.matrix = cachedMatrix;
		}
	}

	// Update is called once per frame
	void Update () 
	{
		//if the game is over, don't do anytning
		if(MonoSingleton<GameManager>.instance.IsGameLevelEnded())
		{
			return;
		}
	
		// Boost expiry and reload run before firing, so a rocket reloaded this frame can be fired
		// at once.
		BoostUpdate();
		Reload();
		delayTimer -= Time.deltaTime;
		// delayTimer is reset even when Fire finds no ammo, so the empty-clip sound is also
		// rate-limited.
		if(delayTimer <= 0)
		{
			if(InputController.GetButtonDown("Fire2"))
			{
				Debug.LogWarning("firing rocket");
				Fire();
				delayTimer = delay;
			}
		}

		//something in the update that only weps can know
		Messenger<int>.Broadcast("secondary weapon hud update", ammo, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	void BoostUpdate()
	{
		//if the boost isn't enabled
		if(!isBoostEnabled)
		{
			return;
		}

		boostTimer -= Time.deltaTime;
		// Dropping below zero ends the boost; Unboost refills boostTimer and clears the flag, so
		// this runs once per boost.
		if(boostTimer < 0)
		{
			Unboost();
		}
	}

	public float GetReloadTimeLeft()
	{
		return reloadTimer;
	}

	void Reload()
	{
		// A full clip holds the timer at 0.
		if(ammo >= clipSize)//can't be higher than clip size, don't do anything
		{
			reloadTimer = 0;
			return;
		}
		reloadTimer += Time.deltaTime;
		// One rocket per reloadTime, and time past the threshold is dropped by the reset. E.g.
		// reloadTime 2 with an empty 3-rocket clip refills in about 6 s, or about 3 s while
		// boosted.
		if(reloadTimer > reloadTime)
		{
			// Leaving an empty clip swaps red for blue; during a boost the yellow glow stays.
			if(ammo == 0 && !isBoostEnabled)
			{
				Transit(iconGlowRed, iconGlowBlue);
			}
			ammo ++;
			reloadTimer = 0;
			Debug.Log("RELOADED");
		}
	}

	void OnEnable()
	{
		Messenger<float, float>.AddListener("rocket boost", new Callback<float,float>(Boost));
		// The pod does not listen to "rocket unboost", which its own Unboost broadcasts.
		Messenger.AddListener("unboost all", new Callback( Unboost) );  
	}

	void OnDisable()
	{
		Messenger<float, float>.RemoveListener("rocket boost", new Callback<float,float>(Boost));
	    Messenger.RemoveListener("unboost all", new Callback(Unboost));
	}	

	void Boost(float multiply, float boostDuration)
	{
		// A repeat boost keeps yellow but restarts the duration and the pulse phase, and halves
		// the reload again from the cached time.
		if(isBoostEnabled)
		{
			Transit(iconGlowYellow, iconGlowYellow);
		}
		else
		{
			Transit(iconGlowBlue, iconGlowYellow);
		}
		boostTimerOriginal = boostDuration;
		elapsedTime = 0;
		isBoostEnabled = true;
		boostTimer = boostDuration;
		// Halved from the reload time cached at Start, so a boost while boosted does not halve it
		// again, e.g. reloadTime 2 becomes 1 for the boost.
		reloadTime = cachedReloadTime;
		reloadTime *= 0.5f;
		multiplier = multiply;
	}	
	
	void Fire()
	{
		
		if(ammo <= 0)
		{
			AudioSource.PlayClipAtPoint(noAmmo, transform.position);
			return;
		}
		ammo --;
		// Emptying the clip fades the current glow to red, except during a boost.
		if(ammo == 0 && !isBoostEnabled)
		{
			Transit(appearing, iconGlowRed);
		}
		Vector3 direction = MouseDir(transform.position);

		Quaternion myRot = Quaternion.LookRotation(direction);
		Vector3 forward = transform.forward*1f;

		Vector3 rocketYOffset = new Vector3(0, 1.7f, 0);
		// The centre rocket starts one unit forward, one unit to the side (toward +x when facing
		// +z) and 1.7 up; Rocket.Start rescales its unit velocity.
		GameObject fist = (GameObject)Instantiate(rocket, transform.position + forward + Vector3.Cross(Vector3.up,forward).normalized*1 +
		                                          rocketYOffset, myRot);
		fist.rigidbody.velocity = direction;
		Rocket fistR = fist.GetComponent<Rocket>();
		fistR.Boost(multiplier);

		// Each further step adds a pair mirrored at ±i*angle, so vollySize 3 with angle 10 fires
		// five rockets at 0, ±10 and ±20 degrees; side rockets spawn at the pod's position without
		// the offsets.
		for(int i = 1; i < vollySize; i++)
		{
			Quaternion r1 = Quaternion.Euler(0,i*angle,0);
			Quaternion r2 = Quaternion.Euler(0,-i*angle,0);

			Vector3 d1 = r1*direction;
			Vector3 d2 = r2*direction;

			Quaternion rot1 = Quaternion.LookRotation(d1);
			Quaternion rot2 = Quaternion.LookRotation(d2);
			GameObject fist1 = (GameObject)Instantiate(rocket, transform.position, rot1 );
			GameObject fist2 = (GameObject)Instantiate(rocket, transform.position, rot2 );

			fist1.rigidbody.velocity = d1;
			fist2.rigidbody.velocity = d2;

			fistR = fist1.GetComponent<Rocket>();
			// Every rocket gets the current multiplier, which is 1 outside a boost.
			fistR.Boost(multiplier);
			fistR = fist2.GetComponent<Rocket>();
			fistR.Boost(multiplier);
		} 
	}
	

	void SetSinValue(float sin)
	{
		sinValue = sin;
	}
	

	public int GetAmmoLeft()
	{
		return ammo;
	}
	
	void Unboost()
	{
		// The glow changes only if a boost was active, but the resets and the broadcast below run
		// on every call, including from "unboost all".
		if(isBoostEnabled)
		{
			//reset to blue if not 0
			if(ammo != 0)
			{
				Transit(iconGlowYellow, iconGlowBlue);
			}
			//reset to red if 0
			else
			{
				Transit(iconGlowYellow, iconGlowRed);
			}
		}
		boostTimer = boostTimerOriginal;
		isBoostEnabled = false;

		Messenger.Broadcast("rocket unboost",MessengerMode.DONT_REQUIRE_LISTENER);
		reloadTime = cachedReloadTime;
		multiplier = 1;
	}
	
	void Transit(Texture2D fromTexture, Texture2D toTexture)
	{
		// Stopping the named tweens first keeps an earlier crossfade from overwriting this one's
		// alphas.
		iTween.StopByName(gameObject, "rocketglow");

		disappearing = fromTexture;
		appearing = toTexture;
		// Both tweens run 0.25 s: the old glow fades from the current sinValue to 0 and the new
		// one from 0 to 0.5, reported through SetAlphaDisappear and SetAlphaAppear.
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0, 
												 "from", sinValue, 
											 	 "to", 0f,
											   	 "onUpdate", "SetAlphaDisappear",
												 "time", 0.25f,
											   	 "easeType", iTween.EaseType.linear,
											   	 "name", "rocketglow",
											   	 "onstart", "StartTransition",
											   	 "oncomplete", "WhenTransitDoneReset"));

		iTween.ValueTo(gameObject, iTween.Hash("delay", 0, 
												 "from", 0f, 
											 	 "to", 0.5f,
											   	 "onUpdate", "SetAlphaAppear",
											   	 "time", 0.25f,
											   	 "easeType", iTween.EaseType.linear,
											   	 "name", "rocketglow"));
	}
	void StartTransition()
	{
		transiting = true;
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
}
