/*
 * Holds the text labels of the main sign-in choice panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class PanelSignInMain : Panel
	{
		public Text textSignInSocial;
		public Text textOr;
		public Text textSignInEmail;
		public Text textSocialNoPost;
	}
}
