using UnityEngine;
using System.Collections;
public class DetonatorFlash : MonoBehaviour {
	 bool m_isFlashing = false;
	private float m_flashingTime = 0.2f;
	public AudioClip m_beep;
	// Use this for initialization
	void Start () {
		//Turns the light off at start
		light.enabled = false;	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	/// <summary>
	/// Requests made while a flash is already running are ignored.
	/// </summary>
	void StartBombFlashing(float flashTime)
	{
		if (m_isFlashing == true) return;
		m_isFlashing = true;
		
		// The light stays on for flashTime * 0.2 seconds. For example, 5 gives 1 second.
		StartCoroutine(FlashRoutine(flashTime * m_flashingTime));
		
	}
	IEnumerator FlashRoutine(float fTime)
	{
		// Uses the Light component on this object.
		light.enabled = true;
		// Plays beeping sound
		AudioSource.PlayClipAtPoint(m_beep, transform.position);
        yield return new WaitForSeconds(fTime);
		light.enabled = false;		
		m_isFlashing = false;
		
	}
}
