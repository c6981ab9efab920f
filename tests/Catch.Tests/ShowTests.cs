/*
 * Covers a live show's screens: the next-show countdown, settings, timed questions with bets,
 * answer reveals, the final round, video playback and the camera preview. Time passes only through
 * the runner's wait command, so countdowns and animations are checked at chosen moments without
 * real delays. Several tests jump straight into a phase with UiManager cheat and Show commands
 * instead of following a show from its start.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Catch.Tests
{
    public class ShowTests : SceneTest
    {
        [Fact]
        public void NextShowCountsDownWithDaysPastADayAndTheCheatNeedsASignIn()
        {
            // Before sign-in the cheat refuses and reports why through the error panel.
            Run("UiManager OnClickCheatNextShow");
            Assert.Equal("This button only works if you are signed in", Error);

            SignUp();
            // SceneTest starts the server with the next quiz 26 hours away, so the text reads
            // days:hours:minutes:seconds, 01:02:00:00 at first and 01:01:59:59 a moment later,
            // hence the 1 or 2.
            Assert.Matches(@"^01:0[12]:\d\d:\d\d$", Text("ScreenNextShow", "textTime"));
            Run("UiManager OnClickCheatNextShow");
            // The cheat brings the show about ten seconds away; with under a day left the days
            // field is dropped.
            Assert.Matches(@"^00:00:(09|10)$", Text("ScreenNextShow", "textTime"));
        }

        [Fact]
        public void SettingsKeepThePushNotificationSwitchShownByTheKnob()
        {
            SignUp();
            Run("ScreenNextShow OnClickSettings");
            Assert.True(Active("UiManager", "goBack"));
            // Toggling push notifications moves the knob along x from -20 to +20.
            Assert.Equal(-20f, Get<RectTransform>("ScreenSettings", "rectKnob").anchoredPosition.x);
            Run("ScreenSettings OnClickPushNotifications");
            Assert.Equal(20f, Get<RectTransform>("ScreenSettings", "rectKnob").anchoredPosition.x);

            // The knob is still at +20 after Restart, so the switch state outlives a restart.
            Restart();
            Run("ScreenNextShow OnClickSettings");
            Assert.Equal(20f, Get<RectTransform>("ScreenSettings", "rectKnob").anchoredPosition.x);
            Run("UiManager OnClickBack");
            Assert.True(Shows("ScreenNextShow"));
        }

        [Fact]
        public void QuestionTimesOneBetAndPickThenTheAnswerAnimates()
        {
            // ShowQuestion takes the number, the text and comma-separated answers; one simulated
            // second later the timer reads 9s, so a question runs ten seconds.
            Run("UiManager ShowQuestion 2 Which? A,B,C", "wait 1");
            Assert.Equal("Question 2", Text("ScreenQuestion", "textQuestionNo"));
            Assert.Equal("9s", Text("ScreenQuestion", "textTimeLeft"));
            // Four decreases and then one increase must end on a bet of 10, which the later
            // increase after time runs out must not change.
            Run("ScreenQuestion OnClickBetDecrease", "ScreenQuestion OnClickBetDecrease", "ScreenQuestion OnClickBetDecrease",
                "ScreenQuestion OnClickBetDecrease", "ScreenQuestion OnClickBetIncrease");
            Assert.Equal("10", Text("ScreenQuestion", "textBetAmount"));
            // Only the first pick, answer 1, counts; nine more seconds end the question and the
            // bet then stays locked.
            Run("ScreenQuestion OnClickAnswer 1", "ScreenQuestion OnClickAnswer 2", "wait 9", "ScreenQuestion OnClickBetIncrease");
            Assert.Equal("Time's up!", Text("ScreenQuestion", "textTimeLeft"));
            Assert.Equal("10", Text("ScreenQuestion", "textBetAmount"));

            // ShowAnswer takes each answer's vote count; answer 1 has the most, 30, so the kept
            // pick wins.
            Run("UiManager ShowAnswer 12,30,5", "wait 0.2");
            Assert.Equal("YOU WON", Text("ScreenQuestion", "textYourBet"));
            // Vote counts animate upward: 0.2s in, answer 1 shows 21 of its 30, and 0.2s later it
            // has reached 30.
            Assert.Equal("21", Get<Text[]>("ScreenQuestion", "textNumVotes")[1].text);
            Run("wait 0.2");
            Assert.Equal("30", Get<Text[]>("ScreenQuestion", "textNumVotes")[1].text);
            // The +10 points equal the bet of 10 placed on the winning answer.
            Assert.Equal("+10", Get<Text[]>("ScreenQuestion", "textPlusPoints")[1].text);
        }

        [Fact]
        public void TheMostVotedAnswerWinsATieGoesLowestNoPickIsNoBetAndLateVotesAreDropped()
        {
            // Votes 5,5,1 tie answers 0 and 1; the tie goes to the lower index, 0, so the pick of
            // answer 1 loses.
            Run("UiManager OnClickCheatQuestionAnswer", "ScreenQuestion OnClickAnswer 1", "UiManager ShowAnswer 5,5,1");
            Assert.Equal("YOU LOST", Text("ScreenQuestion", "textYourBet"));
            Assert.Equal("INCORRECT!", Text("ScreenQuestion", "textCorrect"));

            // With no answer picked the result reads NO BET! and the bet line stays empty.
            Run("UiManager OnClickCheatQuestionAnswer", "UiManager ShowAnswer 1,2,3");
            Assert.Equal("NO BET!", Text("ScreenQuestion", "textCorrect"));
            Assert.Equal("", Text("ScreenQuestion", "textYourBet"));

            // An answer arriving during the final round is dropped, so the final round stays
            // shown.
            Run("UiManager OnClickCheatFinalRound", "UiManager ShowAnswer 1,2,3");
            Assert.True(Shows("ScreenFinalRound"));
        }

        [Fact]
        public void FinalRoundPlaysAFinalistsVideoTicksConfirmsAndTimesOut()
        {
            // The cheat fills the final round with finalists' answers: a written one-liner, or
            // PLAY VIDEO for a finalist with a video.
            Run("UiManager OnClickCheatFinalRound");
            Text[] answers = Get<Text[]>("ScreenFinalRound", "textAnswers");
            Assert.Equal("I LIKE LONG WALKS ON THE BEACH", answers[0].text);
            Assert.Equal("PLAY VIDEO", answers[1].text);
            // Clicking a video entry plays that finalist's link in the screen's media player.
            Run("ScreenFinalRound OnClickAnswer 1");
            var player = Get<MediaPlayerCtrl>("ScreenFinalRound", "mediaPlayerCtrl");
            Assert.True(player.isPlaying);
            Assert.Equal("http://clips.vorwaerts-gmbh.de/big_buck_bunny.mp4", player.url);

            // Selecting answer 2 shows the confirm control and marks that tick selected;
            // confirming hides the confirm control and the ticks, checked at index 0.
            Run("ScreenFinalRound OnClickAnswerSelect 2");
            Assert.True(Active("ScreenFinalRound", "goConfirm"));
            Assert.Equal("spriteTickSelected", Get<Image[]>("ScreenFinalRound", "imageTicks")[2].sprite.name);
            Run("ScreenFinalRound OnClickConfirm");
            Assert.False(Active("ScreenFinalRound", "goConfirm"));
            Assert.False(Get<Image[]>("ScreenFinalRound", "imageTicks")[0].gameObject.activeSelf);

            // Selecting without confirming and letting ten simulated seconds pass times the round
            // out into the same hidden state as a confirm.
            Run("UiManager OnClickCheatFinalRound", "ScreenFinalRound OnClickAnswerSelect 0", "wait 10");
            Assert.Equal("Time's up!", Text("ScreenFinalRound", "textTimeLeft"));
            Assert.False(Active("ScreenFinalRound", "goConfirm"));
            Assert.False(Get<Image[]>("ScreenFinalRound", "imageTicks")[0].gameObject.activeSelf);
        }

        [Fact]
        public void VideoPlayAndStopSwapTheObjectSets()
        {
            // Play activates every enableWhenPlay object and deactivates every enableWhenStop one;
            // Stop reverses both.
            Run("EZController OnClickPlay");
            Assert.True(Get<MediaPlayerCtrl>("EZController", "mediaPlayerCtrl").isPlaying);
            Assert.True(Get<GameObject[]>("EZController", "enableWhenPlay").All(o => o.activeSelf));
            Assert.True(Get<GameObject[]>("EZController", "enableWhenStop").All(o => !o.activeSelf));
            Run("EZController OnClickStop");
            Assert.False(Get<MediaPlayerCtrl>("EZController", "mediaPlayerCtrl").isPlaying);
            Assert.True(Get<GameObject[]>("EZController", "enableWhenPlay").All(o => !o.activeSelf));
            Assert.True(Get<GameObject[]>("EZController", "enableWhenStop").All(o => o.activeSelf));
        }

        [Fact]
        public void CameraPreviewStartsOnTheFrontCameraScaledByTheAspectAndSwitches()
        {
            // A short wait lets the preview start; its x scale then matches the 1280x720 aspect
            // ratio, about 1.78.
            Run("wait 0.1");
            var camera = (WebCamTexture)Webcam().GetComponent<Renderer>().material.mainTexture;
            Assert.Equal("Front camera", camera.deviceName);
            Assert.Equal(1280f / 720f, Webcam().transform.localScale.x, 3);
            // Each change swaps the device name on the same WebCamTexture object, which keeps
            // playing throughout.
            Run("WebcamPlayer OnClickChangeWebcam");
            Assert.Equal("Back camera", camera.deviceName);
            Run("WebcamPlayer OnClickChangeWebcam");
            Assert.Equal("Front camera", camera.deviceName);
            Assert.True(camera.isPlaying);
        }

        /// <summary>
        /// Looked up afresh on each call, so it always reflects the WebcamPlayer currently in the
        /// scene.
        /// </summary>
        static Component Webcam() => Catch.Example.Program.Find("WebcamPlayer");
    }
}
