/*
 * Exercises the profile screen through SceneTest's command runner, after each test's constructor
 * has registered a fresh account named Name Surname. Each test drives the UI with command strings
 * passed to Run, then reads widget state back by component name and field path through Text, Get
 * and Active. The tests cover read-only versus edit mode, which sections a reused screen shows as
 * it is set up for different users, saving only on a change, video recording, and keeping the
 * current picture when a download fails.
 */
using System.IO;
using Catch.Example;
using Catch.Ui;
using IO.Swagger;
using UnityEngine.UI;
using Xunit;

namespace Catch.Tests
{
    public class ProfileTests : SceneTest
    {
        /// <summary>
        /// The base constructor has already restarted the program on a deleted prefs file, so every
        /// test here begins signed in as a new user with a fresh random email.
        /// </summary>
        public ProfileTests()
        {
            SignUp();
        }

        [Fact]
        public void MyProfileShowsFromNextShowAndEditsFromSettings()
        {
            // Opened from the main UI the profile is read-only, so the one-liner shows as text
            // rather than an input.
            Run("UiManager OnClickMyProfile");
            Assert.Equal("Name Surname", Text("ScreenProfile", "textName"));
            Assert.Equal("No location", Text("ScreenProfile", "textLocation"));
            Assert.Equal(0, Get<Dropdown>("ScreenProfile", "dropdownSex").value);
            Assert.Equal(64, Get<RawImage>("ScreenProfile", "imageProfile").texture.width);
            Assert.Equal(3, SwaggerWrapper.GetLocations().Count);
            Assert.True(Active("ScreenProfile", "textOneLiner"));

            // Reaching the same screen through Settings and Edit Profile opens it in edit mode
            // instead.
            Run("UiManager OnClickBack", "ScreenNextShow OnClickSettings", "ScreenSettings OnClickEditProfile");
            Assert.True(Active("ScreenProfile", "inputOneLiner"));
            Assert.True(Get<Dropdown>("ScreenProfile", "dropdownSex").interactable);
            // Back returns to Settings, the screen below on the stack, not to the next-show
            // screen.
            Run("UiManager OnClickBack");
            Assert.True(Shows("ScreenSettings"));

            // One screen shown for others and then for me keeps me, with my video and one-liner.
            Run("UiManager OpenScreen Profile False");
            var screen = (ScreenProfile)Program.Find("ScreenProfile");
            var me = new User() { userName = "Name Surname" };
            // The same screen instance is set up in turn for users with and without a video or
            // one-liner, so any section a previous Setup left hidden would fail these asserts.
            screen.Setup(false, false, new User() { userName = "No Video" });
            screen.Setup(true, false, me);
            Assert.True(Active("ScreenProfile", "rectVideo"));
            screen.Setup(false, false, new User() { userName = "No One-Liner", linkVideo = "clip.mp4" });
            screen.Setup(false, false, new User() { userName = "No Video" });
            Assert.True(Active("ScreenProfile", "rectOneLiner"));
            screen.Setup(false, false, new User() { userName = "No One-Liner", linkVideo = "clip.mp4" });
            // Setting up again for the current user after another user's profile must bring the
            // one-liner section back.
            screen.Setup(true, false, me);
            Assert.True(Active("ScreenProfile", "rectOneLiner"));
            Run("ScreenProfile OnClickEditSave");
            Assert.Equal("Name Surname", Text("ScreenProfile", "textName"));
        }

