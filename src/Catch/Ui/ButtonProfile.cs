/*
 * Holds the profile picture and two point-count text references for a profile button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class ButtonProfile : MonoBehaviour
	{
		public RawImage image;
		public Text textNumPoints;
		public Text textPoints;
	}
}
