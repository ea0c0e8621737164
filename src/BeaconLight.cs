/*
 * Spins a beacon and fades its spin speed, flare tint and spotlight intensity with iTween. Awake
 * caches the children and their starting tint and intensity, and Start blanks all three.
 * AlarmStart tweens the three back to the cached values and SlowToStop tweens them down to zero,
 * with iTween calling UpdateDegree, UpdateTint and UpdateIntensity by name on every step.
 */
using UnityEngine;

public class BeaconLight : MonoBehaviour {

	GameObject reflektor;
	private float angle;
	/// <summary>
	/// Spin speed in degrees per second; at 370 the reflector turns a little more than once per
	/// second.
	/// </summary>
	float degree = 370;
	float lightIntensity;

	Color tintColor;
	public AudioSource m_klaxon;


	GameObject flare;
	GameObject spotlight;

	void Awake()
	{
		reflektor = transform.Find("reflektor").gameObject;
		angle = 0f;
		flare = transform.Find("reflektor/flare2").gameObject;
		// The starting tint and intensity are kept here so AlarmStart can fade back up to them
		// after Start has zeroed them.
		tintColor = flare.renderer.material.GetColor("_TintColor");
		
		spotlight = transform.Find("reflektor/Spotlight").gameObject;
		lightIntensity = spotlight.light.intensity;
	}

	// Use this for initialization
	void Start () {

		Color icolor = flare.renderer.material.GetColor("_TintColor");
		icolor.a = 0;
		UpdateTint(icolor);
		UpdateDegree(0);
		UpdateIntensity(0);

	}
	
	// Update is called once per frame
	void Update () {
		angle += Time.deltaTime * degree;
		reflektor.transform.localEulerAngles = new Vector3(0, angle, 0);
		
		if(Input.GetKeyDown(KeyCode.R)) {
			AlarmStart();
			
		}
	}

	public void AlarmStart()
	{
		m_klaxon.Play();

		// The delays stagger the three tweens: the spin ramps up from 1 second, the flare from 2
		// seconds and the light from 3 seconds, each over 2 seconds.
		iTween.ValueTo(gameObject, iTween.Hash("delay", 1f, "from", degree, "to", 370f, "time", 2f, 
		                                       "onUpdate", "UpdateDegree", "easeType"
		                                       , iTween.EaseType.easeInQuart));
    	iTween.ValueTo(gameObject, iTween.Hash("delay", 2f, "from", flare.renderer.material.GetColor("_TintColor"), 
		                                       "to", tintColor, "time", 2f, 
		                                       "onUpdate", "UpdateTint", "easeType"
		                                       , iTween.EaseType.easeInQuart));
		iTween.ValueTo(gameObject, iTween.Hash("delay", 3f, "from", spotlight.light.intensity, "to", lightIntensity, "time", 2f, 
		                                       "onUpdate", "UpdateIntensity", "easeType"
		                                       , iTween.EaseType.easeInQuart));
	}

	public void SlowToStop()
	{
		m_klaxon.Stop();
		// Unlike AlarmStart, all three fades begin together and last 5 seconds, ending with a
		// still, unlit beacon.
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "from", degree, "to", 0f, "time", 5f, 
		                                       "onUpdate", "UpdateDegree", "easeType"
		                                       , iTween.EaseType.easeOutQuart));
		Color icolor = flare.renderer.material.GetColor("_TintColor");
		icolor.a = 0;
		
		iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "from", flare.renderer.material.GetColor("_TintColor"), 
		                                       "to", icolor, "time", 5f, 
		                                       "onUpdate", "UpdateTint", "easeType"
		                                       , iTween.EaseType.easeOutQuart));
   	 	iTween.ValueTo(gameObject, iTween.Hash("delay", 0f, "from", spotlight.light.intensity, "to", 0f, "time", 5f, 
		                                       "onUpdate", "UpdateIntensity", "easeType"
		                                       , iTween.EaseType.easeOutQuart));
    }

	void UpdateDegree(float d)
	{
		degree = d;
	}

	void UpdateTint(Color d)
	{
			// Both flare children receive the same tint, so the flare cached in Awake and its
			// sibling fade together.
			foreach (Transform child in reflektor.transform) {
			if (child.gameObject.name == "flare" || child.gameObject.name == "flare2")
				
				child.gameObject.renderer.material.SetColor("_TintColor", d);
		}
	}

	void UpdateIntensity(float d)
	{
		spotlight.light.intensity = d;
	}
}