        [Fact]
        public void EditsOverTwoCharactersAreKeptAndTheOneLinerIsSaved()
        {
            // A single Edit/Save click enters edit mode, which the button label shows as SAVE.
            Run("UiManager OnClickMyProfile", "ScreenProfile OnClickEditSave");
            Assert.Equal("SAVE", Text("ScreenProfile", "textEditSave"));
            // A two-character name is not kept, so the displayed name stays as registered.
            Run("set ScreenProfile inputName Al", "ScreenProfile OnChangeName");
            Assert.Equal("Name Surname", Text("ScreenProfile", "textName"));
            // The final Edit/Save click commits every edit and flips the label back to EDIT.
            Run("set ScreenProfile inputName Alice Smith", "ScreenProfile OnChangeName",
                "ScreenProfile OnClickLocation", "set ScreenProfile inputLocation Paris", "ScreenProfile OnChangeLocation",
                "set ScreenProfile inputOneLiner Quiz lover", "ScreenProfile OnChangeOneLiner", "ScreenProfile OnClickEditSave");
            Assert.Equal("EDIT", Text("ScreenProfile", "textEditSave"));
            Assert.Equal("Alice Smith", Text("ScreenProfile", "textName"));
            Assert.Equal("Paris", Text("ScreenProfile", "textLocation"));
            // The one-liner is displayed in quotes but stored without them.
            Assert.Equal("\"Quiz lover\"", Text("ScreenProfile", "textOneLiner"));
            Assert.Equal("Quiz lover", SwaggerWrapper.GetUser().OneLiner);
            // The server still holds the registered first name, so the typed full name appears
            // only on screen while the one-liner does reach the server.
            Assert.Equal("Name", SwaggerWrapper.GetUser().Name);
        }

        [Fact]
        public void SaveSendsOnlyAChangeAndAChangeOfSexAlone()
        {
            // Counts OnUpdateProfile events; the handler is removed in finally because the event
            // is static and would otherwise keep counting in later tests.
            int updates = 0;
            SwaggerWrapper.EventHandler count = success => updates++;
            SwaggerWrapper.OnUpdateProfile += count;
            try
            {
                // Entering and leaving edit mode with nothing changed sends no update.
                Run("UiManager OnClickMyProfile", "ScreenProfile OnClickEditSave", "ScreenProfile OnClickEditSave");
                Assert.Equal(0, updates);

                Run("ScreenProfile OnClickEditSave", "set ScreenProfile dropdownSex 1", "ScreenProfile OnChangeSex", "ScreenProfile OnClickEditSave");
                Assert.Equal(1, updates);
                // Restart resets SwaggerWrapper before starting again, so the gender read
                // afterwards is not the earlier in-memory user.
                Restart();
                Assert.Equal(IO.Swagger.Model.User.GenderEnum.Female, SwaggerWrapper.GetUser().Gender);
            }
            finally
            {
                SwaggerWrapper.OnUpdateProfile -= count;
            }
        }

        [Fact]
        public void ARecordedVideoBecomesTheProfilesVideo()
        {
            // Uploading in edit mode stores a path in user.linkVideo that must name an existing
            // file.
            Run("UiManager OnClickMyProfile", "ScreenProfile OnClickEditSave", "ScreenProfile OnClickUploadVideo");
            Assert.True(File.Exists(Get<string>("ScreenProfile", "user.linkVideo")));
        }

        [Fact]
        public void AFailedPictureDownloadKeepsTheImageAndNonImagesFail()
        {
            Run("UiManager OnClickMyProfile");
            var picture = Get<RawImage>("ScreenProfile", "imageProfile").texture;
            // Points the picture at the server's locations endpoint, which returns no image, so
            // the reload on save fails.
            Get<User>("ScreenProfile", "user").linkProfilePic = Url + "/locations";
            Run("ScreenProfile OnClickEditSave");
            // Assert.Same checks that the very same texture object is kept, not merely one of the
            // same size.
            Assert.Same(picture, Get<RawImage>("ScreenProfile", "imageProfile").texture);

            // The flag starts null so Assert.False fails unless the callback ran before Download
            // returned; a reported success or any returned texture turns it true.
            bool? loaded = null;
            ImageDownload.Download("http://127.0.0.1:1/picture.png", (success, texture) => loaded = success || texture != null);
            Assert.False(loaded);
        }
    }
}
