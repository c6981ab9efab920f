/*
 * A screen holding images and labels assigned as serialized fields. Its Init changes none of them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
    public class ScreenWelcomeVideo : UiScreen
    {
        [SerializeField] private RawImage imageHost;
        [SerializeField] private Text textGift;
        [SerializeField] private RawImage imageCatch;
        [SerializeField] private Text textCatch;
        [SerializeField] private Text textPlayVideo;
        [SerializeField] private Text textPlayAsContestant;

        public override void Init()
        {
        }
    }
}
