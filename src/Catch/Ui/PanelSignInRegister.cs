/*
 * Holds references to the registration form's inputs, labels, gender dropdown and newsletter
 * opt-out toggle, which other code reads and fills in. It has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class PanelSignInRegister : Panel
	{
		public Text textTitle;
		public Text textAlready;
		public Text textSignIn;
		public InputField inputEmail;
		public InputField inputPassword0;
		public InputField inputPassword1;
		public InputField inputName;
		public InputField inputSurname;
		public Dropdown dropdownSex;
		public Toggle toggleNewsletterOptOut;
		public Text textNewsletterOptOut;
		public Text textPrivacyPolicy;
		public Text textFinish;
		public Text textAgreeTermsOfService;
		public Text textTermsOfService;
	}
}
