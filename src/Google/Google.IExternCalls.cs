/*
 * Declares two internal contracts: sign-in operations that return futures of a GoogleSignInUser,
 * and a future's pending flag, status code and result.
 */
namespace Google {
  internal interface ISignInImpl {
    Future<GoogleSignInUser> SignIn();

    Future<GoogleSignInUser> SignInSilently();

    void EnableDebugLogging(bool flag);

    void SignOut();

    void Disconnect();
  }

  internal interface FutureAPIImpl<T> {
    bool Pending { get; }
    GoogleSignInStatusCode Status { get; }
    T Result { get; }
  }
}
