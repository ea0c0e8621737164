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
