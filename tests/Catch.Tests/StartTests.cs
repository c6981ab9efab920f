/*
 * Covers start-up and the account flow: which screen start opens with or without a kept token or a
 * reachable server, the sign-in panel fades, email login and registration, sign-out, the
 * UiManager's screen stack, the error panel's timing, and the screen's text dump with quoted
 * command words. Each test begins signed out on a fresh prefs file from SceneTest, and those that
 * need an account call SignUp themselves.
 */
using System.Collections.Generic;
using Catch.Example;
using Catch.Ui;
using IO.Swagger;
using IO.Swagger.Client;
using UnityEngine;
using Xunit;

namespace Catch.Tests
{
    public class StartTests : SceneTest
    {
        [Fact]
        public void StartOpensSignInNextShowWithAKeptTokenAndTheErrorOnADeadServer()
        {
            // A fresh start with no token opens sign-in; after SignUp, a restart opens the
            // next-show screen because the token is kept.
            Assert.True(Shows("ScreenSignIn"));
            SignUp();
            Restart();
            Assert.True(Shows("ScreenNextShow"));

            // With BasePath on an unreachable port, InitApi.Init throws at start; the program
            // falls back to sign-in and shows the exception in the error panel.
            Configuration.BasePath = "http://127.0.0.1:1";
            Restart();
            Assert.True(Shows("ScreenSignIn"));
            Assert.StartsWith("Exception when calling InitApi.Init", Error);
        }

        [Fact]
        public void SignInPanelsFadeOver0Point2SecondsAndBackHidesOnMain()
        {
            // Panel switches crossfade over 0.2 seconds, so halfway both the incoming and outgoing
            // panels sit near alpha 0.5, compared to one decimal.
            Run("ScreenSignIn OnClickRegisterEmail", "wait 0.1");
            Assert.Equal(0.5f, Get<CanvasGroup>("ScreenSignIn", "panelRegister.canvasGroup").alpha, 1);
            Assert.Equal(0.5f, Get<CanvasGroup>("ScreenSignIn", "panelMain.canvasGroup").alpha, 1);
            Assert.True(Active("ScreenSignIn", "buttonBack"));
            Run("wait 0.1");
            // Once the fade ends the main panel is deactivated, not just transparent.
            Assert.False(Active("ScreenSignIn", "panelMain"));
            Assert.Equal(1f, Get<CanvasGroup>("ScreenSignIn", "panelRegister.canvasGroup").alpha);

            Run("ScreenSignIn OnClickBack", "wait 0.2");
            Assert.True(Active("ScreenSignIn", "panelMain"));
            Assert.False(Active("ScreenSignIn", "panelRegister"));
            Assert.False(Active("ScreenSignIn", "buttonBack"));
            // Back from the login panel hides it just as it hides the register panel.
            Run("ScreenSignIn OnClickLoginEmail", "wait 0.2");
            Assert.False(Active("ScreenSignIn", "panelMain"));
            Run("ScreenSignIn OnClickBack", "wait 0.2");
            Assert.False(Active("ScreenSignIn", "panelLogin"));
        }

        [Fact]
        public void EmailLoginKeepsTheTokenAndShowsMyPicture()
        {
            // Filling only the email and finishing login leaves the error panel empty.
            string email = SignUp();
            Run("ScreenNextShow OnClickSettings", "ScreenSettings OnClickSignOut", "ScreenSignIn OnClickLoginEmail",
                "set ScreenSignIn panelLogin.inputEmail " + email, "ScreenSignIn OnClickFinishLogin");
            Assert.Equal("", Error);

            Run("set ScreenSignIn panelLogin.inputPassword wrong", "ScreenSignIn OnClickFinishLogin");
            Assert.Contains("Wrong email or password", Error);
            Assert.True(Shows("ScreenSignIn"));

            Run("set ScreenSignIn panelLogin.inputPassword secret", "ScreenSignIn OnClickFinishLogin");
            Assert.True(Shows("ScreenNextShow"));
            // A successful login stores SwaggerWrapper's token in PlayerPrefs, and the main UI's
            // profile button shows the user's 64-pixel picture.
            Assert.Equal(SwaggerWrapper.GetUserToken(), PlayerPrefs.GetString(Main.PlayerPrefsUserToken));
            Assert.Equal(64, Get<UnityEngine.UI.RawImage>("UiManager", "buttonMyProfile.image").texture.width);
        }

        [Fact]
        public void RegistrationNeedsMatchingPasswordsAndAFreeEmail()
        {
            // Mismatched passwords keep registration on sign-in; a fresh email then succeeds, and
            // reusing that email after sign-out is refused as already taken.
            SignUp("secret", "other");
            Assert.True(Shows("ScreenSignIn"));
            string email = SignUp();
            Assert.True(Shows("ScreenNextShow"));

            Run("ScreenNextShow OnClickSettings", "ScreenSettings OnClickSignOut");
            SignUp(email: email);
            Assert.Contains("already taken", Error);
            Assert.True(Shows("ScreenSignIn"));
        }

