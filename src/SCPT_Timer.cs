using UnityEngine;

/// <summary>
/// The level clock, on the object tagged "Timer". It counts only while the level runs: from the
/// moment GameManager says the level has started until the level is won or lost.
/// </summary>
public class SCPT_Timer : MonoBehaviour
{
	private float currentTiming = 0f;

	// Use this for initialization
	void Start()
	{
		currentTiming = 0f;
	}

	// Update is called once per frame
	void Update()
	{
		GameManager gameManager = GameManager.instance;
		if (gameManager.IsLevelStarted() && !gameManager.IsGameLevelEnded())
		{
			currentTiming += Time.deltaTime;
		}
	}

	// The level's time so far, in seconds.
	public float GetCurrentTiming()
	{
		return currentTiming;
	}
}
