using System.Threading.Tasks;
using Catch.Ui;
using Google;
using IO.Swagger;
using IO.Swagger.Model;

namespace Catch
{
	/// <summary>
	/// Signs in with Google, then with the API by that account's id and token. The answer is handled
	/// on the frame loop's thread.
	/// </summary>
	public static class GoogleSignInWrapper
	{
		public static void InitAndLogin(bool silently)
		{
			Task<GoogleSignInUser> signIn = silently ? GoogleSignIn.DefaultInstance.SignInSilently() : GoogleSignIn.DefaultInstance.SignIn();
			signIn.ContinueWith(OnSignIn, TaskScheduler.FromCurrentSynchronizationContext());
		}

		static void OnSignIn(Task<GoogleSignInUser> signIn)
		{
			if (signIn.IsFaulted || signIn.IsCanceled)
			{
				PanelError.Set("Google login failed: " + (signIn.Exception != null ? signIn.Exception.InnerException.Message : "cancelled"));
				return;
			}

			SwaggerWrapper.Login(new Auth(null, null, null, null, signIn.Result.UserId, signIn.Result.IdToken, null));
		}
	}
}
