namespace ChartboostSDK {
/// <summary>
/// CBStatusBarBehavior enum class that is used for setting the status bar's appearance behavior
///
/// Available only for iOS
/// </summary>
	public enum CBStatusBarBehavior
	{
		/// <summary>
		/// Explicit values; Ignore is 0 and so also the default.
		/// </summary>
		Ignore = 0,                  // don't adjust (default)
		RespectButtons = 1,          // adjust if status bar buttons visible
		Respect = 2,                 // always adjust if possible
	}
}
