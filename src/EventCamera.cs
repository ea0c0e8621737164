using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows each event (an object tagged "Event" with surviveEvent or ClearAll) once, when it is
/// triggered: the camera pans to it (stage 1), holds (2), pans back to the player (3) and settles
/// (4), then reports 5 and FollowPlayer follows the player again. 0 means no event was shown yet.
/// The player cannot move during stages 1 to 4.
/// </summary>
public class EventCamera : MonoBehaviour
{
	public float moveSpeed = 25.0f;                     // units per second, stages 1 and 3
	public float holdTime = 1.0f;                       // seconds on the event, stage 2
	public float settleTime = 0.25f;                    // seconds back on the player, stage 4
	public Vector3 offset = new Vector3(0f, 16.2f, 13.2f); // from the look point without a FollowPlayer

	private int stage = 0;
	private float stageTimer = 0f;
	private Vector3 lookPoint;
	private GameObject currentEvent;
	private List<GameObject> shownEvents = new List<GameObject>();
	private FollowPlayer follow;
	private CinematicMovement cinematic;
	private GameObject player;

	// Use this for initialization
	void Start()
	{
		follow = GetComponent<FollowPlayer>();
		cinematic = GetComponent<CinematicMovement>();
	}

	// Update is called once per frame
	void Update()
	{
		if (!GameManager.instance.IsLevelStarted() || GameManager.instance.IsGameLevelEnded())
		{
			return;
		}

		player = GameObject.FindGameObjectWithTag("Player");
		if (player == null)
		{
			return;
		}

		if (stage == 0 || stage == 5)
		{
			// No event shot during the opening move.
			if (cinematic != null && cinematic.IsPreL() != 4)
			{
				return;
			}
			currentEvent = FindNewTriggeredEvent();
			if (currentEvent == null)
			{
				return;
			}
			shownEvents.Add(currentEvent);
			lookPoint = follow != null ? follow.GetLookAtP() : player.transform.position;
			stage = 1;
			stageTimer = 0f;
		}

		if (stage == 1)
		{
			// An event gone in the meantime is skipped.
			if (currentEvent == null)
			{
				stage = 3;
			}
			else
			{
				Vector3 eventPoint = currentEvent.transform.position;
				eventPoint.y = lookPoint.y;
				if (MoveLookPoint(eventPoint))
				{
					stage = 2;
					stageTimer = 0f;
				}
			}
		}
		else if (stage == 2)
		{
			stageTimer += Time.deltaTime;
			if (stageTimer >= holdTime || currentEvent == null)
			{
				stage = 3;
			}
		}
		else if (stage == 3)
		{
			// FollowPlayer looks at the player when it takes over again.
			if (MoveLookPoint(player.transform.position))
			{
				stage = 4;
				stageTimer = 0f;
			}
		}
		else if (stage == 4)
		{
			lookPoint = player.transform.position;
			stageTimer += Time.deltaTime;
			if (stageTimer >= settleTime)
			{
				stage = 5;
				currentEvent = null;
			}
		}

		transform.position = lookPoint + GetOffset();
		transform.LookAt(lookPoint);
	}

	// 0 idle (no event yet), 1 to 4 moving to an event and back, 5 finished.
	public int isEventCam()
	{
		return stage;
	}

	// The first event that has just been triggered and was not shown before, or null.
	private GameObject FindNewTriggeredEvent()
	{
		foreach (GameObject ev in GameObject.FindGameObjectsWithTag("Event"))
		{
			if (shownEvents.Contains(ev))
			{
				continue;
			}
			surviveEvent survive = ev.GetComponent<surviveEvent>();
			ClearAll clearAll = ev.GetComponent<ClearAll>();
			if ((survive != null && survive.isTriggered() == 1) || (clearAll != null && clearAll.isTriggered() == 1))
			{
				return ev;
			}
		}
		return null;
	}

	// Moves the look point toward the target; true once it is there.
	private bool MoveLookPoint(Vector3 target)
	{
		lookPoint = Vector3.MoveTowards(lookPoint, target, moveSpeed * Time.deltaTime);
		return Vector3.Distance(lookPoint, target) < 0.01f;
	}

	private Vector3 GetOffset()
	{
		if (follow != null)
		{
			return follow.GetOffset();
		}
		return offset;
	}
}
