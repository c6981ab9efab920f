// Stand-in for the quiz show's API server, on a loopback address given on its command line. It
// keeps users in memory and serves what the client's calls need; errors answer with an HTTP error
// status and a message.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using IO.Swagger.Model;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace ShowServer
{
    public static class ApiServer
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        /// <summary>
        /// Arguments: the address, then the seconds from start to the next quiz (default 3600).
        /// </summary>
        public static void Main(string[] args)
        {
            Create(args.Length > 0 ? args[0] : DefaultUrl, TimeSpan.FromSeconds(args.Length > 1 ? double.Parse(args[1]) : 3600)).Run();
        }

        class Account
        {
            public User User;
            public string Email;
            public string Password;
            public string FacebookId;
            public string GoogleId;
        }

        public static WebApplication Create(string url, TimeSpan quizIn)
        {
            WebApplicationBuilder builder = WebApplication.CreateSlimBuilder();
            builder.WebHost.UseUrls(url);
            builder.Logging.ClearProviders();
            WebApplication app = builder.Build();

            var accounts = new List<Account>();
            var locations = new List<Location>() { new Location("1", "London"), new Location("2", "New York"), new Location("3", "Sydney") };
            string picture = url.TrimEnd('/') + "/picture.png";
            var host = new User("host", null, "Host", "Shmost", picture);
            var answers = new List<Answer>() { new Answer("Yes"), new Answer("No"), new Answer("Maybe") };
            var quiz = new Quiz("1", "The next show", new List<Question>() { new Question("Is it on tonight?", answers, 10) },
                DateTime.Now.Add(quizIn).ToString("o"), host, host, "1000 points", url.TrimEnd('/') + "/stream");

            Account Find(HttpRequest request) => accounts.FirstOrDefault(a => a.User.Token == request.Headers["X-User-Token"]);

            Account Create(string email, string password, string name, string surname)
            {
                var account = new Account() { Email = email, Password = password, User = new User(Guid.NewGuid().ToString("N"), Guid.NewGuid().ToString("N"), name, surname, picture) };
                accounts.Add(account);
                return account;
            }

            byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "picture.png"));
            app.MapGet("/picture.png", () => Results.File(png, "image/png"));
            app.MapGet("/init", (HttpRequest request) => Json(new Init() { User = Find(request)?.User, Quiz = quiz }));
            app.MapGet("/locations", () => Json(locations));
            app.MapGet("/user/{id}/quiz", (string id) => accounts.Any(a => a.User.Id == id) ? Json(quiz) : Error(404, "No such user"));

            app.MapPost("/user/login", async (HttpRequest request) =>
            {
                Auth auth = await Body<Auth>(request);
                Account account;
                if (!string.IsNullOrEmpty(auth.Email))
                {
                    account = accounts.FirstOrDefault(a => a.Email == auth.Email && a.Password == auth.Password);
                    return account == null ? Error(401, "Wrong email or password") : Json(account.User);
                }
                if (!string.IsNullOrEmpty(auth.FacebookId) && !string.IsNullOrEmpty(auth.FacebookToken))
                {
                    account = accounts.FirstOrDefault(a => a.FacebookId == auth.FacebookId) ?? Create(null, null, "Facebook", "User");
                    account.FacebookId = auth.FacebookId;
                    return Json(account.User);
                }
                if (!string.IsNullOrEmpty(auth.GoogleId) && !string.IsNullOrEmpty(auth.GoogleToken))
                {
                    account = accounts.FirstOrDefault(a => a.GoogleId == auth.GoogleId) ?? Create(null, null, "Google", "User");
                    account.GoogleId = auth.GoogleId;
                    return Json(account.User);
                }
                return Error(400, "An email, a Facebook id or a Google id is needed");
            });

            app.MapPost("/user/register", async (HttpRequest request) =>
            {
                Register register = await Body<Register>(request);
                if (string.IsNullOrEmpty(register.Email) || string.IsNullOrEmpty(register.Password))
                {
                    return Error(400, "An email and a password are needed");
                }
                if (accounts.Any(a => a.Email == register.Email))
                {
                    return Error(409, "This email is already taken");
                }
                User user = Create(register.Email, register.Password, register.Name, register.Surname).User;
                user.Gender = register.Gender > 0 ? (User.GenderEnum)register.Gender : null;
                return Json(user);
            });

            app.MapPut("/user/profile", async (HttpRequest request) =>
            {
                UpdateProfile update = await Body<UpdateProfile>(request);
                Account account = Find(request);
                if (account == null)
                {
                    return Error(401, "Unknown user token");
                }
                Location location = locations.FirstOrDefault(l => l.Id == update.Location || l.Name == update.Location);
                if (update.Location != null && location == null)
                {
                    return Error(400, "Unknown location: " + update.Location);
                }
                User user = account.User;
                user.Gender = update.Gender.HasValue ? (User.GenderEnum)update.Gender : user.Gender;
                user.Location = location ?? user.Location;
                user.Name = update.Name ?? user.Name;
                user.OneLiner = update.OneLiner ?? user.OneLiner;
                return Json(user);
            });
            return app;
        }

        static IResult Json(object value) => Results.Content(JsonConvert.SerializeObject(value), "application/json");

        static IResult Error(int status, string message) => Results.Text(message, statusCode: status);

        static async Task<T> Body<T>(HttpRequest request) => JsonConvert.DeserializeObject<T>(await new StreamReader(request.Body).ReadToEndAsync());
    }
}
