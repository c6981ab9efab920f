/*
 * Drives the app's screen flow as a stack of screen instances created from prefabs under this
 * object. Init records where the shared back button and video stream sit by default, then opens
 * the sign-in or next-show screen depending on login state. OpenScreen either replaces the whole
 * stack or hides the top screen and pushes a new one; InitOrEnableScreen then applies that
 * screen's settings, moving the shared back button and video under the screen's own anchors when
 * it supplies them. OnClickBack pops the top screen and re-applies the settings of the one
 * beneath, and commands raised by any managed screen are relayed through ReceivedUiCommand.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.UI;
using IO.Swagger;
using System;

namespace Catch.Ui
{
    public class UiManager : MonoBehaviour
    {

        /// <summary>
        /// Screen stack whose last element is the visible screen; Init replaces any serialized
        /// contents with an empty list on its first call.
        /// </summary>
        [SerializeField] private List<UiStateScreenPair> states;
        [SerializeField] private GameObject prefabScreenSignIn;
        [SerializeField] private GameObject prefabScreenNextShow;
        [SerializeField] private GameObject prefabScreenWelcomeVideo;
        [SerializeField] private GameObject prefabScreenQuestion;
        [SerializeField] private GameObject prefabScreenFinalRound;
        [SerializeField] private GameObject prefabScreenProfile;
        [SerializeField] private GameObject prefabScreenSettings;
        [SerializeField] private GameObject prefabScreenVideoFullscreen;

        /// <summary>
        /// Shared video element that a screen can borrow by supplying parentVideo; it is moved back
        /// to its original slot before any screen holding it is destroyed.
        /// </summary>
        [SerializeField] private RectTransform transformVideoStream;
        [SerializeField] private GameObject goVideoStream;
        [SerializeField] private MediaPlayerCtrl ezVideoStream;

        [SerializeField] private GameObject goMyProfile;
        [SerializeField] private ButtonProfile buttonMyProfile;

        /// <summary>
        /// Shared back button, borrowed the same way through a screen's parentButtonBack.
        /// </summary>
        [SerializeField] private RectTransform transformBack;
        [SerializeField] private GameObject goBack;

        [SerializeField] private GameObject goNumViewers;
        [SerializeField] private Text textNumViewers;

        /// <summary>
        /// Original parent, anchored position and sibling index of the back button, recorded once
        /// in Init so every restore returns it to the same place in the hierarchy.
        /// </summary>
        private Transform parentButtonBack;
        private Vector2 ancposButtonBack;
        private int siblingIndexButtonBack;

        /// <summary>
        /// Original parent and sibling index of the video; on restore its position and scale are
        /// set to zero and one rather than to recorded values.
        /// </summary>
        private Transform parentVideo;
        private int siblingIndexVideo;

        /// <summary>
        /// Guards the one-time recording in Init; HandleLogin also reads it so that it opens a
        /// screen only after Init has run.
        /// </summary>
        private bool inited = false;

        public Action<UiCommand> ReceivedUiCommand;


        /// <summary>
        /// Can be called again: later calls skip the recording and just rebuild the stack with the
        /// start screen.
        /// </summary>
        public void Init()
        {
            if (!inited)
            {
                inited = true;

                // Must run before any OpenScreen, which puts the back button and video back to
                // these recorded values.
                parentButtonBack = transformBack.parent;
                ancposButtonBack = transformBack.anchoredPosition;
                siblingIndexButtonBack = transformBack.GetSiblingIndex();

                parentVideo = transformVideoStream.parent;
                siblingIndexVideo = transformVideoStream.GetSiblingIndex();

                states = new List<UiStateScreenPair>();
            }

            // clear is true, so a repeated Init discards every screen already open.
            if (IO.Swagger.SwaggerWrapper.IsLoggedIn())
            {
                OpenScreen(UiState.NextShow, true);
            }
            else
            {
                OpenScreen(UiState.SignIn, true);
            }
        }

        /// <summary>
        /// Requires Init to have run. The back button and video are first returned to their
        /// original parents because they may be children of a screen destroyed below, and
        /// destroying a GameObject destroys its children. With clear true the stack ends holding
        /// only the new screen; with clear false the previous top is only deactivated and stays on
        /// the stack for OnClickBack. Unhandled states such as None throw after the old screens
        /// have already been cleared or hidden.
        /// </summary>
        public void OpenScreen(UiState state, bool clear)
        {
            // back -> back-to-original
            transformBack.SetParent(parentButtonBack);
            transformBack.SetSiblingIndex(siblingIndexButtonBack);
            transformBack.anchoredPosition = ancposButtonBack;

            // video -> back-to-original
            transformVideoStream.SetParent(parentVideo);
            transformVideoStream.SetSiblingIndex(siblingIndexVideo);
            // Video position and scale go to fixed defaults, not recorded values.
            transformVideoStream.anchoredPosition = new Vector2(0, 0);
            transformVideoStream.localScale = new Vector3(1f, 1f, 1f);

            // clear early
            if (clear)
            {
                foreach (UiStateScreenPair pair in this.states)
                {
                    // Destroys the whole stack, including hidden screens pushed with clear false.
                    Destroy(pair.screen.gameObject);
                }
                this.states.Clear();
            }
            else if (this.states.Count > 0)
            {
                // Hidden rather than destroyed so OnClickBack can reactivate it.
                UiStateScreenPair pairEarly = this.states[this.states.Count - 1];
                pairEarly.screen.gameObject.SetActive(false);
            }

            UiScreen comp;
            // add
            switch (state)
            {
                case UiState.SignIn:
                    // Each prefab is instantiated under this object and needs a UiScreen-derived
                    // component for GetComponent to find.
                    comp = Instantiate(prefabScreenSignIn, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.NextShow:
                    comp = Instantiate(prefabScreenNextShow, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.WelcomeVideo:
                    comp = Instantiate(prefabScreenWelcomeVideo, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.Question:
                    comp = Instantiate(prefabScreenQuestion, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.FinalRound:
                    comp = Instantiate(prefabScreenFinalRound, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.Profile:
                    comp = Instantiate(prefabScreenProfile, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.Settings:
                    comp = Instantiate(prefabScreenSettings, this.transform).GetComponent<UiScreen>();
                    break;
                case UiState.VideoFullscreen:
                    comp = Instantiate(prefabScreenVideoFullscreen, this.transform).GetComponent<UiScreen>();
                    break;
                default:
                    throw new System.NotImplementedException(state.ToString());
            }
            // Pushed before InitOrEnableScreen so its Count check includes the new screen: after a
            // clear the count is 1 and back stays hidden, while pushing onto one screen gives 2
            // and back can show.
            this.states.Add(new UiStateScreenPair() { state = state, screen = comp });

            // init
            InitOrEnableScreen(comp);
        }

        public void ShowVideoFullscreen()
        {
            OpenScreen(UiState.VideoFullscreen, true);
        }

        /// <summary>
        /// Replaces the stack with the question screen and hands it the data, relying on that
        /// prefab's component being a ScreenQuestion.
        /// </summary>
        public void ShowQuestion(int questionNo, string question, List<string> answers)
        {
            OpenScreen(UiState.Question, true);

            (this.states[this.states.Count - 1].screen as ScreenQuestion).Setup(questionNo, question, answers);
        }

        /// <summary>
        /// Passes vote counts only when the visible screen is a question screen; otherwise the call
        /// does nothing.
        /// </summary>
        public void ShowAnswer(List<int> numVotes)
        {
            if (this.states[this.states.Count - 1].screen is ScreenQuestion)
            {
                (this.states[this.states.Count - 1].screen as ScreenQuestion).Answer(numVotes);
            }
        }

        public void ShowNextShow()
        {
            OpenScreen(UiState.NextShow, true);
        }

        /// <summary>
        /// Runs each time a screen is created or returned to by back. The back button shows only if
        /// the screen allows it and a screen lies beneath to return to. When video is enabled but
        /// the screen has no parentVideo, the video is restored to its original slot; when video is
        /// disabled it is only deactivated and left where it is.
        /// </summary>
        private void InitOrEnableScreen(UiScreen screen)
        {
            // video
            goVideoStream.SetActive(screen.isVideoStreamEnabled);

            // back
            if (this.states.Count > 1 && screen.isBackEnabled)
            {
                goBack.SetActive(true);
                if (screen.parentButtonBack != null)
                {
                    transformBack.SetParent(screen.parentButtonBack);
                    transformBack.anchoredPosition = new Vector2(0, 0);
                }
            }
            else
            {
                goBack.SetActive(false);
            }

            // video
            if (screen.isVideoStreamEnabled)
            {
                if (screen.parentVideo != null)
                {
                    transformVideoStream.SetParent(screen.parentVideo);
                    transformVideoStream.anchoredPosition = new Vector2(0, 0);
                    // x and y come from the screen's scaleVideo and z stays 1, so a screen that
                    // supplies parentVideo needs a nonzero scaleVideo for the video to be visible.
                    transformVideoStream.localScale = new Vector3(screen.scaleVideo.x, screen.scaleVideo.y, 1f);
                }
                else
                {
                    transformVideoStream.SetParent(this.parentVideo);
                    transformVideoStream.SetSiblingIndex(this.siblingIndexVideo);
                    transformVideoStream.anchoredPosition = new Vector2(0, 0);
                    transformVideoStream.localScale = new Vector3(1f, 1f, 1f);
                }
            }

            // my profile
            goMyProfile.SetActive(screen.isMyProfileEnabled);

            // num viewers
            goNumViewers.SetActive(screen.isNumViewersEnabled);

            // init
            screen.Init();
            // Init runs on every show, including returns by back; removing before adding keeps one
            // subscription, so each command is relayed once.
            screen.CreatedUiCommand -= OnUiCommand;
            screen.CreatedUiCommand += OnUiCommand;
        }

        /// <summary>
        /// Pops only when another screen lies beneath and the top one allows back. The shared
        /// elements return to their original slots before the Destroy so they are not destroyed
        /// with the screen; the screen beneath is then reactivated and InitOrEnableScreen places
        /// them for it.
        /// </summary>
        public void OnClickBack()
        {
            if (this.states.Count > 1)
            {
                UiStateScreenPair pair = this.states[this.states.Count - 1];
                if (pair.screen.isBackEnabled)
                {
                    // back
                    if (pair.screen.parentButtonBack != null) // from parent -> original
                    {
                        transformBack.SetParent(this.parentButtonBack);
                        transformBack.SetSiblingIndex(this.siblingIndexButtonBack);
                        transformBack.anchoredPosition = this.ancposButtonBack;
                    }

                    // video
                    if (pair.screen.parentVideo != null) // from parent -> original
                    {
                        transformVideoStream.SetParent(this.parentVideo);
                        transformVideoStream.SetSiblingIndex(this.siblingIndexVideo);
                        transformVideoStream.anchoredPosition = new Vector2(0, 0);
                        transformVideoStream.localScale = new Vector3(1f, 1f, 1f);
                    }

                    // inst
                    Destroy(pair.screen.gameObject);
                    this.states.Remove(pair);

                    // init
                    UiScreen comp = states[states.Count - 1].screen;
                    comp.gameObject.SetActive(true);
                    InitOrEnableScreen(comp);
                }
            }
        }

        /// <summary>
        /// Pushes the profile without clearing, so back returns to the screen it was opened from;
        /// on other screens the click is ignored. The check reads the screen's own state field, not
        /// the state stored in the stack pair.
        /// </summary>
        public void OnClickMyProfile()
        {
            UiScreen comp = this.states[this.states.Count - 1].screen;
            // The API user is mapped into a User: name and surname are joined with a space (Name
            // "A", Surname "B" gives "A B"), a missing gender becomes 0 and a missing location
            // becomes fixed placeholder text; the second Setup flag tells the profile whether it
            // came from Settings.
            if (comp.state == UiState.NextShow
                || comp.state == UiState.Settings)
            {
                // open profile
                OpenScreen(UiState.Profile, false);

                // load data
                IO.Swagger.Model.User user = SwaggerWrapper.GetUser();
                (this.states[this.states.Count - 1].screen as ScreenProfile).Setup(true, comp.state == UiState.Settings, new Catch.User()
                {
                    userName = String.Format("{0} {1}", user.Name, user.Surname),
                    gender = user.Gender.HasValue ? (int)user.Gender.Value : 0,
                    oneLiner = user.OneLiner,
                    location = user.Location != null ? user.Location.Name : "No location",
                    linkProfilePic = user.ProfilePicture,
                    linkVideo = user.ProfileVideo
                });
            }
        }

        /// <summary>
        /// Invokes ReceivedUiCommand directly, so a listener must be attached before any screen
        /// raises a command.
        /// </summary>
        void OnUiCommand(UiCommand command)
        {
            ReceivedUiCommand.Invoke(command);
        }

        /// <summary>
        /// Test shortcut that replaces the stack with a question screen filled with fixed sample
        /// text and three answers.
        /// </summary>
        public void OnClickCheatQuestionAnswer()
        {
            OpenScreen(UiState.Question, true);
            ScreenQuestion screen = this.states[this.states.Count - 1].screen as ScreenQuestion;
            screen.Setup(1, "Describe your most preferred style in bed", new List<string>() { "Dead Fish", "Mellow", "Buck Wild" });
        }

        /// <summary>
        /// Test shortcut that opens the final round with three sample users: one with only a
        /// one-liner and two with only a video link.
        /// </summary>
        public void OnClickCheatFinalRound()
        {
            OpenScreen(UiState.FinalRound, true);
            ScreenFinalRound screen = this.states[this.states.Count - 1].screen as ScreenFinalRound;
            screen.Setup(new List<User>() {
                 new User()
                 {
                     oneLiner="I LIKE LONG WALKS ON THE BEACH"
                 },
                 new User()
                 {
                     linkVideo="http://clips.vorwaerts-gmbh.de/big_buck_bunny.mp4"
                 },
                 new User()
                 {
                     linkVideo="http://clips.vorwaerts-gmbh.de/big_buck_bunny.mp4"
                 }
            });
        }

        /// <summary>
        /// Test shortcut: when signed in it calls the API's CheatQuizDetail and rebuilds the stack
        /// with the next-show screen; otherwise it shows an error.
        /// </summary>
        public void OnClickCheatNextShow()
        {
            if (IO.Swagger.SwaggerWrapper.IsLoggedIn())
            {
                IO.Swagger.SwaggerWrapper.CheatQuizDetail();
                OpenScreen(UiState.NextShow, true);
            }
            else
            {
                PanelError.Set("This button only works if you are signed in");
            }
        }

        /// <summary>
        /// Throws if the API returns no user. Before Init has run, it leaves opening a screen to
        /// Init, which picks NextShow from the login state; afterwards it replaces the stack with
        /// the next-show screen. The profile picture is fetched only when a link is present.
        /// </summary>
        public void HandleLogin()
        {
            // show next show
            IO.Swagger.Model.User user = SwaggerWrapper.GetUser();
            if (user == null)
            {
                throw new System.Exception("user is null");
            }
            if (inited)
            {
                OpenScreen(UiState.NextShow, true);
            }

            // my profile
            if (!String.IsNullOrEmpty(user.ProfilePicture))
            {
                DownloadMyProfilePicture(user.ProfilePicture);
            }
        }

        /// <summary>
        /// Sets the profile button's texture only on success; a failed download leaves the current
        /// image in place.
        /// </summary>
        void DownloadMyProfilePicture(string link)
        {
            ImageDownload.Download(link, (bool success, Texture texture) =>
            {
                if (success)
                {
                    buttonMyProfile.image.texture = texture;
                }
            });
        }



    }

}