        [Fact]
        public void SignOutDropsTheTokenAndARestartStaysSignedOut()
        {
            SignUp();
            Run("ScreenNextShow OnClickSettings", "ScreenSettings OnClickSignOut");
            Assert.True(Shows("ScreenSignIn"));
            // Sign-out clears the stored token to an empty string, so the next start has no token
            // and opens sign-in.
            Assert.Equal("", PlayerPrefs.GetString(Main.PlayerPrefsUserToken));
            Restart();
            Assert.True(Shows("ScreenSignIn"));
        }

        [Fact]
        public void ScreensStackAndBackReenablesTheScreenBelow()
        {
            SignUp();
            Run("ScreenNextShow OnClickSettings");
            // states is UiManager's live list, so later asserts see its current contents: next
            // show at index 0 and settings above it.
            var states = Get<List<UiStateScreenPair>>("UiManager", "states");
            Assert.Equal(2, states.Count);
            Assert.True(Active("UiManager", "goBack"));
            // The shared back button is moved under the top screen's parentButtonBack.
            Assert.Same(states[1].screen.parentButtonBack, Get<Transform>("UiManager", "transformBack").parent);
            Assert.False(Active("UiManager", "goVideoStream"));

            // Each Back pops one screen; at the bottom Back does nothing and the back button is
            // hidden.
            Run("UiManager OnClickMyProfile", "UiManager OnClickBack", "UiManager OnClickBack");
            Assert.Single(states);
            Assert.True(Shows("ScreenNextShow"));
            Assert.False(Active("UiManager", "goBack"));
            Run("UiManager OnClickBack");
            Assert.Single(states);

            // Fullscreen video moves the stream under the bottom screen's parentVideo;
            // WelcomeVideo then pushes a second screen, and ShowNextShow clears back to one.
            Run("UiManager ShowVideoFullscreen");
            Assert.True(Shows("ScreenVideoFullscreen"));
            Assert.Same(states[0].screen.parentVideo, Get<Transform>("UiManager", "transformVideoStream").parent);
            Run("UiManager OpenScreen WelcomeVideo False");
            Assert.Equal(2, states.Count);
            Assert.True(Shows("ScreenWelcomeVideo"));
            Run("UiManager ShowNextShow");
            Assert.Single(states);

            // A screen that holds the video hands it back when Back closes it.
            Get<GameObject>("UiManager", "prefabScreenSettings").GetComponent<UiScreen>().isVideoStreamEnabled = true;
            // The prefab change applies to settings screens made afterwards, so the one opened
            // here holds the stream and must return it on Back.
            Run("ScreenNextShow OnClickSettings", "UiManager OnClickBack", "UiManager ShowVideoFullscreen");
            Assert.True(Active("UiManager", "goVideoStream"));
        }

        [Fact]
        public void ErrorPanelShowsFor4Point5SecondsAndFadesOutBy5()
        {
            // The error text stays at full alpha until 4.5 seconds, is mid-fade at 4.75 and fully
            // gone by 5.05.
            Run("PanelError Set Something broke", "wait 4.45");
            Assert.Equal("Something broke", Error);
            Assert.Equal(1f, Get<CanvasGroup>("PanelError", "canvasGroup").alpha);
            Run("wait 0.3");
            Assert.InRange(Get<CanvasGroup>("PanelError", "canvasGroup").alpha, 0.1f, 0.9f);
            Run("wait 0.3");
            Assert.Equal(0f, Get<CanvasGroup>("PanelError", "canvasGroup").alpha);

            // The fullscreen log ends each entry with a newline and trims from the front: 400 a's
            // and 200 b's plus two newlines make 602 characters, cut to 500, so the oldest 102 a's
            // go, leaving 298.
            Run("PanelError LogFullscreen " + new string('a', 400), "PanelError LogFullscreen " + new string('b', 200));
            Assert.Equal(new string('a', 298) + "\n" + new string('b', 200) + "\n", PanelError.textFullscreen.text);
        }

        [Fact]
        public void TheScreenShowsPicturesChoicesTheKnobVideoAndCameraAndTakesQuotedWords()
        {
            SignUp();
            Run("UiManager OnClickMyProfile");
            // Program.Screen returns a text dump of the visible UI, where images show their size,
            // dropdowns their value, RectTransforms their position, the player its state, the
            // webcam its device and scale, and log lines are joined by a bar.
            string screen = Program.Screen();
            Assert.Contains("imageProfile [64x64]", screen);
            Assert.Contains("dropdownSex (value 0)", screen);
            Run("UiManager OnClickBack", "ScreenNextShow OnClickSettings", "EZController OnClickPlay", "WebcamPlayer OnClickChangeWebcam",
                "PanelError LogFullscreen one", "PanelError LogFullscreen two");
            screen = Program.Screen();
            Assert.Contains("rectKnob at (-20, 0)", screen);
            Assert.Contains("EZController (playing)", screen);
            Assert.Contains("WebcamPlayer (camera Back camera, x scale 1.78)", screen);
            Assert.Contains("textFs: one | two", screen);

            // Quoted arguments keep their spaces, so the question text and the answer list each
            // arrive as one word.
            Run("UiManager ShowQuestion 3 \"Which city hosts the show?\" \"Dead Fish,Mellow,Buck Wild\"");
            Assert.Equal("Which city hosts the show?", Text("ScreenQuestion", "textQuestion"));
            Assert.Equal("Dead Fish", Get<UnityEngine.UI.Text[]>("ScreenQuestion", "textAnswers")[0].text);
        }
    }
}
