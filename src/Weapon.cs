/*
 * Base for weapons, giving the mouse's point on the y = 0 ground plane and the flat unit direction
 * toward it.
 */
using UnityEngine;

public class Weapon : MonoBehaviour {

	public void Test()
	{
		Debug.Log("Weapon: Test()");
	}

	public Vector3 MousePos()
	{
		Plane playerPlane = new Plane(Vector3.up, Vector3.zero);
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

		float hitdist;
		playerPlane.Raycast(ray, out hitdist);

		return ray.GetPoint(hitdist);
	}

	public Vector3 MouseDir(Vector3 position)
	{
		Vector3 dist = MousePos() - position;
		// Zeroing y before normalizing keeps the direction horizontal.
		dist.y = 0;
		return dist.normalized;
	}
}
