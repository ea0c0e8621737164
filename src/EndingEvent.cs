/*
 * Plays an ending sequence once the trigger's BossLevel isActive reaches 2. This object turns
 * toward the player and moves to the player plus m_offset over 7 s. The player is then moved onto
 * it over 4 s. Next it is launched forward at 30 with the player pinned to it, the screen fades,
 * and finally the trigger gets SetActive 3. m_itStep runs 0 to 5 to order the stages, and each
 * timer counts down only in its own stage.
 */
using UnityEngine;

public class EndingEvent : MonoBehaviour {
	
	public GameObject m_eventTri;
	
	public Vector3 m_offset = Vector3.zero;
	
	private int m_itStep;
	private float m_timer = 7.0f;
	private float m_timer2 = 4.0f;
	private float m_timer3 = 5.0f;
	
	public GameObject cam;
	public Vector3 m_farAway = Vector3.zero;
	
	// Use this for initialization
	void Start() {
	
	}
	
	// Update is called once per frame
	void Update() {
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		if (player && m_eventTri) {
			if (m_eventTri.GetComponent<BossLevel>().isActive == 2 && m_itStep == 0 ) {
				Vector3 lModelDir = player.transform.position - gameObject.transform.position;
				gameObject.transform.forward = new Vector3(lModelDir.normalized.x, gameObject.transform.forward.y, lModelDir.normalized.z);
				
				iTween.MoveTo(gameObject, player.transform.position + m_offset, m_timer);
				
				m_itStep = 1;
			}
			
			if (m_itStep == 1) {
				m_timer -= Time.deltaTime;
				// From 2 s before the move ends, SetActive true is broadcast to this object and
				// its children every frame until the stage changes.
				if (m_timer <= 2f) {
					gameObject.BroadcastMessage("SetActive", true, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (m_timer < 0f && m_itStep == 1) {
				iTween.MoveTo(player, gameObject.transform.position, m_timer2);
				
				m_itStep = 2;
			}
			
			if (m_itStep == 2) {
				m_timer2 -= Time.deltaTime;
				
				// Likewise SetActive false goes out every frame during the last 0.5 s of the
				// player's move.
				if (m_timer2 < 0.5f) {
					gameObject.BroadcastMessage("SetActive", false, SendMessageOptions.DontRequireReceiver);
				}
			}
			
			if (m_timer2 < 0f && m_itStep == 2) {
				gameObject.rigidbody.velocity = gameObject.transform.forward * 30;
				
				m_itStep = 3;
			}
		}
		
		if (m_itStep >= 3) {
			player.transform.position = gameObject.transform.position;
		}
		
		if (m_itStep >= 3) {
			m_timer3 -= Time.deltaTime;
		}
		// m_timer3 starts at 5, so the fade begins 2 s into stage 3 and the final message is sent
		// at 5 s.
		if (m_timer3 < 3.0f && m_itStep == 3) {
			ScreenFade.Fade(Color.black, 0f, 1f, 2f, 0f, true);
			m_itStep = 4;
		}
		// Sent once, when m_timer3 has run out.
		if (m_timer3 < 0f && m_itStep == 4) {
			m_eventTri.SendMessage("SetActive", 3, SendMessageOptions.DontRequireReceiver);
			m_itStep = 5;
		}
	}
}
