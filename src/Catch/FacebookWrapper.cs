/*
 * Runs Facebook sign-in, initialising the SDK first when needed, then passes the account's id and
 * token to SwaggerWrapper.Login; failures go to the error panel instead.
 */
using System.Collections.Generic;
using Catch.Ui;
using Facebook.Unity;
using IO.Swagger;
using IO.Swagger.Model;

namespace Catch
{
	/// <summary>
	/// Signs in with Facebook, then with the API by that account's id and token.
	/// </summary>
	public static class FacebookWrapper
	{
		public static void InitAndLogin()
		{
			if (FB.IsInitialized)
			{
				Login();
			}
			else
			{
				FB.Init(Login);
			}
		}

		static void Login()
		{
			FB.LogInWithReadPermissions(new List<string>() { "public_profile", "email" }, OnLogin);
		}

		static void OnLogin(ILoginResult result)
		{
			if (result.Cancelled || !string.IsNullOrEmpty(result.Error) || AccessToken.CurrentAccessToken == null)
			{
				PanelError.Set("Facebook login failed: " + (result.Error ?? "cancelled"));
				return;
			}

			AccessToken token = AccessToken.CurrentAccessToken;
			// Only the Facebook id and token are filled; the email, password, Google and push
			// fields stay null.
			SwaggerWrapper.Login(new Auth(null, null, token.UserId, token.TokenString, null, null, null));
		}
	}
}
