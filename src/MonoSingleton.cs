using UnityEngine;

/// <summary>
/// Base of the scene-wide managers. instance returns the one in the scene, or makes a new object
/// holding it, and Init runs once for that instance either way. After a scene load destroys the
/// instance, the next read of instance finds or creates another one.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T>
{
	private static T m_instance;
	private bool m_isInitialised;

	public static T instance
	{
		get
		{
			// A destroyed instance compares equal to null, so it is replaced here.
			if (m_instance == null)
			{
				T found = (T)FindObjectOfType(typeof(T));
				if (found == null)
				{
					// AddComponent wakes the new component, and Awake below may already take it
					// as the instance and run Init.
					found = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				if (m_instance == null)
				{
					m_instance = found;
				}
			}
			m_instance.InitOnce();
			return m_instance;
		}
	}

	// Subclasses need not call this: a scene object that wakes before anyone asks for instance
	// becomes the instance. A later duplicate stays as it is and is not initialised.
	private void Awake()
	{
		if (m_instance == null)
		{
			m_instance = (T)this;
		}

		if (m_instance == this)
		{
			InitOnce();
		}
		else
		{
			Debug.LogWarning("Another " + typeof(T).Name + " woke up on " + name + "; the instance on " + m_instance.name + " is kept.");
		}
	}

	// The flag is set before Init runs, so an Init that reads instance does not start it again.
	private void InitOnce()
	{
		if (m_isInitialised)
		{
			return;
		}
		m_isInitialised = true;
		Init();
	}

	public virtual void Init()
	{
	}
}
