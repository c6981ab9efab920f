/*
 * Static wrapper over the generated Swagger API clients that caches the current user, quiz and
 * location list. Each request runs synchronously and updates the cache. Any exception is reported
 * through PanelError.Set, and then the matching event is raised with a success flag. Init stores
 * the language, platform and version that later requests send, so it must be called first. The
 * getters expose the cached values.
 */
using System;
using UnityEngine;
using IO.Swagger.Api;
using IO.Swagger.Client;
using IO.Swagger.Model;
using System.Collections.Generic;
using Catch.Ui;

namespace IO.Swagger
{
	public static class SwaggerWrapper
	{
		public delegate void EventHandler(bool success);
		public static event EventHandler OnInit;
		public static event EventHandler OnUserLogin;
		public static event EventHandler OnUserRegister;
		public static event EventHandler OnLocations;
		public static event EventHandler OnQuizDetail;
		public static event EventHandler OnUpdateProfile;

		private static string LanguageKey;
		private static string Platform;
		private static string Version;

		private static User user;
		private static Quiz quiz;
		private static List<Location> locations;

		/// <summary>
		/// The user and quiz are cached only when they carry a token or an Id; when either is
		/// missing, any earlier cached value stays in place. A null reply still counts as success.
		/// </summary>
		public static void Init(string xLanguageKey, string xPlatform, string xVersion, string xUserToken = null)
		{
			LanguageKey = xLanguageKey;
			Platform = xPlatform;
			Version = xVersion;

			var apiInstance = new InitApi();
			bool isSuccessful = false;
			try
			{
				Init init = apiInstance.Init(xLanguageKey, xPlatform, xVersion, xUserToken);

				if (init != null)
				{
					if (init.User != null)
					{
						if (!string.IsNullOrEmpty(init.User.Token))
						{
							user = init.User;
						}
					}

					if (init.Quiz != null)
					{
						if (!string.IsNullOrEmpty(init.Quiz.Id))
						{
							quiz = init.Quiz;
						}
					}
				}

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling InitApi.Init: " + e.Message);
			}

			// Events fire after the cache is updated, so handlers can read the result through the
			// getters. The flag is false whenever an exception was caught.
			if (OnInit != null)
			{
				OnInit(isSuccessful);
			}
		}

		/// <summary>
		/// Clears the cached session data but keeps the stored language, platform and version, and
		/// any token saved in PlayerPrefs.
		/// </summary>
		public static void Reset()
		{
			user = null;
			locations = null;
			quiz = null;
		}

		public static void Login(Auth body)
		{
			var apiInstance = new UserApi();
			bool isSuccessful = false;
			try
			{
				User loggedUser = apiInstance.Login(LanguageKey, Platform, Version, body);

				if (loggedUser == null || string.IsNullOrEmpty(loggedUser.Id))
				{
					throw new Exception("Server returned empty user with params: " + body.ToJson());
				}

				// The cache changes only after the response passes validation.
				user = loggedUser;

				// Persists the new token in PlayerPrefs, overwriting any token saved by an earlier
				// login or registration.
				PlayerPrefs.SetString("PLAYER_PREFS_USER_TOKEN", user.Token);

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling UserApi.Login: " + e.Message);
			}

			if (OnUserLogin != null)
			{
				OnUserLogin(isSuccessful);
			}
		}

		public static void Register(Register body)
		{
			var apiInstance = new UserApi();
			bool isSuccessful = false;
			try
			{
				User registeredUser = apiInstance.Register(LanguageKey, Platform, Version, body);

				if (registeredUser == null || string.IsNullOrEmpty(registeredUser.Id))
				{
					throw new Exception("Server returned empty user with params: " + body.ToJson());
				}

				// As in Login, a validated reply replaces both the cached user and the stored
				// token.
				user = registeredUser;

				PlayerPrefs.SetString("PLAYER_PREFS_USER_TOKEN", user.Token);

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling UserApi.Register: " + e.Message);
			}

			if (OnUserRegister != null)
			{
				OnUserRegister(isSuccessful);
			}
		}

		public static void Locations()
		{
			var apiInstance = new InitApi();
			bool isSuccessful = false;
			try
			{
				// Sends the cached token, or an empty string when no user is cached.
				locations = apiInstance.Locations(LanguageKey, Platform, Version, GetUserToken());

				if (locations == null || locations.Count == 0)
				{
					throw new Exception("Server returned empty list of locations with param: " + GetUserToken());
				}

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling InitApi.Locations: " + e.Message);
			}

			if (OnLocations != null)
			{
				OnLocations(isSuccessful);
			}
		}

