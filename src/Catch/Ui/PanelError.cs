/*
 * Shows a short-lived error message and keeps a rolling fullscreen log. Awake registers the single
 * instance. Set restarts a show-then-fade timer, which Update turns into the panel's alpha.
 * LogFullscreen appends to a text that is capped at 500 characters.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class PanelError : Panel
	{
		public static Text textFullscreen;
		const float periodFadeOut = 4.5f;
		const float period = 5f;

		static PanelError instance;
		[SerializeField]
		private Text text;
		[SerializeField]
		private Text textFs;
		private float timer;

		private void Awake()
		{
			instance = this;
			textFullscreen = textFs;
			timer = period;
			canvasGroup.alpha = 0;
		}

		private void Update()
		{
			if (timer < periodFadeOut)
			{
				timer += Time.deltaTime;
				canvasGroup.alpha = 1;
			}
			else if (timer < period)
			{
				timer += Time.deltaTime;
				if (timer < period)
				{
					// The fade runs over the last half second. For example, a timer of 4.75 gives
					// (5 - 4.75) / 0.5 = 0.5.
					canvasGroup.alpha = (period - timer) / (period - periodFadeOut);
				}
				else
				{
					canvasGroup.alpha = 0;
				}
			}
		}

		public static void Set(string s)
		{
			if (instance == null)
			{
				return;
			}

			instance.text.text = s;
			instance.timer = 0;
		}

		public static void LogFullscreen(string s)
		{
			// This needs Awake to have assigned textFullscreen first. Past 500 characters only the
			// newest 500 are kept, so the oldest lines are cut, possibly mid-line.
			textFullscreen.text += s + "\n";
			if (textFullscreen.text.Length > 500)
			{
				textFullscreen.text = textFullscreen.text.Substring(textFullscreen.text.Length - 500);
			}

			Debug.Log(s);
		}
	}
}
