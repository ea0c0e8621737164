using UnityEngine;

/// <summary>
/// The level's opening camera move, on the main camera beside an animated FollowPlayer. The camera
/// waits at startOffset from the player (stage 0) until the level starts, holds there a moment (1),
/// flies to its follow place above the player (2), settles (3) and hands over to FollowPlayer (4),
/// which is when the player may move.
/// </summary>
public class CinematicMovement : MonoBehaviour
{
	public Vector3 startOffset = new Vector3(0f, 35f, 30f); // camera start, from the player
	public float startHoldTime = 1.0f;                      // seconds at the start, stage 1
	public float moveSpeed = 12.0f;                         // units per second, stage 2
	public float settleTime = 0.5f;                         // seconds at the end, stage 3
	public Vector3 followOffset = new Vector3(0f, 16.2f, 13.2f); // end place without a FollowPlayer

	private int stage = 0;
	private float stageTimer = 0f;
	private Vector3 lookPoint;
	private GameObject player;
	private FollowPlayer follow;

	// Use this for initialization
	void Start()
	{
		follow = GetComponent<FollowPlayer>();
		player = GameObject.FindGameObjectWithTag("Player");

		// Nothing to show: without a player, or when FollowPlayer is not animated and so never
		// waits for this move.
		if (player == null || (follow != null && !follow.IsAnim()))
		{
			stage = 4;
			return;
		}

		lookPoint = player.transform.position;
		transform.position = lookPoint + startOffset;
		transform.LookAt(lookPoint);
	}

	// Update is called once per frame
	void Update()
	{
		if (stage == 4)
		{
			return;
		}

		if (stage == 0)
		{
			if (GameManager.instance.IsLevelStarted())
			{
				stage = 1;
				stageTimer = 0f;
			}
		}
		else if (stage == 1)
		{
			stageTimer += Time.deltaTime;
			if (stageTimer >= startHoldTime)
			{
				stage = 2;
			}
		}
		else if (stage == 2)
		{
			Vector3 endLook = GetEndLookPoint();
			Vector3 endPos = endLook + GetEndOffset();

			// The look point moves in step with the camera, so both arrive together.
			float posDistance = Vector3.Distance(transform.position, endPos);
			float lookDistance = Vector3.Distance(lookPoint, endLook);
			float step = moveSpeed * Time.deltaTime;
			float lookStep = posDistance > 0f ? step * lookDistance / posDistance : lookDistance;

			transform.position = Vector3.MoveTowards(transform.position, endPos, step);
			lookPoint = Vector3.MoveTowards(lookPoint, endLook, lookStep);

			if (Vector3.Distance(transform.position, endPos) < 0.01f)
			{
				transform.position = endPos;
				lookPoint = endLook;
				stage = 3;
				stageTimer = 0f;
			}
		}
		else if (stage == 3)
		{
			lookPoint = GetEndLookPoint();
			transform.position = lookPoint + GetEndOffset();
			stageTimer += Time.deltaTime;
			if (stageTimer >= settleTime)
			{
				stage = 4;
			}
		}

		transform.LookAt(lookPoint);
	}

	// The stage of the opening move: 0 waiting for the level to start, 1 to 3 moving, 4 done.
	public int IsPreL()
	{
		return stage;
	}

	// Where FollowPlayer will look once it takes over, so the hand-over does not jump.
	private Vector3 GetEndLookPoint()
	{
		if (follow != null)
		{
			return follow.GetLookAtP();
		}
		return player != null ? player.transform.position : lookPoint;
	}

	private Vector3 GetEndOffset()
	{
		if (follow != null)
		{
			return follow.GetOffset();
		}
		return followOffset;
	}
}
