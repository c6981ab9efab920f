/*
 * Shows a countdown to the start time of SwaggerWrapper's cached quiz. Init parses the start date
 * and enables the countdown only for a future time, throwing when the date is unparsable or
 * already past. Update then rewrites the label about once per second.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using IO.Swagger;

namespace Catch.Ui
{
	public class ScreenNextShow : UiScreen
	{
		[SerializeField]
		private Text textNextShowStarts;
		[SerializeField]
		private Text textTime;
		[SerializeField]
		private Text textNextShow;
		[SerializeField]
		private Text textDate;

		private bool isTimeInfoReceived;
		private DateTime timeNextShow;

		private float timer = 1.0f;

		public override void Init()
		{
			if (SwaggerWrapper.GetQuiz() == null)
			{
				return;
			}

			if (DateTime.TryParse(SwaggerWrapper.GetQuiz().StartDate, out timeNextShow) && (timeNextShow > DateTime.Now))
			{
				isTimeInfoReceived = true;
			}
			else
			{
				isTimeInfoReceived = false;
				throw new Exception("Could not parse string as datetime: " + SwaggerWrapper.GetQuiz().StartDate);
			}
		}

		public void Setup()
		{
			Init();
		}

		void Update()
		{
			if (isTimeInfoReceived)
			{
				timer += Time.deltaTime;
				// timer starts at 1, so the first Update draws the label immediately. The modulo
				// keeps the leftover fraction so refreshes stay about a second apart.
				if (timer >= 1.0f)
				{
					timer = timer % 1.0f;

					TimeSpan timeDiff = timeNextShow - DateTime.Now;
					// Once the start has passed the countdown rests at zero.
					if (timeDiff < TimeSpan.Zero)
					{
						timeDiff = TimeSpan.Zero;
					}

					// Days appear only when at least one remains. For example, 1 day 2 h 3 min 4 s
					// shows 01:02:03:04, while 2 h 3 min 4 s shows 02:03:04.
					if (timeDiff.Days > 0)
					{
						textTime.text = string.Format("{0}:{1}:{2}:{3}"
							, timeDiff.Days.ToString("00")
							, timeDiff.Hours.ToString("00")
							, timeDiff.Minutes.ToString("00")
							, timeDiff.Seconds.ToString("00"));
					}
					else
					{
						textTime.text = string.Format("{0}:{1}:{2}"
							, timeDiff.Hours.ToString("00")
							, timeDiff.Minutes.ToString("00")
							, timeDiff.Seconds.ToString("00"));
					}
				}
			}
		}

		public void OnClickSettings()
		{
			CreatedUiCommand.Invoke (new UiCommandOpenScreen { state = UiState.Settings, clear = false });
		}
	}
}
