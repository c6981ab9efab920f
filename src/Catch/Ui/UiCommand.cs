/*
 * Command objects that each perform one action against Main when Apply is called: opening the
 * user's own profile, opening a screen with a clear flag, or signing out.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public abstract class UiCommand
	{
		public abstract void Apply (Main main);
	}

	public class UiCommandEditProfile : UiCommand
	{
		public override void Apply (Main main)
		{
			main.uiManager.OnClickMyProfile ();
		}
	}

	public class UiCommandOpenScreen : UiCommand
	{
		public UiState state;
		public bool clear;

		public override void Apply (Main main)
		{
			main.uiManager.OpenScreen (state, clear);
		}
	}

	public class UiCommandSignOut : UiCommand
	{
		public override void Apply (Main main)
		{
			main.SignOut ();
		}
	}
}
