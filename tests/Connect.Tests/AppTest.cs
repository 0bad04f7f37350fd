using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using Connect.Helpers;
using Connect.Phone;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Connect.Tests
{
    /// <summary>
    /// Starts the API stand-in once on a free port of 127.0.0.1 for all the app's tests.
    /// </summary>
    public class ApiFixture : IDisposable
    {
        public WebApplication Server { get; } = ApiServer.Start("http://127.0.0.1:0");
        public string Url => Server.Urls.First() + "/api/";
        public void Dispose() => Server.StopAsync().Wait();
    }

    /// <summary>
    /// Each test runs the app from its start on a new stand-in phone with a data folder of its own.
    /// </summary>
    [Collection("app")]
    public abstract class AppTest : IDisposable
    {
        protected readonly ApiFixture api;
        protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "connect-test-" + Guid.NewGuid().ToString("N"));
        protected PhoneHost phone;
        protected static readonly HttpClient http = new HttpClient();

        protected static string NewEmail() => Guid.NewGuid().ToString("N") + "@mail.test";

        /// <summary>Calls the API stand-in directly, as another phone would; the call must succeed.</summary>
        protected string Api(HttpMethod method, string route, object body = null)
        {
            var request = new HttpRequestMessage(method, api.Url + route);
            if (body != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            var response = http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, route + ": " + text);
            return text;
        }

        protected AppTest(ApiFixture api)
        {
            this.api = api;
            Plugin.Settings.CrossSettings.DataFolder = dataDir;
        }

        protected string Start(string platform = "Android")
        {
            phone = new PhoneHost();
            return phone.Start(dataDir, api.Url, platform);
        }

        /// <summary>Signs a new user up through the API and starts the app signed in.</summary>
        protected string StartSignedIn(string email = null, string platform = "Android")
        {
            Start(platform);
            email = email ?? NewEmail();
            Do("tap English");
            Do("tap BtnNext");
            Do("tap BtnSignup");
            SignUp(email);
            return Do("tap BtnOK");
        }

        protected void SignUp(string email, string password = "secret1")
        {
            Do("type TB_FName Sara");
            Do("type TB_Lname Adel");
            Do("type TB_Email " + email);
            Do("type TB_Password " + password);
            Do("type TB_ConfirmPassword " + password);
            Do("type TB_Mobile 0100000000");
            Do("pick PC_Countries Egypt");
            Do("pick Picker_How Search");
            Do("tap BtnSignUp");
        }

        protected string Do(string command) => phone.Do(command);

        /// <summary>An API address on this machine where nothing listens.</summary>
        protected const string NoServer = "http://127.0.0.1:1/api/";

        /// <summary>Runs the command with the app pointed at <see cref="NoServer"/>.</summary>
        protected string Unreached(string command)
        {
            var url = Settings.WebsiteUrl;
            Settings.WebsiteUrl = NoServer;
            try { return Do(command); }
            finally { Settings.WebsiteUrl = url; }
        }

        public void Dispose()
        {
            phone?.Dispose();
            try { Directory.Delete(dataDir, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<ApiFixture> { }
}
