using UnityEngine;

/// <summary>
/// The menus' background music, on the object named "BackgroundMusic". It plays from the start,
/// and FadeOut brings its AudioSource down to silence and stops it, as the game starts.
/// </summary>
public class MenuMusic : MonoBehaviour
{
	public float fadeOutTime = 1.0f;

	private bool isFading = false;

	// Use this for initialization
	void Start()
	{
		if (audio == null)
		{
			Debug.LogWarning("MenuMusic needs an AudioSource on " + name);
			return;
		}
		if (!audio.isPlaying)
		{
			audio.Play();
		}
	}

	// Fades the volume to 0 over fadeOutTime, then stops the music. Calls during a fade are ignored.
	public void FadeOut()
	{
		if (isFading || audio == null)
		{
			return;
		}
		isFading = true;

		// ignoretimescale keeps the fade going even if the game is paused at time scale 0.
		iTween.ValueTo(gameObject, iTween.Hash(
			"from", audio.volume,
			"to", 0f,
			"time", fadeOutTime,
			"onupdate", "OnFadeUpdate",
			"onupdatetarget", gameObject,
			"oncomplete", "OnFadeComplete",
			"oncompletetarget", gameObject,
			"ignoretimescale", true
			));
	}

	// Called by name from the iTween onupdate.
	private void OnFadeUpdate(float volume)
	{
		if (audio != null)
		{
			audio.volume = volume;
		}
	}

	// Called by name from the iTween oncomplete.
	private void OnFadeComplete()
	{
		if (audio != null)
		{
			audio.volume = 0f;
			audio.Stop();
		}
		isFading = false;
	}
}
