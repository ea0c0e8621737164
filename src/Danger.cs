/*
 * Flashes a full-screen danger texture while the player's health is at or below 30 percent,
 * pulsing faster as it drops; Update sets visibility and alpha, OnGUI draws with them.
 */
using UnityEngine;

public class Danger : MonoBehaviour {
	
	public Texture2D	danger;
	
	bool	toDraw;
	Vector3 pos;
	Rect	r;

	float	elapsedTime;
	float	alpha;

	PlayerHP hpScript;

	void Start () 
	{
		elapsedTime	= 0.0f;
		alpha		= 0.0f;
		
		toDraw = false;
	}
	
	void Update () 
	{
		FlashDanger ();

	}
	void FlashDanger()
	{
		// Nothing is drawn once the level has ended, before it starts or while a level loads.
		if(MonoSingleton<GameManager>.instance.IsGameLevelEnded () || 
			!MonoSingleton<GameManager>.instance.IsLevelStarted () || 
			Application.isLoadingLevel)
		{
			toDraw = false;
			return;
		}

		// link into hp script
		hpScript = GetComponent<PlayerHP>();
		
		toDraw = false;

		float	hpPercent		= ((float)hpScript.GetCurrentHp () / (float)hpScript.maxHp);
	
		if(hpPercent <= 0.3f)
		{
			if(hpPercent < 0.1f) hpPercent = 0.1f;

			// Phase speed is 0.3 / hpPercent per second, with 0.1 as the floor: at 30 percent sin
			// completes a cycle in 2 seconds, at 10 percent or less in 2/3 of a second. Only the
			// positive half of sin is drawn, so the texture shows for half of each cycle.
			elapsedTime	+= Time.deltaTime * (1.0f/hpPercent) * 0.3f;
		
			r	= new Rect ( 0.0f, 0.0f, (float)Screen.width, (float)Screen.height);
			
			alpha = Mathf.Sin (elapsedTime * Mathf.PI);
			
			toDraw = alpha > 0.0f ? true : false;
		}		
	}
	
	void OnGUI()
	{
		if(toDraw == true)
		{
			Color s				= GUI.color;
				
			// Only the alpha is replaced, and GUI.color is restored afterwards so later GUI
			// drawing is not faded.
			GUI.color			= new Color(s.r, s.g, s.b, alpha);
			GUI.DrawTexture(r,	danger);
			GUI.color			= s;
		}
	}
}
