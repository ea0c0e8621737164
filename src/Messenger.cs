	#region Callback delegate declarations

	/// <summary>
	/// Overloads by arity, so handlers can take zero to three typed arguments.
	/// </summary>
	public delegate void Callback();
	public delegate void Callback<T>(T arg1);
	public delegate void Callback<T, U>(T arg1, U arg2);
	public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

	#endregion

public enum MessengerMode {
	/// <summary>
	/// Zero is the default value of this enum.
	/// </summary>
	DONT_REQUIRE_LISTENER = 0,
	REQUIRE_LISTENER,
}

/// <summary>
/// The listeners of every Messenger, by message name. One table serves all the arities, so a
/// name keeps one signature. It is static, so listeners stay registered across scene loads.
/// </summary>
internal static class MessengerInternal {
	public static readonly System.Collections.Generic.Dictionary<string, System.Delegate> eventTable = new System.Collections.Generic.Dictionary<string, System.Delegate>();

	public static void AddListener(string eventType, System.Delegate listener) {
		System.Delegate existing;
		if (eventTable.TryGetValue(eventType, out existing) && existing != null && existing.GetType() != listener.GetType()) {
			throw new ListenerException(string.Format("Attempting to add listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being added has type {2}", eventType, existing.GetType().Name, listener.GetType().Name));
		}
		eventTable[eventType] = System.Delegate.Combine(existing, listener);
	}

	// Removing a listener that is not registered does nothing.
	public static void RemoveListener(string eventType, System.Delegate listener) {
		System.Delegate existing;
		if (!eventTable.TryGetValue(eventType, out existing) || existing == null) {
			return;
		}
		if (existing.GetType() != listener.GetType()) {
			throw new ListenerException(string.Format("Attempting to remove listener with inconsistent signature for event type {0}. Current listeners have type {1} and listener being removed has type {2}", eventType, existing.GetType().Name, listener.GetType().Name));
		}
		System.Delegate remaining = System.Delegate.Remove(existing, listener);
		if (remaining == null) {
			eventTable.Remove(eventType);
		}
		else {
			eventTable[eventType] = remaining;
		}
	}

	// Returns the listeners of the given delegate type, or null when there are none.
	public static D GetListeners<D>(string eventType, MessengerMode mode) where D : class {
		System.Delegate existing;
		if (!eventTable.TryGetValue(eventType, out existing) || existing == null) {
			if (mode == MessengerMode.REQUIRE_LISTENER) {
				throw new BroadcastException(string.Format("Broadcasting message {0} but no listener found.", eventType));
			}
			return null;
		}
		D listeners = existing as D;
		if (listeners == null) {
			throw new BroadcastException(string.Format("Broadcasting message {0} but listeners have a different signature than the broadcaster ({1}, not {2}).", eventType, existing.GetType().Name, typeof(D).Name));
		}
		return listeners;
	}
}

/// <summary>
/// Thrown by a broadcast that needs a listener and has none, or whose arguments do not match the
/// listeners.
/// </summary>
public class BroadcastException : System.Exception {
	public BroadcastException(string msg) : base(msg) {
	}
}

/// <summary>
/// Thrown when a listener's signature differs from the ones already under that name.
/// </summary>
public class ListenerException : System.Exception {
	public ListenerException(string msg) : base(msg) {
	}
}

/// <summary>
/// Messages without arguments.
/// </summary>
public static class Messenger {
	public static void AddListener(string eventType, Callback handler) {
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType) {
		Broadcast(eventType, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, MessengerMode mode) {
		Callback callback = MessengerInternal.GetListeners<Callback>(eventType, mode);
		if (callback != null) {
			callback();
		}
	}
}

/// <summary>
/// Messages with one argument.
/// </summary>
public static class Messenger<T> {
	public static void AddListener(string eventType, Callback<T> handler) {
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T> handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1) {
		Broadcast(eventType, arg1, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode) {
		Callback<T> callback = MessengerInternal.GetListeners<Callback<T>>(eventType, mode);
		if (callback != null) {
			callback(arg1);
		}
	}
}

/// <summary>
/// Messages with two arguments.
/// </summary>
public static class Messenger<T, U> {
	public static void AddListener(string eventType, Callback<T, U> handler) {
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2) {
		Broadcast(eventType, arg1, arg2, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode) {
		Callback<T, U> callback = MessengerInternal.GetListeners<Callback<T, U>>(eventType, mode);
		if (callback != null) {
			callback(arg1, arg2);
		}
	}
}

/// <summary>
/// Messages with three arguments.
/// </summary>
public static class Messenger<T, U, V> {
	public static void AddListener(string eventType, Callback<T, U, V> handler) {
		MessengerInternal.AddListener(eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T, U, V> handler) {
		MessengerInternal.RemoveListener(eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3) {
		Broadcast(eventType, arg1, arg2, arg3, MessengerMode.DONT_REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode) {
		Callback<T, U, V> callback = MessengerInternal.GetListeners<Callback<T, U, V>>(eventType, mode);
		if (callback != null) {
			callback(arg1, arg2, arg3);
		}
	}
}
