/*
 * Checks Facebook and Google sign-in as driven by each SDK's StandInUserId. With it null, sign-in
 * fails with an error and stays on the sign-in screen; with an id set, it signs in and opens the
 * next-show screen.
 */
using Facebook.Unity;
using Google;
using IO.Swagger;
using Xunit;

namespace Catch.Tests
{
    public class SocialSignInTests : SceneTest
    {
        [Fact]
        public void FacebookSignsInThatAccountAndACancelStaysOnSignIn()
        {
            FB.StandInUserId = null;
            Run("ScreenSignIn OnClickFacebook");
            Assert.StartsWith("Facebook login failed", Error);
            Assert.True(Shows("ScreenSignIn"));

            FB.StandInUserId = "fb-1";
            Run("ScreenSignIn OnClickFacebook");
            Assert.True(Shows("ScreenNextShow"));
            // After a restart and sign-out, signing in again with the same Facebook id must return
            // the same server account.
            string id = SwaggerWrapper.GetUser().Id;
            Restart();
            Run("ScreenNextShow OnClickSettings", "ScreenSettings OnClickSignOut", "ScreenSignIn OnClickFacebook");
            Assert.Equal(id, SwaggerWrapper.GetUser().Id);
        }

        [Fact]
        public void GoogleSignsInThatAccountOnTheFrameLoopAndACancelStaysOnSignIn()
        {
            GoogleSignInImpl.StandInUserId = null;
            Run("ScreenSignIn OnClickGoogle");
            Assert.StartsWith("Google login failed", Error);
            Assert.True(Shows("ScreenSignIn"));

            // The Google account is created with the name Google.
            GoogleSignInImpl.StandInUserId = "google-1";
            Run("ScreenSignIn OnClickGoogle");
            Assert.True(Shows("ScreenNextShow"));
            Assert.Equal("Google", SwaggerWrapper.GetUser().Name);
        }
    }
}
