/*
 * Runs the final-round voting screen on top of ScreenSelect's question layout. Setup stores the
 * candidate users and labels each slot as a video or a one-liner. The click handlers preview a
 * video, place a provisional tick and then confirm it into selectedAnswer. Update counts down the
 * 10-second limit and fades the alert once time runs out.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class ScreenFinalRound : ScreenSelect
	{
		[SerializeField]
		private Sprite spriteTick;
		[SerializeField]
		private Sprite spriteTickSelected;
		[SerializeField]
		private GameObject[] goCircImgs;
		[SerializeField]
		private RawImage[] imageProfilePics;
		[SerializeField]
		private Image[] imagePlays;
		[SerializeField]
		private Image[] imageEmojis;
		[SerializeField]
		private Image[] imageTicks;
		[SerializeField]
		private GameObject goConfirm;
		[SerializeField]
		private Text textConfirm;
		[SerializeField]
		private MediaPlayerCtrl mediaPlayerCtrl;

		private int selectedTick;
		private List<User> users;

		public override void Init()
		{
			maxTime = 10f;
			base.Init();

			goConfirm.SetActive(false);

			for (int i = 0, iLen = imageTicks.Length; i < iLen; ++i)
			{
				imageTicks[i].gameObject.SetActive(true);
				imagePlays[i].gameObject.SetActive(false);
				goCircImgs[i].gameObject.SetActive(false);
			}

			textQuestionNo.text = "FINAL ROUND";
			textQuestion.text = "Tap on the video or one-liner that you think should win";
		}

		private void Update()
		{
			// While time remains, the label uses the ceiling so it never shows 0s early. For
			// example, 3.2 seconds left shows "4s" and fills the ring to 3.2 / 10 = 0.32. On the
			// frame time crosses zero, the ticks and the confirm control are removed so no vote
			// can be confirmed.
			if (timeLeft > 0)
			{
				timeLeft -= Time.deltaTime;
				if (timeLeft > 0)
				{
					textTimeLeft.text = string.Format("{0}s", Mathf.CeilToInt(timeLeft));
					imageCircGradient.fillAmount = timeLeft / maxTime;
				}
				else
				{
					textTimeLeft.text = "Time's up!";
					imageCircGradient.fillAmount = 0;
					cgAlert.alpha = 1;

					goConfirm.SetActive(false);
					for (int i = 0, iLen = imageTicks.Length; i < iLen; ++i)
					{
						imageTicks[i].gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// After time is up, the alert stays opaque until timeAlertAnim reaches 1. It then
				// fades linearly over 0.4 seconds; at 1.2, for example, alpha is 1 - 0.2 * 2.5 =
				// 0.5.
				timeAlertAnim += Time.deltaTime;
				if (timeAlertAnim < 1)
				{
					cgAlert.alpha = 1;
				}
				else if (timeAlertAnim < 1.4f)
				{
					cgAlert.alpha = 1 - (timeAlertAnim - 1) * 2.5f;
				}
				else
				{
					cgAlert.alpha = 0;
				}
			}
		}

		/// <summary>
		/// Tapping a slot only previews its video and does not vote. The tap is ignored after time
		/// is up, after a vote, before Setup, or for one-liner slots.
		/// </summary>
		public void OnClickAnswer(int index)
		{
			if (timeLeft <= 0 || selectedAnswer != -1)
			{
				return;
			}

			if (users == null || string.IsNullOrEmpty(users[index].linkVideo))
			{
				return;
			}

			mediaPlayerCtrl.Load(users[index].linkVideo);
			mediaPlayerCtrl.Play();
		}

		public void OnClickAnswerSelect(int index)
		{
			if (selectedAnswer != -1 || timeLeft <= 0)
			{
				return;
			}

			selectedTick = index;

			for (int i = 0, iLen = imageTicks.Length; i < iLen; ++i)
			{
				if (selectedTick == i)
				{
					imageTicks[i].sprite = spriteTickSelected;
				}
				else
				{
					imageTicks[i].sprite = spriteTick;
				}
			}

			goConfirm.SetActive(true);
		}

		public void OnClickConfirm()
		{
			if (selectedAnswer != -1 || timeLeft <= 0 || selectedTick == -1)
			{
				return;
			}

			selectedAnswer = selectedTick;

			HighlightSelectedAnswer();
			goConfirm.SetActive(false);

			for (int i = 0, iLen = imageTicks.Length; i < iLen; ++i)
			{
				imageTicks[i].gameObject.SetActive(false);
			}
		}

		public void Setup(List<User> users)
		{
			this.users = users;

			// Slots are indexed by user position, so users.Count must not exceed the slot arrays.
			// Video slots show PLAY VIDEO on both text layers instead of the one-liner.
			for (int i = 0, iLen = users.Count; i < iLen; ++i)
			{
				if (!string.IsNullOrEmpty(users[i].linkVideo))
				{
					imagePlays[i].gameObject.SetActive(true);
					textAnswers[i].text = textAnswersMasked[i].text = "PLAY VIDEO";
				}
				else
				{
					textAnswers[i].text = textAnswersMasked[i].text = users[i].oneLiner;
				}

				goCircImgs[i].gameObject.SetActive(true);
			}
		}
	}
}