		public static void QuizDetail()
		{
			var apiInstance = new UserApi();
			bool isSuccessful = false;
			try
			{
				// Needs a cached user. With none, GetUser() returns null, and the resulting
				// exception is caught and reported as a failure.
				quiz = apiInstance.QuizDetail(LanguageKey, Platform, Version, GetUser().Id);

				if (quiz == null)
				{
					throw new Exception("Server returned empty quiz with param: " + GetUser().Id);
				}

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling UserApi.QuizDetail: " + e.Message);
			}

			if (OnQuizDetail != null)
			{
				OnQuizDetail(isSuccessful);
			}
		}
		
		public static void UpdateProfile(UpdateProfile body)
		{
			var apiInstance = new UserApi();
			bool isSuccessful = false;
			try
			{
				// Also needs a cached user for its token. The reply replaces the cached user, so
				// GetUser afterwards returns the server's copy.
				User updatedUser = apiInstance.UpdateProfile(LanguageKey, Platform, Version, user.Token, body);

				if (updatedUser == null || string.IsNullOrEmpty(updatedUser.Id))
				{
					throw new Exception("Server returned empty user with params: " + body.ToJson());
				}

				user = updatedUser;

				isSuccessful = true;
			}
			catch (Exception e)
			{
				PanelError.Set("Exception when calling UserApi.UpdateProfile: " + e.Message);
			}

			if (OnUpdateProfile != null)
			{
				OnUpdateProfile(isSuccessful);
			}
		}

		/// <summary>
		/// Builds a local three-question sample quiz without contacting the server, only for a
		/// logged-in user, and reports it through OnQuizDetail as a success.
		/// </summary>
		public static void CheatQuizDetail()
		{
			if (!IsLoggedIn())
			{
				return;
			}

			string id = "0";
			string title = "Example Title";

			List<Question> questions = new List<Question> ();
			questions.Add (new Question (
				"This is an example of a first question",
				new List<Answer> () {
					new Answer ("Choice 1"),
					new Answer ("Choice 2"),
					new Answer ("Choice 3"),
				},
				10
			));
			questions.Add (new Question (
				"This is an example of a second question",
				new List<Answer> () {
					new Answer ("Choice 1"),
					new Answer ("Choice 2"),
					new Answer ("Choice 3"),
				},
				50
			));
			questions.Add (new Question (
				"This is an example of a third question",
				new List<Answer> () {
					new Answer ("Choice 1"),
					new Answer ("Choice 2"),
					new Answer ("Choice 3"),
				},
				90
			));

			// The start is 10 seconds from now, written with the current culture's ToString.
			// DateTime.TryParse in ScreenNextShow reads it back with that same culture.
			string startDate = (DateTime.Now.AddSeconds (10)).ToString ();

			var user1 = new User (
				"0",
				"0",
				"Catch",
				"Shmatch",
				string.Empty
			);

			var user2 = new User (
				"0",
				"0",
				"Host",
				"Shmost",
				string.Empty
			);

			string prize = "Example Award";
			string streamLink = "streamLink";

			quiz = new Quiz (
				id,
				title,
				questions,
				startDate,
				user1,
				user2,
				prize,
				streamLink
			);

			if (OnQuizDetail != null)
			{
				OnQuizDetail(true);
			}
		}

		/// <summary>
		/// Returns an empty string rather than null when no user is cached.
		/// </summary>
		public static string GetUserToken()
		{
			if (user != null)
			{
				return user.Token;
			}

			return string.Empty;
		}
		
		public static User GetUser()
		{
			if (user != null)
			{
				return user;
			}

			return null;
		}

		public static Quiz GetQuiz()
		{
			if (quiz != null)
			{
				return quiz;
			}

			return null;
		}

		public static List<Location> GetLocations()
		{
			if (locations != null)
			{
				return locations;
			}

			return null;
		}

		/// <summary>
		/// A cached user without a token does not count as logged in.
		/// </summary>
		public static bool IsLoggedIn()
		{
			return (user != null) && !string.IsNullOrEmpty(user.Token);
		}
	}
}
