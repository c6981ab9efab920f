namespace Google {
  /// <summary>
  /// Common return codes.
  /// </summary>
  public enum GoogleSignInStatusCode {
    /// <summary>
    /// Returned when data is fetched remotely due to a non-existent (or stale) local cache.
    /// </summary>
    SuccessCached = -1,

    /// <summary>
    /// Returned on success.
    /// </summary>
    Success = 0,

    /// <summary>
    /// Returned when the client is not connected to Google Play Games.
    /// </summary>
    ApiNotConnected = 1,

    /// <summary>
    /// Returned when the user cancels the sign-in flow.
    /// </summary>
    Canceled = 2,

    /// <summary>
    /// Returned when the API call is interrupted.
    /// </summary>
    Interrupted = 3,

    /// <summary>
    /// Returned when the sign in is using an invalid account.
    /// </summary>
    InvalidAccount = 4,

    /// <summary>
    /// Returned when an API calls times out.
    /// </summary>
    Timeout = 5,

    /// <summary>
    /// Returned to indicate developer error, for example when an API
    /// call is made without enabling the API, providing invalid arguments,
    /// or referencing non-existent leaderboards or achievements.  Developers
    /// are referenced the logcat output for specific errors.
    /// </summary>
    DeveloperError = 6,

    /// <summary>
    /// Returned to indicate an internal error occurred.
    /// </summary>
    InternalError = 7,

    /// <summary>
    /// Returned when a request fails due to a network error.
    /// </summary>
    NetworkError = 8,

    /// <summary>
    /// Returned to indicate an unexpected error.
    /// </summary>
    Error = 9
  }
}
