/*
 * Shows the settings screen and keeps the push-notification toggle in PlayerPrefs under
 * "isPushNotificationsOn". Edit-profile and sign-out taps are sent out as UI commands.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Catch.Ui
{
    public class ScreenSettings : UiScreen
    {
        [SerializeField] private Text textTitle;
        [SerializeField] private Text textEdit;
        [SerializeField] private Text textPushNotifications;
        [SerializeField] private Text textRate;
        [SerializeField] private Text textSignOut;
        [SerializeField] private Text textInvite;
        [SerializeField] private RectTransform rectKnob;

        private bool isPushNotificationsOn;

        private Vector2 ancposKnob;

        void Awake()
        {
            // Records the knob's layout position. The on state uses this x and the off state uses
            // its mirror, -x.
            ancposKnob = rectKnob.anchoredPosition;
        }

        public override void Init()
        {
            // A missing key reads as 0, so notifications start off.
            isPushNotificationsOn = PlayerPrefs.GetInt("isPushNotificationsOn", 0) == 1;

            rectKnob.anchoredPosition = new Vector2(isPushNotificationsOn ? ancposKnob.x : -ancposKnob.x, ancposKnob.y);
        }

        public void OnClickEditProfile()
        {
            CreatedUiCommand(new UiCommandEditProfile());
        }

        public void OnClickPushNotifications()
        {
            isPushNotificationsOn = !isPushNotificationsOn;
            // Saved on every tap, so the choice persists without a separate save step.
            PlayerPrefs.SetInt("isPushNotificationsOn", isPushNotificationsOn ? 1 : 0);

            rectKnob.anchoredPosition = new Vector2(isPushNotificationsOn ? ancposKnob.x : -ancposKnob.x, ancposKnob.y);
        }

        public void OnClickSignOut()
        {
            CreatedUiCommand(new UiCommandSignOut());
        }
    }
}
