/*
 * Holds the login panel's title, email and password inputs, and finish label.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class PanelSignInLogin : Panel
	{
		public Text textTitle;
		public InputField inputEmail;
		public InputField inputPassword;
		public Text textFinish;
	}
}
