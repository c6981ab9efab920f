using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Catch.Example;
using IO.Swagger;
using IO.Swagger.Client;
using ShowServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Catch.Tests
{
    /// <summary>
    /// Each test starts the program afresh, as the example does, against the server stand-in that
    /// this class starts once, with its next quiz a day and two hours away.
    /// </summary>
    public abstract class SceneTest
    {
        protected static readonly string Url = StartServer();

        static string StartServer()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            ApiServer.Create(url, TimeSpan.FromHours(26)).StartAsync().Wait();
            return url;
        }

        protected SceneTest()
        {
            Configuration.BasePath = Url;
            PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "catch-tests-" + Environment.ProcessId + ".json");
            File.Delete(PlayerPrefs.path);
            Restart();
        }

        protected static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Program.Run(line);
            }
        }

        /// <summary>
        /// Restarts the program, as a phone does.
        /// </summary>
        protected static void Restart()
        {
            SwaggerWrapper.Reset();
            Program.Start();
        }

        protected static bool Shows(string component)
        {
            try
            {
                return Program.Find(component) != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The value at a field path of the active component of that type.
        /// </summary>
        protected static T Get<T>(string component, string path) => (T)Program.At(Program.Find(component), path);

        protected static string Text(string component, string path) => Get<UnityEngine.UI.Text>(component, path).text;

        protected static bool Active(string component, string path)
        {
            object target = Get<object>(component, path);
            return ((target as GameObject) ?? ((Component)target).gameObject).activeInHierarchy;
        }

        protected static string Error => Text("PanelError", "text");

        /// <summary>
        /// Registers a new account from the SignIn screen: Name Surname, male.
        /// </summary>
        protected static string SignUp(string password0 = "secret", string password1 = "secret", string email = null)
        {
            email = email ?? Guid.NewGuid().ToString("N") + "@example.com";
            Run("ScreenSignIn OnClickRegisterEmail",
                "set ScreenSignIn panelRegister.inputEmail " + email,
                "set ScreenSignIn panelRegister.inputPassword0 " + password0,
                "set ScreenSignIn panelRegister.inputPassword1 " + password1,
                "set ScreenSignIn panelRegister.inputName Name",
                "set ScreenSignIn panelRegister.inputSurname Surname",
                "set ScreenSignIn panelRegister.dropdownSex 1",
                "ScreenSignIn OnClickFinishRegister");
            return email;
        }
    }
}
