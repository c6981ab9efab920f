/*
 * Calls the user endpoints, each through ApiClient.CallApi, which sends one request and returns
 * the JSON answer as the model, or throws ApiException on an error status. Sign-in and
 * registration send no user token; profile updates send one.
 */
using System;
using System.Net.Http;
using IO.Swagger.Client;
using IO.Swagger.Model;

namespace IO.Swagger.Api
{
	public class UserApi
	{
		public User Login(string xLanguageKey, string xPlatform, string xVersion, Auth body)
		{
			return ApiClient.CallApi<User>(HttpMethod.Post, "/user/login", xLanguageKey, xPlatform, xVersion, null, body);
		}

		public User Register(string xLanguageKey, string xPlatform, string xVersion, Register body)
		{
			return ApiClient.CallApi<User>(HttpMethod.Post, "/user/register", xLanguageKey, xPlatform, xVersion, null, body);
		}

		/// <summary>
		/// The next quiz for the user with that id.
		/// </summary>
		public Quiz QuizDetail(string xLanguageKey, string xPlatform, string xVersion, string id)
		{
			// The id is escaped so that it stays one path segment: "a/b" becomes a%2Fb.
			return ApiClient.CallApi<Quiz>(HttpMethod.Get, "/user/" + Uri.EscapeDataString(id) + "/quiz", xLanguageKey, xPlatform, xVersion, null, null);
		}

		/// <summary>
		/// Changes only the fields that the body sends.
		/// </summary>
		public User UpdateProfile(string xLanguageKey, string xPlatform, string xVersion, string xUserToken, UpdateProfile body)
		{
			return ApiClient.CallApi<User>(HttpMethod.Put, "/user/profile", xLanguageKey, xPlatform, xVersion, xUserToken, body);
		}
	}
}
