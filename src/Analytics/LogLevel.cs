namespace Analytics
{
	/// <summary>
	/// Log level.
	/// </summary>
	public enum LogLevel
	{
		/// <summary>
		/// No logs.
		/// </summary>
		None,

		/// <summary>
		/// Log only the critical messages. Recommended for release builds to protect user privacy.
		/// </summary>
		CriticalOnly,

		/// <summary>
		/// Log verbose debug messages in a Debug-Release build for validating the integration.
		/// </summary>
		Debug,
		
		/// <summary>
		/// Log all error and debug messages for Debug versions only.
		/// </summary>
		All
	}
}
