using System;
using IO.Swagger;
using IO.Swagger.Client;
using IO.Swagger.Model;
using UnityEngine;
using Xunit;

namespace Catch.Tests
{
    /// <summary>
    /// Each SwaggerWrapper call through the client to the server stand-in; the last event's flag is kept.
    /// </summary>
    public class ApiTests : SceneTest, IDisposable
    {
        /// <summary>
        /// Null until an event fires, so an Assert.True or Assert.False on it fails if the call
        /// raised no event at all.
        /// </summary>
        bool? flag;

        public ApiTests()
        {
            SwaggerWrapper.OnInit += Record;
            SwaggerWrapper.OnUserLogin += Record;
            SwaggerWrapper.OnUserRegister += Record;
            SwaggerWrapper.OnLocations += Record;
            SwaggerWrapper.OnQuizDetail += Record;
            SwaggerWrapper.OnUpdateProfile += Record;
        }

        public void Dispose()
        {
            SwaggerWrapper.OnInit -= Record;
            SwaggerWrapper.OnUserLogin -= Record;
            SwaggerWrapper.OnUserRegister -= Record;
            SwaggerWrapper.OnLocations -= Record;
            SwaggerWrapper.OnQuizDetail -= Record;
            SwaggerWrapper.OnUpdateProfile -= Record;
        }

        void Record(bool success) => flag = success;

        static string NewUser()
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            // Female is the gender that the profile test later expects to survive an update that
            // sends no gender.
            SwaggerWrapper.Register(new Register(email, "secret", null, null, null, null, null, "Ann", "Lee", Register.GenderEnum.Female));
            return email;
        }

        [Fact]
        public void InitCachesTheQuizAndTheTokensUserAndResetClearsThem()
        {
            SwaggerWrapper.Init("en", "android", "1.0");
            Assert.True(flag);
            Assert.Equal("1", SwaggerWrapper.GetQuiz().Id);
            Assert.False(SwaggerWrapper.IsLoggedIn());

            NewUser();
            string id = SwaggerWrapper.GetUser().Id;
            SwaggerWrapper.Reset();
            Assert.Null(SwaggerWrapper.GetQuiz());
            // The server's /init finds an account by its X-User-Token header, so passing the token
            // saved at registration brings back the same user id after Reset.
            SwaggerWrapper.Init("en", "android", "1.0", PlayerPrefs.GetString(Main.PlayerPrefsUserToken));
            Assert.Equal(id, SwaggerWrapper.GetUser().Id);

            // Nothing listens on port 1 of the loopback address, so the next Init fails before
            // reaching any server.
            Configuration.BasePath = "http://127.0.0.1:1";
            SwaggerWrapper.Init("en", "android", "1.0");
            Assert.False(flag);
            Assert.StartsWith("Exception when calling InitApi.Init", Error);
        }

        [Fact]
        public void RegisterAndLoginKeepTheTokenAndFailWithTheApisMessage()
        {
            string email = NewUser();
            Assert.True(flag);
            Assert.Equal(SwaggerWrapper.GetUserToken(), PlayerPrefs.GetString(Main.PlayerPrefsUserToken));
            // A second user is registered in between, so the repeat of the first email meets the
            // server's duplicate check and gets 409.
            NewUser();
            SwaggerWrapper.Register(new Register(email, "other", null, null, null, null, null, "Bob", "Lee", null));
            Assert.False(flag);
            Assert.Contains("409 This email is already taken", Error);

            SwaggerWrapper.Login(new Auth(email, "wrong", null, null, null, null, null));
            Assert.False(flag);
            Assert.Contains("401 Wrong email or password", Error);
            SwaggerWrapper.Login(new Auth(email, "secret", null, null, null, null, null));
            Assert.True(flag);
            Assert.Equal("Ann", SwaggerWrapper.GetUser().Name);
        }

        [Fact]
        public void LocationsQuizDetailAndUpdateProfileChangeOnlyWhatIsSent()
        {
            SwaggerWrapper.QuizDetail();
            Assert.False(flag);
            Assert.StartsWith("Exception when calling UserApi.QuizDetail", Error);

            NewUser();
            SwaggerWrapper.Locations();
            Assert.True(flag);
            Assert.Equal("London", SwaggerWrapper.GetLocations()[0].Name);
            SwaggerWrapper.QuizDetail();
            Assert.True(flag);
            Assert.Equal("Is it on tonight?", SwaggerWrapper.GetQuiz().Questions[0].Text);

            // The server matches the location by id or by name and changes only the fields sent as
            // non-null, so the name and gender stay as registered.
            SwaggerWrapper.UpdateProfile(new UpdateProfile(null, "London", null, null));
            Assert.True(flag);
            Assert.Equal("London", SwaggerWrapper.GetUser().Location.Name);
            Assert.Equal(IO.Swagger.Model.User.GenderEnum.Female, SwaggerWrapper.GetUser().Gender);
            Assert.Equal("Ann", SwaggerWrapper.GetUser().Name);
            // An unknown location makes the server answer 400 before it changes anything, so the
            // cached user keeps London.
            SwaggerWrapper.UpdateProfile(new UpdateProfile(null, "Atlantis", null, null));
            Assert.False(flag);
            Assert.Equal("London", SwaggerWrapper.GetUser().Location.Name);
        }
    }
}
