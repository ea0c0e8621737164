/*
 * Runs a timed survival event when the player comes within eventTriggerRange of this object on the
 * x-z plane. isActive is 0 while waiting, 1 while running and 2 when done. After surviveTime
 * seconds the event destroys every Enemy-tagged object and asks the player to turn invulnerable.
 * If isWinningEvent is set, it also broadcasts "game state level won". OnGUI shows a scaled banner
 * during the first 10 seconds of the event. The public getters expose the duration and elapsed
 * time to other code.
 */
using UnityEngine;

public class surviveEvent : MonoBehaviour {
	private FollowPlayer cam;
	public int isActive;
	private Vector2 eventPos;
	public float surviveTime = 5.0f;
	public float eventTriggerRange = 20.0f;
	private Vector2 playerPos;
	private GameObject[] gos;
	private GameObject player;
	private float eventTimer;
	public bool isWinningEvent;
	private GUISkin guiSkin;

	bool IsCloseToEventPoint(Vector2 ep, Vector2 pp){
		float distance = Vector2.Distance(ep, pp);
		
		// The comparison is strict: with the default range of 20, a player exactly 20 units away
		// does not trigger the event.
		return distance < eventTriggerRange;
	}

	public int isTriggered()
	{
		return isActive;
	}

	public float GetSurviveTime()
	{
		return this.surviveTime;
	}

	public float GetSurviveTimeElapsed()
	{
		return this.eventTimer;
	}
	// Use this for initialization
	void Start () {
		cam = (FollowPlayer)GameObject.FindObjectOfType(typeof(FollowPlayer));
		eventPos = new Vector2(transform.position.x, transform.position.z);
		player = GameObject.FindGameObjectWithTag ("Player");
		if(player != null){
			playerPos = new Vector2 (player.transform.position.x, player.transform.position.z);
		}
		isActive = 0;

		guiSkin = Resources.Load("customSpaceDSkin") as GUISkin;
	}
	
	// Update is called once per frame
	void Update () {
		
		eventPos.x = transform.position.x;
		eventPos.y = transform.position.z;
		
		// The player is found only once, in Start, so if none existed then the stored position
		// stays unchanged.
		if(player != null){
			playerPos.x = player.transform.position.x;
			playerPos.y = player.transform.position.z;
		}
		
		if(IsCloseToEventPoint(eventPos, playerPos) && isActive == 0)
		{
			isActive = 1;
		}
		
		if(isActive == 1)
		{
			eventTimer += Time.deltaTime;
			// With the default of 5, the event ends on the first frame the accumulated time
			// exceeds 5 seconds.
			if(eventTimer > surviveTime)
			{
				gos = GameObject.FindGameObjectsWithTag("Enemy");
				foreach (GameObject go in gos) {
					GameObject.DestroyObject(go);
				}
				
				isActive = 2;
				eventTimer = 0f;
				
				//make player invulnerable for a bit
				GameObject currentPlayer = GameObject.FindGameObjectWithTag ("Player");
				// DontRequireReceiver keeps the message from raising an error when no component
				// handles SetInvulnerable.
				if (currentPlayer)
					currentPlayer.SendMessage("SetInvulnerable", true, SendMessageOptions.DontRequireReceiver);


				if(isWinningEvent)
				{
					Messenger.Broadcast("game state level won");
				}
			}
			
		}
		
	}

	void OnGUI(){

		// These early returns come before the skin swap, so no restore is needed on these paths.
		if ( MonoSingleton<GameManager>.instance.IsInTransition() ) {
			return;
		}

		if ( Application.isLoadingLevel ) {
			return;
		}

		if ( MonoSingleton<GameManager>.instance.IsGameLevelEnded() ) 		{
			return;
		}
		
		
		// The previous skin is restored at the end so that GUI drawn later keeps its own skin.
		GUISkin savedSkin = GUI.skin;
		GUI.skin = guiSkin;

		// If surviveTime is below 10, the banner disappears when the event ends, because isActive
		// becomes 2.
		if( isActive == 1 && eventTimer < 10.0f)
		{
			
			// The layout is built for 1024x768. At 2048x1536, for example, the scale factor is 2
			// on each axis.
			GUIUtility.ScaleAroundPivot( new Vector2(Screen.width/1024.0f,  Screen.height/768.0f ), new Vector2(Screen.width*0.5f,0) );
			float screenwidth = Screen.width;
			float screenheight = Screen.height;
			
			GUIStyle myStyle = new GUIStyle(guiSkin.box);
			myStyle.alignment = TextAnchor.MiddleCenter;
			
			GUIUtility.ScaleAroundPivot( new Vector2(screenwidth/1024.0f,  screenheight/768.0f ), new Vector2(screenwidth*0.5f,screenheight*0.5f) );
			
			GUIContent focusedString = new GUIContent("\n\nSURVIVE EVENT!\n\n\nGet ready for an assault! Survive for " + this.surviveTime.ToString() + " seconds while we get the teleporter working!");
			Vector2 size = guiSkin.label.CalcSize(focusedString);
			// The box is 1.5 times the measured text size, at least 200 tall, and horizontally
			// centred.
			float tempWidth = size.x*1.5f;
			float tempHeight = size.y*1.5f;
			
			
			// The extra leading newline is added after measuring, so it pushes the text down
			// without enlarging the box.
			focusedString.text = focusedString.text.Insert(0, "\n");
			Rect temprect = new Rect((screenwidth)*0.5f - tempWidth*0.5f, 200f - size.y*0.5f, tempWidth, Mathf.Max(200,tempHeight));
			GUI.Box(temprect, "", myStyle);
			
			GUIStyle myStyle2 = new GUIStyle(guiSkin.GetStyle("labelplain"));
			
			// The group makes the label's rectangle relative to the box, so the label fills it
			// exactly.
			GUI.BeginGroup(temprect);
			GUI.Label(new Rect(0f, 0f, temprect.width, temprect.height), focusedString, myStyle2);
			GUI.EndGroup();
		}



		GUI.skin = savedSkin;
	}

}
