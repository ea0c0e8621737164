/*
 * Draws an arrow at the screen edge pointing toward this object when it projects off-screen. OnGUI
 * places the arrow and sizes it by its distance from the screen centre. Nothing is drawn while the
 * object is on-screen.
 */
using UnityEngine;

public class Indicator : MonoBehaviour {

	public Texture2D t2dArrow;
	private Material mat; 
	void Start () {
		if(t2dArrow == null)
		{
			t2dArrow = Resources.Load("indicator", typeof(Texture2D)) as Texture2D;
		}
        // Shader.Find returns null when the shader is not in the build; the default one is then used.
        Shader shader = Shader.Find("Particles/Additive (Soft) Modified");
        if (shader == null)
        {
            Debug.LogWarning("Unable to load shader! Loading the default, non-modified version instead.");
            shader = Shader.Find("Particles/Additive (Soft)");
        }
        mat = new Material(shader);

	}

	void Update () {

	}

    void OnGUI() {
		if(!GameManager.instance.IsLevelStarted() ||
			GameManager.instance.IsGameLevelEnded ())
			return;
		
        if (t2dArrow && Event.current.type.Equals(EventType.Repaint)) {
            float clampedScreenWidth = Screen.width;
            float clampedScreenHeight = Screen.height;

            float imageWidth = 16;
            float imageHeight = 16;
			Vector3 projectedCoord = Camera.main.WorldToScreenPoint(gameObject.transform.position);
            bool isClipped = false;
			float angle = 0;
			
			
			// Screen points have their origin at the bottom left and GUI at the top left, so y
			// becomes height minus y.
			projectedCoord.y = projectedCoord.y - clampedScreenHeight;
			projectedCoord.y = -projectedCoord.y;
			
			float d = (projectedCoord - new Vector3( clampedScreenWidth*0.5f, clampedScreenHeight*0.5f, projectedCoord.z)).magnitude;
			float f = clampedScreenHeight *0.5f;
			float s = clampedScreenWidth+clampedScreenHeight;
			// Linear in distance from centre: 16 at half the screen height, 4 at width plus
			// height. On 1024x768 a distance of 1000 gives 4 + 12 × 0.5625 = 10.75, clamped to
			// 4–16.
			float newScale = 4 + (12 * (d-s)/(f-s));
			newScale = Mathf.Min(imageWidth, Mathf.Max(4, newScale));
			// These bounds use the unscaled 16-pixel size; the y test comes second, so at a corner
			// its angle wins.
			if(projectedCoord.x + imageWidth*1.5f  < 0f) {
                projectedCoord.x = imageHeight*.5f;
                isClipped = true;
                angle = 180;
            }
            else if(projectedCoord.x + imageWidth*1.5f > clampedScreenWidth){
                projectedCoord.x = clampedScreenWidth - imageHeight*1.5f;
                isClipped = true;
                angle = 0;
            }
            if(projectedCoord.y + imageHeight*1.5f < 0f) {
                projectedCoord.y = imageWidth*.5f;
                isClipped = true;
                angle = -90;
            }
            else if(projectedCoord.y + imageHeight*1.5f > clampedScreenHeight) {
                projectedCoord.y = clampedScreenHeight - imageWidth*1.5f;
                isClipped = true;
                angle = 90;
            }



			imageHeight = newScale;
			imageWidth = newScale;
            // The arrow is rotated about its own centre, and the saved matrix is restored
            // afterwards so later GUI drawing is unaffected.
            if (isClipped) {
				
				Matrix4x4 backup = GUI.matrix;
				float origScrW = 1024f;
				float origScrH = 768f;
                GUIUtility.RotateAroundPivot(angle, new Vector2(projectedCoord.x + imageWidth*.5f, projectedCoord.y + imageHeight*.5f));
                Matrix4x4 rotated =
                    GUI.matrix;
                GUI.matrix = backup;
				GUI.matrix = rotated;
                Graphics.DrawTexture (new Rect (projectedCoord.x, projectedCoord.y, imageWidth, imageHeight), t2dArrow, mat);
				GUI.matrix = backup;
				
				
				
            }
        }
    }
}
