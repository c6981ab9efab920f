using Catch.Ui;
using IO.Swagger;
using UnityEngine;

namespace Catch
{
	/// <summary>
	/// The behaviour that the engine starts: signs in with the kept token, opens the entry screen and
	/// applies the screens' commands.
	/// </summary>
	public class Main : MonoBehaviour
	{
		public const string PlayerPrefsUserToken = "PLAYER_PREFS_USER_TOKEN";
		const string LanguageKey = "en";
		const string Platform = "android";
		const string Version = "1.0";

		public UiManager uiManager;

		void Start()
		{
			uiManager.ReceivedUiCommand += command => command.Apply(this);
			SwaggerWrapper.OnUserLogin += OnLogin;
			SwaggerWrapper.OnUserRegister += OnLogin;

			SwaggerWrapper.Init(LanguageKey, Platform, Version, PlayerPrefs.GetString(PlayerPrefsUserToken, null));
			if (SwaggerWrapper.IsLoggedIn())
			{
				uiManager.HandleLogin();
			}
			uiManager.Init();
		}

		void OnDestroy()
		{
			SwaggerWrapper.OnUserLogin -= OnLogin;
			SwaggerWrapper.OnUserRegister -= OnLogin;
		}

		void OnLogin(bool success)
		{
			if (success)
			{
				uiManager.HandleLogin();
			}
		}

		public void SignOut()
		{
			PlayerPrefs.DeleteKey(PlayerPrefsUserToken);
			SwaggerWrapper.Reset();
			uiManager.Init();
		}
	}
}
