namespace ChartboostSDK {
/// <summary>
/// Click error enum class
/// </summary>
	public enum CBClickError
	{
		/// <summary>
		/// Values run from 0 in order; UriInvalid is the default.
		/// </summary>
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
