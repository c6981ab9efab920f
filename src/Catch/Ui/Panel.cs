/*
 * Base panel that exposes its RectTransform and CanvasGroup for positioning and fading.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
	public class Panel : MonoBehaviour
	{
		public RectTransform rectTransform;
		public CanvasGroup canvasGroup;
	}
}
