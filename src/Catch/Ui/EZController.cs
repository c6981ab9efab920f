/*
 * Starts and stops a MediaPlayerCtrl from UI clicks. Each handler also swaps which of two
 * inspector-assigned object groups is active. An object listed in both arrays ends in the state
 * set by the second loop.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class EZController : MonoBehaviour
	{
		[SerializeField]
		private MediaPlayerCtrl mediaPlayerCtrl;
		[SerializeField]
		private GameObject[] enableWhenPlay;
		[SerializeField]
		private GameObject[] enableWhenStop;

		public void OnClickPlay()
		{
			mediaPlayerCtrl.Play ();

			foreach (GameObject obj in enableWhenPlay)
			{
				obj.SetActive (true);
			}

			foreach (GameObject obj in enableWhenStop)
			{
				obj.SetActive (false);
			}
		}

		public void OnClickStop()
		{
			mediaPlayerCtrl.Stop ();

			foreach (GameObject obj in enableWhenPlay)
			{
				obj.SetActive (false);
			}

			foreach (GameObject obj in enableWhenStop)
			{
				obj.SetActive (true);
			}
		}
	}
}
