/*
 * Drives the app with text commands sent through Do, which returns a text dump of the screen (page
 * headers, list rows, labels, alerts) or bracketed log lines for outside actions such as dialing
 * or opening a browser. Each result is cross-checked against the server with direct Api calls.
 * Every test starts with SignInWithConnections, which creates three users with cards, can connect
 * them or add a manual connection, then launches the app and signs in as the first user. The card
 * ids it leaves in fields are reused in later API queries, so they only hold meaning after that
 * call.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using Connect.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;

namespace Connect.Tests
{
    /// <summary>
    /// Connections and contacts: the lists, search, delete, manual connections, the contact page,
    /// the export instructions and the phone-contacts sync, against the API stand-in.
    /// </summary>
    public class ConnectionTests : AppTest
    {
        /// <summary>
        /// Card ids as returned by card/add, set by SignInWithConnections; myCard belongs to the
        /// signed-in user.
        /// </summary>
        string myCard, bobCard, cidCard;

        public ConnectionTests(ApiFixture api) : base(api) { }

        /// <summary>
        /// Registers a user with a fresh email and password secret1, adds one card for that user,
        /// and returns "cardId|email" for callers to split on the bar. When delAllowed is false,
        /// the user's IsDelConnAllowed flag is switched off directly in the server's Store before
        /// the card is added.
        /// </summary>
        string NewCard(string name, string title, bool delAllowed = true)
        {
            var email = NewEmail();
            // The UserId from the registration reply is used both to find the user in the store
            // and as the card's owner.
            int user = (int)JObject.Parse(Api(HttpMethod.Post, "user/register", new { FirstName = name, Email = email, Password = "secret1", Language = "en" }))["UserId"];
            if (!delAllowed)
                ((ApiServerStore.Store)api.Server.Services.GetService(typeof(ApiServerStore.Store))).Change(s => s.Users.First(u => u.UserId == user).IsDelConnAllowed = false);
            // The contact-page tests look for these values: mobiles 0101 and 0102, the website,
            // the overview and one extra with its own link. The reply body is a JSON string,
            // deserialized to get the bare id.
            return JsonConvert.DeserializeObject<string>(Api(HttpMethod.Post, "card/add", new
            {
                UserId = user, UserName = name, JobTitle = title, Company = "Co", Email = email, Mobile1 = "0101", Mobile2 = "0102",
                Address = "Street 1", Website = "site.example", OverView = "About " + name, ColorTheme = "Blue",
                CardExtras = new[] { new { Title = "Blog", Value = "blog.example" } }
            })) + "|" + email;
        }

        /// <summary>My card with Bob (Engineer) and Cid (Designer), connected unless told not to;
        /// the phone signs in as me and shows Home.</summary>
        string SignInWithConnections(bool connect = true, bool delAllowed = true, string manual = null)
        {
            // Only the signed-in card takes delAllowed; mine[1] is its email, typed into the
            // sign-in form below.
            var mine = NewCard("Ann", "Boss", delAllowed).Split('|');
            myCard = mine[0];
            bobCard = NewCard("Bob X", "Engineer").Split('|')[0];
            cidCard = NewCard("Cid Y", "Designer").Split('|')[0];
            // Both connections go from the signed-in card, so the connection list holds two rows.
            if (connect)
                foreach (var other in new[] { bobCard, cidCard })
                    Api(HttpMethod.Post, $"connection/connect?cardid={myCard}&contactcardid={other}");
            // The RefKey "rk-" plus the card id is what the cache test expects on the local copy.
            if (manual != null)
                Api(HttpMethod.Post, "connection/manual", new { CardId = myCard, RefKey = "rk-" + myCard, UserName = manual, Mobile1 = "0155" });
            // The language page comes first, then onboarding's Next button, then the credentials;
            // the Home screen dump is returned.
            Start();
            Do("tap English");
            Do("tap BtnNext");
            Do("type TB_Email " + mine[1]);
            Do("type TB_password secret1");
            return Do("tap BtnSignIn");
        }

        /// <summary>
        /// Returns "[]" when the card has no manual connections.
        /// </summary>
        string Manuals() => Api(HttpMethod.Get, "connection/manualconnections?cardid=" + myCard);

        /// <summary>
        /// The grid tests compare this requested height with a fixed value to check how the grid
        /// lists are sized.
        /// </summary>
        double Height(string list) => ((Shell)phone.App.MainPage).CurrentPage.FindByName<CollectionView>(list).HeightRequest;

        [Fact]
        public void ConnectionsShowAsListOrGridOpenDeleteAndGoBack()
        {
            // Unconnected at start, so the scan below adds the only connection and the list has
            // one row.
            SignInWithConnections(connect: false);
            Do("select MyCardsList 1");
            Do("tap Btn_Connect");
            Do("tap Btn_Scan");
            Assert.Contains("Btn_ViewConn", Do("scan " + bobCard));
            Do("back");
            var list = Do("tap \"View Connections\"");
            Assert.Contains("list List_Connection (1 rows)\n  1. Bob X | Engineer", list);
            Assert.Contains("list ListGrid_Connection (1 rows)", Do("tap Btn_ViewGrid"));
            Assert.Equal("Grid", Settings.PreferredConnView);
            Assert.Contains("== ContactPage: Bob X", Do("select ListGrid_Connection 1"));
            Assert.Contains("list ListGrid_Connection (1 rows)", Do("back"));
            // One card takes a whole grid row, also when a search finds it.
            Assert.Equal(201, Height("ListGrid_Connection"));
            Do("type TB_Search b");
            Assert.Equal(201, Height("ListGrid_Connection"));
            // The delete asks first. Confirming with yes empties the list, shows the
            // no-connections label and removes the connection on the server as well.
            Assert.Contains("alert \"Connection removed\"", Do("swipe ListGrid_Connection 1 Delete"));
            Assert.Contains("Lbl_NoConn", Do("yes"));
            Assert.Equal("[]", Api(HttpMethod.Get, "connection/getconnections?cardid=" + myCard));
            Assert.Contains("== Home", Do("back"));
        }

        [Fact]
        public void ManualConnectionsAreAddedOpenedEditedAndDeleted()
        {
            // Only name, title and first mobile are entered, so the contact page below has no
            // second mobile button.
            SignInWithConnections(connect: false);
            Do("select MyCardsList 1");
            Do("tap Btn_Connect");
            Do("tap Btn_ManualCon");
            Do("type TB_Name Dan Manual");
            Do("type TB_Title Plumber");
            Do("type TB_Mobile1 0199");
            Assert.Contains("alert \"Connection Saved\"", Do("tap Btn_SaveChanges"));
            Do("yes");
            Do("back");
            Assert.Contains("  1. Dan Manual | Plumber  (swipe: Delete | Edit)", Do("tap \"View Connections\""));
            var contact = Do("select List_ConnectionManual 1");
            Assert.Contains("label Lbl_Name \"Dan Manual\"", contact);
            Assert.Contains("label Lbl_Mobile1Value \"0199\"", contact);
            Assert.DoesNotContain("Btn_Mobile2", contact);
            Do("back");
            Assert.Equal(201, Height("ListGrid_ConnectionManual"));
            // Edit opens the form filled with the saved values; the company change is checked on
            // the server rather than on screen.
            Assert.Contains("entry TB_Name \"Dan Manual\"", Do("swipe List_ConnectionManual 1 Edit"));
            Do("type TB_Company Pipes");
            Do("tap Btn_SaveChanges");
            Do("yes");
            Assert.Contains("\"Company\":\"Pipes\"", Manuals());
            // Deleting the only manual row leaves an empty manual list in the app and "[]" on the
            // server.
            Assert.Contains("alert \"Connection removed\"", Do("swipe List_ConnectionManual 1 Delete"));
            Assert.Contains("list List_ConnectionManual (0 rows)", Do("yes"));
            Assert.Equal("[]", Manuals());
        }

        [Fact]
        public void ContactPageShowsTheCardAndActsOnIt()
        {
            // With the default setup, row 1 is the Engineer card, so every label below comes from
            // the values NewCard gave it.
            SignInWithConnections();
            Do("tap \"View Connections\"");
            var page = Do("select List_Connection 1");
            foreach (var shown in new[] { "Lbl_Name \"Bob X\"", "Lbl_Title \"Engineer\"", "Lbl_CompanyValue \"Co\"", "Lbl_AddressValue \"Street 1\"",
                "Lbl_OverViewValue \"About Bob X\"", "1. Blog | blog.example" })
                Assert.Contains(shown, page);
            Assert.Contains("[email] to: ", Do("tap Btn_Email"));
            Assert.Contains("[dial] 0101", Do("tap Btn_Mobile1"));
            Assert.Contains("[dial] 0102", Do("tap Btn_Mobile2"));
            // The website and extra values were stored without a scheme; the browser log shows
            // them as http URLs with a trailing slash.
            Assert.Contains("[browser] http://site.example/", Do("tap Btn_Website"));
            // Carriage returns are removed so the multi-line share text compares the same whatever
            // line ending it uses.
            Assert.Contains("Name: Bob X\nMobile 1: 0101\nMobile 2: 0102", Do("tap Btn_Share").Replace("\r", ""));
            Assert.Contains("[browser] http://blog.example/", Do("select LV_Extras 1"));
            Assert.Contains("-- popup ImageView", Do("tap Img_Contact"));
            Assert.DoesNotContain("-- popup", Do("back"));
        }

        [Fact]
        public void ContactPageShareAndSaveContactButtonsShareAndSaveTheContact()
        {
            SignInWithConnections();
            Do("tap \"View Connections\"");
            Do("select List_Connection 1");
            Assert.Contains("[share] Shared Contact: Name: Bob X", Do("tap Share"));
            // Home has saved the connections into the phone's contacts already.
            Assert.Contains("[contacts] already saved Bob X, 0101, ", Do("tap \"Save Contact\""));
        }

        [Fact]
        public void ADeletedLastConnectionStaysGoneWhenTheViewIsSwitchedOrSearched()
        {
            // There is only one connection, made before the app loads its list, so deleting it
            // leaves the list empty.
            SignInWithConnections(connect: false);
            Api(HttpMethod.Post, $"connection/connect?cardid={myCard}&contactcardid={bobCard}");
            Do("tap \"View Connections\"");
            Do("swipe List_Connection 1 Delete");
            Assert.Contains("Lbl_NoConn", Do("yes"));
            Assert.DoesNotContain("Bob X", Do("tap Btn_ViewGrid"));
            Assert.DoesNotContain("Bob X", Do("type TB_Search b"));
        }

        [Fact]
        public void AnUnreachableServerGivesAnAlertOnTheConnectionsPage()
        {
            SignInWithConnections(manual: "Dan Manual");
            Do("tap \"View Connections\"");
            // The rows are already loaded at this point; pointing WebsiteUrl at NoServer makes
            // every later request fail.
            Settings.WebsiteUrl = NoServer;
            Assert.Contains("alert \"An error occurred\"", Do("swipe List_Connection 1 Delete"));
            Do("yes");
            Assert.Contains("alert \"An error occurred\"", Do("swipe List_ConnectionManual 1 Delete"));
            Do("yes");
            Do("tap Export");
            Assert.Contains("alert \"An error occurred\"", Do("back"));
            // Failures must show only as alerts; no phone log line may be an app-error report.
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("[app error]"));
        }

        [Fact]
        public void ExportInstructionsOpenTheWebsite()
        {
            SignInWithConnections();
            Do("tap \"View Connections\"");
            Assert.Contains("== ExportInstruction", Do("tap Export"));
            Assert.Contains("[browser] https://app.example/account/", Do("tap Btn_VisitWebsite"));
        }

        [Fact]
        public void HomeSavesConnectionsIntoPhoneContactsAskingOnce()
        {
            // Signing in lands on Home, which with permission granted writes one tab-separated
            // line per connection to contacts.txt in dataDir, name first and then the first
            // mobile.
            SignInWithConnections();
            var contacts = File.ReadAllLines(Path.Combine(dataDir, "contacts.txt"));
            Assert.Equal(2, contacts.Length);
            Assert.Contains(contacts, c => c.StartsWith("Bob X\t0101\t"));
            Assert.True(Settings.ReadContactsRequest && Settings.ReadContactsSaved);
            Do("flyout Connections");
            Do("flyout Home");
            // Going to Connections and back to Home adds no permission log lines; the two counted
            // come from the first visit.
            Assert.Equal(2, phone.Log.Count(l => l.StartsWith("[permission]")));
        }

        [Fact]
        public void RefusedContactsAreNeverAskedAgain()
        {
            // Permissions.Answer is static, so it is put back to Granted in finally to keep the
            // denial out of other tests.
            Xamarin.Essentials.Permissions.Answer = Xamarin.Essentials.PermissionStatus.Denied;
            try
            {
                SignInWithConnections();
                Do("flyout Connections");
                Do("flyout Home");
            }
            finally { Xamarin.Essentials.Permissions.Answer = Xamarin.Essentials.PermissionStatus.Granted; }
            // After a refusal the never-ask flag is set, returning to Home logs no new permission
            // requests, and no contacts file is written.
            Assert.True(Settings.ContactsNeverAsk);
            Assert.Equal(2, phone.Log.Count(l => l.StartsWith("[permission]")));
            Assert.False(File.Exists(Path.Combine(dataDir, "contacts.txt")));
        }

        /// <summary>
        /// Each key differs in case from the data (a lowercase name, an uppercase job title), so
        /// these cases check that matching ignores case. The manual connection makes the search run
        /// over both lists.
        /// </summary>
        [Theory]
        [InlineData("bob", "Bob X", "Cid Y")]
        [InlineData("DESIGN", "Cid Y", "Bob X")]
        public void SearchMatchesNameOrJobTitleInBothLists(string key, string kept, string dropped)
        {
            SignInWithConnections(manual: "Eve Manual");
            Do("tap \"View Connections\"");
            var screen = Do("type TB_Search " + key);
            Assert.DoesNotContain("[app error]", screen);
            Assert.DoesNotContain(dropped, screen);
            Assert.Contains(kept, screen);
        }

        [Fact]
        public void DeleteIsRefusedWhenTheCompanyDisallowsIt()
        {
            // The company flag reaches Settings at sign-in. Both delete swipes are refused with an
            // alert, and the server still holds both connections afterwards.
            SignInWithConnections(delAllowed: false, manual: "Eve Manual");
            Assert.False(Settings.IsDelConnAllowed);
            Do("tap \"View Connections\"");
            Assert.Contains("alert \"Not allowed\"", Do("swipe List_Connection 1 Delete"));
            Do("yes");
            Assert.Contains("alert \"Not allowed\"", Do("swipe List_ConnectionManual 1 Delete"));
            Do("yes");
            Assert.Contains("Bob X", Api(HttpMethod.Get, "connection/getconnections?cardid=" + myCard));
            Assert.Contains("Eve Manual", Manuals());
        }

        [Fact]
        public void DeletingAConnectionGoneFromTheServerSaysNotFound()
        {
            SignInWithConnections();
            Do("tap \"View Connections\"");
            // The connection is removed on the server by its ConnId while the app still shows it,
            // so the app's own delete finds nothing.
            var conn = JArray.Parse(Api(HttpMethod.Get, "connection/getconnections?cardid=" + myCard)).First(c => (string)c["CardId"] == bobCard);
            Api(HttpMethod.Delete, "connection/delete?conid=" + conn["ConnId"]);
            Assert.Contains("alert \"Connection not found\"", Do("swipe List_Connection 1 Delete"));
        }

        [Fact]
        public void ManualConnectionsAreCachedOnceWithTheServerIdAndOpenOffline()
        {
            // The list is opened twice, yet Single requires exactly one cached entry, and that
            // entry must carry the server's Id and the RefKey.
            SignInWithConnections(manual: "Eve Manual");
            Do("tap \"View Connections\"");
            Do("back");
            Do("tap \"View Connections\"");
            var server = JArray.Parse(Manuals()).Single();
            var cached = new SaveLocalCode().GetConnectionManuals().Single();
            Assert.Equal((int)server["Id"], cached.Id);
            Assert.Equal("rk-" + myCard, cached.RefKey);
            Do("offline");
            var page = Do("select List_ConnectionManual 1");
            Assert.Contains("label Lbl_Name \"Eve Manual\"", page);
            Assert.DoesNotContain("alert", page);
        }
    }
}
