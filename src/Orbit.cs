/*
 * Spins an object named Particle 1, 2 or 3 around its parent's position by 25 degrees each frame.
 * The axis is a fixed unit diagonal in the XY plane or the parent's right axis.
 */
using UnityEngine;

public class Orbit : MonoBehaviour
{
	Vector3 m_particleVector1;
	Vector3 m_particleVector2;

	void Start ()
	{
		m_particleVector1 = new Vector3(-0.7071068f, 0.7071068f, 0);
		m_particleVector2 = new Vector3(0.7071068f, 0.7071068f, 0);
	}
	
	void Update ()
	{
		if (this.gameObject.name == "Particle 1")
		{
			transform.RotateAround(transform.parent.position, m_particleVector1, 25);
		}
		else if (this.gameObject.name == "Particle 2")
		{
			transform.RotateAround(transform.parent.position, transform.parent.right, 25);
		}
		else if (this.gameObject.name == "Particle 3")
		{
			transform.RotateAround(transform.parent.position, m_particleVector2, 25);
		}
	}
}
