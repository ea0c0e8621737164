/*
 * Draws an animated health bar in a GUI laid out at 1024x768 and scaled to the screen.
 * OnChangeHealthBarSize takes current and max health packed in a Vector2, computes a target width
 * and starts an iTween value tween toward it. Each tween step calls UpdateHealthValue, which
 * clamps the width and recomputes the fill percent. OnGUI draws a background, a fill coloured by
 * that percent, and a frame, but only while the GameManager reports a started, unpaused and
 * unfinished level.
 */
using UnityEngine;

public class HealthBar:MonoBehaviour
{
		public bool isPlayerHealthBar;
		private int maxBarLength;
		private int currBarLength;
		public Texture2D imageFrame;	
		public Texture2D imageStandard;
		public Texture2D imageGreen;
		public Texture2D imageYellow;
		public Texture2D imageRed;
		public Texture2D imageWhite;
		public Vector2 position;
	private float percent;
		int lastCurrHealth;
		int supposedBarLength;

		// Use this for initialization
		void Start() {
			// Player bars are twice the background texture's width, and other bars are four times
			// it.
			maxBarLength = imageStandard.width * (isPlayerHealthBar ? 2 : 4);
				
				if(imageStandard == null) {
						Debug.LogError("gg");
				}

                iTween.Init(gameObject);
		}
	 
		// Update is called once per frame
		void Update() {
		}

		public void OnChangeHealthBarSize(Vector2 currAndMaxHealth)
		{
			int currHealth = (int)currAndMaxHealth.x;
			int maxHealth = (int)currAndMaxHealth.y;

			// Negative health, or the same value as last time, starts no new tween.
			if(currHealth >= 0 && currHealth != lastCurrHealth)
			{
				// The tween starts from the previous target, not from the width on screen.
				// Example: with maxBarLength 200, 50 of 100 health gives a target of 100.
				currBarLength = supposedBarLength;

				supposedBarLength = (int)((float)currHealth/(float)maxHealth * maxBarLength);
				
				if(this)
				{
                    iTween.EaseType easeType = iTween.EaseType.easeInOutBack;
                    // A drop in health eases out sharply, while a gain uses an overshooting ease.
                    if (lastCurrHealth > currHealth)
                    {
                        easeType = iTween.EaseType.easeOutQuint;
                    }
					iTween.ValueTo(gameObject, iTween.Hash("delay", 0, "from", currBarLength, "to", supposedBarLength,"time", 0.4f,"onUpdate", "UpdateHealthValue", "easeType", easeType));
				}
				
				percent = (float)currBarLength/(float)maxBarLength*100;
	
                lastCurrHealth = currHealth;

			}
		}
	
		void UpdateHealthValue(int barLength)
		{
    	currBarLength = barLength;
    
			
    if (currBarLength < 0)
    {
        currBarLength = 0;

    }
    else if (currBarLength > maxBarLength)
    {
        currBarLength = maxBarLength ;
    }
			percent = (float)currBarLength/(float)maxBarLength*100;
		}


		public void SetPlayerHealth(bool isPlayer)
		{
				isPlayerHealthBar = isPlayer;
		}
	
		void OnGUI () {
            if (!MonoSingleton<GameManager>.instance.IsLevelStarted())
            {
                return;
            }

            if (MonoSingleton<GameManager>.instance.isGamePaused) {
				return;
			}
			if(!MonoSingleton<GameManager>.instance.IsGameLevelEnded()) {
				int windowWidth = 1024;
				int windowHeight = 768;
				Matrix4x4 originalMatrix = GUI.matrix;
				// Maps 1024x768 layout coordinates onto the actual screen size.
				Matrix4x4 scaledMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((1.0f*Screen.width)/windowWidth, (1.0f*Screen.height)/windowHeight, 1.0f));
				
				GUI.matrix = scaledMatrix;
                float y = position.y;
				
				GUI.DrawTexture(new Rect(position.x, y,maxBarLength,imageStandard.height), imageStandard);

				// Example: a 60-wide fill on a 200-wide bar is 30 percent and draws red, and
				// anything above 60 percent draws green.
				if(percent <= 30) {
                    GUI.DrawTexture(new Rect(position.x - imageStandard.width / 2f + imageRed.width / 2f, y, currBarLength, imageRed.height), imageRed);
				} else if(percent <= 60) {
                   GUI.DrawTexture(new Rect(position.x - imageStandard.width / 2f + imageYellow.width / 2f, y, currBarLength, imageYellow.height), imageYellow);
				} else {
                    GUI.DrawTexture(new Rect(position.x - imageStandard.width / 2f + imageGreen.width / 2f, y, currBarLength, imageGreen.height), imageGreen);
				}
			
                GUI.DrawTexture(new Rect(position.x, y, maxBarLength, imageFrame.height), imageFrame);
				GUI.matrix = originalMatrix;
			}
		}
}
