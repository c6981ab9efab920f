/*
 * Controls the sign-in screen: a main panel with Facebook, Google and email options, plus email
 * login and registration panels opened from it. Every panel switch goes through AppearDisappear,
 * which starts a 0.2-second crossfade that Update advances and AppearFinish completes. A new
 * switch or a back tap first completes any crossfade still running. The finish buttons check the
 * form fields and send the request through SwaggerWrapper, returning quietly when a check fails.
 */
using Facebook.Unity;
using IO.Swagger.Model;
using UnityEngine;
using UnityEngine.UI;

namespace Catch.Ui
{
    public class ScreenSignIn : UiScreen
    {
        [SerializeField] private GameObject buttonBack;
        [SerializeField] private PanelSignInMain panelMain;
        [SerializeField] private PanelSignInLogin panelLogin;
        [SerializeField] private PanelSignInRegister panelRegister;

        /// <summary>
        /// The panels of the current transition; both are null once it has finished.
        /// </summary>
        private Panel panelAppearing;
        private Panel panelDisappearing;
        private float timerAppear;
        /// <summary>
        /// Transition length in seconds. A timerAppear at or above this value means no transition
        /// is running.
        /// </summary>
        private const float periodAppear = 0.2f;

        public override void Init()
        {
            AppearDisappear(panelMain, null);
        }

        void Update()
        {
            if(timerAppear < periodAppear)
            {
                timerAppear += Time.deltaTime;
                if(timerAppear >= periodAppear)
                {
                    AppearFinish();
                }
                else
                {
                    float progress = timerAppear / periodAppear;
                    panelAppearing.canvasGroup.alpha = progress;
                    // The incoming panel slides up from 30 units below, eased with an exponent of
                    // 1.5. At progress 0.5 the offset is -30 * 0.5^1.5, about -10.6.
                    panelAppearing.rectTransform.anchoredPosition = new Vector2(0.0f, -30.0f * Mathf.Pow(1.0f - progress, 1.5f));
                    if(panelDisappearing != null)
                    {
                        panelDisappearing.canvasGroup.alpha = 1 - progress;
                    }
                }
            }
        }

        private void AppearFinish()
        {
            // Pinning the timer at the period stops Update from advancing it again.
            timerAppear = periodAppear;

            panelAppearing.canvasGroup.interactable = true;
            panelAppearing.canvasGroup.alpha = 1.0f;
            panelAppearing.gameObject.SetActive(true);
            panelAppearing.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
            panelAppearing = null;

            if (panelDisappearing != null)
            {
                panelDisappearing.canvasGroup.interactable = false;
                panelDisappearing.canvasGroup.alpha = 0.0f;
                panelDisappearing.gameObject.SetActive(false);
                panelDisappearing.rectTransform.anchoredPosition = new Vector2(0.0f, 0.0f);
                panelDisappearing = null;
            }
        }

        private void AppearDisappear(Panel panelAppearing, Panel panelDisappearing)
        {
            // A transition still running is completed first, so its panels reach their final state
            // before new ones start.
            if (this.panelAppearing != null)
            {
                AppearFinish();
            }

            timerAppear = 0;

            panelAppearing.gameObject.SetActive(true);
            panelAppearing.canvasGroup.interactable = false;
            panelAppearing.canvasGroup.alpha = 0;

            if (panelDisappearing != null)
            {
                panelDisappearing.canvasGroup.interactable = false;
                panelDisappearing.canvasGroup.alpha = 1;
                // The outgoing panel stays active but cannot be used while it fades; only
                // AppearFinish deactivates it.
                panelDisappearing.gameObject.SetActive(true);
            }

            this.panelAppearing = panelAppearing;
            this.panelDisappearing = panelDisappearing;

            // Back is offered on every panel except the main one.
            buttonBack.SetActive(panelAppearing != panelMain);
        }

        public void OnClickBack()
        {
            if (panelAppearing != null)
            {
                // Finishing first matters because the outgoing panel is still active during a
                // fade, so activeSelf would otherwise point at the wrong panel.
                AppearFinish();
            }

            // On the main panel neither branch matches and nothing happens.
            if (panelLogin.gameObject.activeSelf)
            {
                AppearDisappear(panelMain, panelLogin);
            }
            else if (panelRegister.gameObject.activeSelf)
            {
                AppearDisappear(panelMain, panelRegister);
            }
        }

        public void OnClickFacebook()
        {
            FacebookWrapper.InitAndLogin();            
        }

        public void OnClickGoogle()
        {
            GoogleSignInWrapper.InitAndLogin(false);
        }

        public void OnClickLoginEmail()
        {
            AppearDisappear(panelLogin, panelMain);
        }

        public void OnClickRegisterEmail()
        {
            AppearDisappear(panelRegister, panelMain);
        }

        public void OnClickFinishLogin()
        {
            if (string.IsNullOrEmpty(panelLogin.inputEmail.text))
            {
                return;
            }
            if (string.IsNullOrEmpty(panelLogin.inputPassword.text))
            {
                return;
            }
            // Auth gets the email and password, with its other five arguments null.
            IO.Swagger.SwaggerWrapper.Login(new Auth(panelLogin.inputEmail.text, panelLogin.inputPassword.text, null, null, null, null, null));
        }

        public void OnClickFinishRegister()
        {
            if (string.IsNullOrEmpty(panelRegister.inputEmail.text))
            {
                return;
            }
            if (string.IsNullOrEmpty(panelRegister.inputPassword0.text))
            {
                return;
            }
            if (string.IsNullOrEmpty(panelRegister.inputPassword1.text))
            {
                return;
            }
            // Both password fields must match exactly before anything is sent.
            if (panelRegister.inputPassword0.text != panelRegister.inputPassword1.text)
            {
                return;
            }
            if (string.IsNullOrEmpty(panelRegister.inputName.text))
            {
                return;
            }
            if (string.IsNullOrEmpty(panelRegister.inputSurname.text))
            {
                return;
            }
            // Gender is cast from the dropdown's index, so the dropdown's option order must match
            // the values of Register.GenderEnum.
            IO.Swagger.SwaggerWrapper.Register(new Register(
                panelRegister.inputEmail.text,
                panelRegister.inputPassword0.text,
                null,
                null,
                null,
                null,
                null,
                panelRegister.inputName.text,
                panelRegister.inputSurname.text,
                (Register.GenderEnum)panelRegister.dropdownSex.value));
        }
    }
}
