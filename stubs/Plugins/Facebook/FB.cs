// Stand-in for the Facebook SDK for Unity (namespace Facebook.Unity), a sign-in service: it signs
// in a stand-in account at once. Only the members that this project calls.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result);

    public interface ILoginResult
    {
        string Error { get; }
        bool Cancelled { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string UserId { get; internal set; }
        public string TokenString { get; internal set; }
    }

    public static class FB
    {
        /// <summary>
        /// The account that the phone signs in with: a setting, from FACEBOOK_USER_ID by default; null or
        /// empty stands for a person who cancels.
        /// </summary>
        public static string StandInUserId = Environment.GetEnvironmentVariable("FACEBOOK_USER_ID") ?? "100000000000001";

        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete();
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            AccessToken.CurrentAccessToken = string.IsNullOrEmpty(StandInUserId) ? null : new AccessToken { UserId = StandInUserId, TokenString = Guid.NewGuid().ToString("N") };
            callback(new LoginResult { Cancelled = AccessToken.CurrentAccessToken == null });
        }

        class LoginResult : ILoginResult
        {
            public string Error { get; set; }
            public bool Cancelled { get; set; }
        }
    }
}
