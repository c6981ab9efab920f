// Stand-in for the rest of the Google Sign-In plug-in (namespace Google; src/Google holds its
// other files). GoogleSignInImpl stands in for the phone's Google account sign-in: it answers at
// once with a stand-in account. Only the members that this project calls.
using System;
using System.Threading.Tasks;

namespace Google
{
    public class GoogleSignInUser
    {
        public string UserId { get; internal set; }
        public string IdToken { get; internal set; }
    }

    public class Future<T>
    {
        private readonly FutureAPIImpl<T> apiImpl;

        internal Future(FutureAPIImpl<T> apiImpl)
        {
            this.apiImpl = apiImpl;
        }

        public bool Pending => apiImpl.Pending;
        public GoogleSignInStatusCode Status => apiImpl.Status;
        public T Result => apiImpl.Result;
    }

    public class SignInException : Exception
    {
        public SignInException(GoogleSignInStatusCode status) : base("Google sign-in ended with " + status)
        {
            Status = status;
        }

        public GoogleSignInStatusCode Status { get; }
    }

    /// <summary>
    /// The public face of the plug-in over its platform implementation.
    /// </summary>
    public class GoogleSignIn
    {
        private readonly ISignInImpl impl;

        internal GoogleSignIn(ISignInImpl impl)
        {
            this.impl = impl;
        }

        public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn(new GoogleSignInImpl());

        public Task<GoogleSignInUser> SignIn() => Wait(impl.SignIn());
        public Task<GoogleSignInUser> SignInSilently() => Wait(impl.SignInSilently());

        static async Task<GoogleSignInUser> Wait(Future<GoogleSignInUser> future)
        {
            while (future.Pending)
            {
                await Task.Delay(10).ConfigureAwait(false);
            }
            if (future.Status != GoogleSignInStatusCode.Success && future.Status != GoogleSignInStatusCode.SuccessCached)
            {
                throw new SignInException(future.Status);
            }
            return future.Result;
        }
    }

    public class GoogleSignInImpl : ISignInImpl
    {
        /// <summary>
        /// The phone's Google account: a setting, from GOOGLE_USER_ID by default; null or empty stands for
        /// a person who cancels.
        /// </summary>
        public static string StandInUserId = Environment.GetEnvironmentVariable("GOOGLE_USER_ID") ?? "100000000000002";

        private GoogleSignInUser signedIn;

        public Future<GoogleSignInUser> SignIn()
        {
            signedIn = string.IsNullOrEmpty(StandInUserId) ? null : new GoogleSignInUser { UserId = StandInUserId, IdToken = Guid.NewGuid().ToString("N") };
            return SignInSilently();
        }

        public Future<GoogleSignInUser> SignInSilently() => new Future<GoogleSignInUser>(new Answer(signedIn));

        public void EnableDebugLogging(bool flag)
        {
        }

        public void SignOut() => signedIn = null;

        public void Disconnect() => signedIn = null;

        class Answer : FutureAPIImpl<GoogleSignInUser>
        {
            public Answer(GoogleSignInUser result)
            {
                Result = result;
            }

            public bool Pending => false;
            public GoogleSignInStatusCode Status => Result == null ? GoogleSignInStatusCode.Canceled : GoogleSignInStatusCode.Success;
            public GoogleSignInUser Result { get; }
        }
    }
}
