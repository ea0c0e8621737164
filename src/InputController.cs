/*
 * Wraps Unity's Input queries so that each button, axis, key and mouse query here returns false,
 * or 0 for an axis, while GameManager.InputEnabled is false, and returns the real reading
 * otherwise. Callers use these static methods instead of Input directly, so clearing that one
 * flag, as the HUD briefing does until it finishes, mutes all gameplay input at once.
 */
using UnityEngine;

public class InputController : MonoSingleton<InputController> {
	
	public override void Init()
	{
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public static bool GetButton(string buttonName){
		if(GameManager.InputEnabled == false)
		{
			return false;
		}
		
		return Input.GetButton(buttonName);
	}
	
	public static bool GetButtonDown(string buttonName)
	{
		if(GameManager.InputEnabled == false)
		{
			return false;
		}
		
		return Input.GetButtonDown(buttonName);	
	}
	
	public static bool GetButtonUp(string buttonName){
		if(GameManager.InputEnabled == false)
		{
			return false;
		}
		
		return Input.GetButtonUp(buttonName);	
	}
	
	/// <summary>
	/// A disabled axis reads 0, the same as a centred stick.
	/// </summary>
	public static float GetAxis(string axisName){
		if(GameManager.InputEnabled == false)
		{
			return 0.0f;
		}
		
		return Input.GetAxis(axisName);		
	}
	
	public static bool GetKeyDown(KeyCode keyCode){
		if(GameManager.InputEnabled == false)
		{
			return false;
		}
		
		return Input.GetKeyDown(keyCode);
	}
	
	public static bool GetMouseButtonDown(int button)
	{
		if(GameManager.InputEnabled == false)
		{
			return false;
		}
		
		return Input.GetMouseButtonDown(button);
	}
}
