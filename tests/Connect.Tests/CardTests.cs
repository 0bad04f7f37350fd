/*
 * Covers the card screens: Home's card list and tiles, adding and editing cards, the Card page
 * with its QR and scan-to-connect panel, photo upload, the administrator flags, and the SQLite
 * card cache. Cards are often made on the server with ServerCard, and the app then leaves Home and
 * returns so that it reloads the list. GetCard reads the server's copy to confirm what the app
 * saved. Restart starts a new phone over the same data folder, optionally offline, to show what
 * the cache alone can show. Qr walks the live Shell page to get the picture the app drew, which is
 * compared with QRCoder's own output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using Connect.Helpers;
using Connect.Models;
using Connect.Phone;
using Connect.Resources;
using Newtonsoft.Json.Linq;
using QRCoder;
using Xamarin.Forms;
using Xunit;

namespace Connect.Tests
{
    /// <summary>Home, adding and editing a card, the Card page with its QR connect, the card image; permissions and the SQLite cache.</summary>
    public class CardTests : AppTest
    {
        public CardTests(ApiFixture api) : base(api) { }

        /// <summary>
        /// The quotes are trimmed because a returned id arrives as a JSON string; an object reply
        /// starts with a brace, so it is left as it is.
        /// </summary>
        string Post(string path, object body) => Api(HttpMethod.Post, path, body).Trim('"');

        /// <summary>
        /// Api asserts success, so a card the server no longer has fails here; the deletion check
        /// therefore uses http directly.
        /// </summary>
        JObject GetCard(string id) => JObject.Parse(Api(HttpMethod.Get, "card/get?cardid=" + id));

        /// <summary>A card of the given user, made on the server as another phone would.</summary>
        string ServerCard(int userId, string name, string title) =>
            Post("card/add", new { UserId = userId, UserName = name, JobTitle = title, ColorTheme = "Blue", CardExtras = new[] { new { Title = "Twitter", Value = "@x" } } });

        /// <summary>Signs in with one card on the server, and shows Home again so that it lists it.</summary>
        string StartWithCard()
        {
            StartSignedIn();
            // The card is made for the signed-in user, so it belongs to Home's list.
            var id = ServerCard(Settings.UserID, "Sara Adel", "Engineer");
            Do("flyout Balance");
            // Checking the row here makes every caller fail early if the list was not reloaded.
            Assert.Contains("1. Sara Adel | Engineer", Do("flyout Home"));
            return id;
        }

        string Restart(bool offline)
        {
            // The old phone is disposed before the new one starts over the same data folder and
            // database.
            phone.Dispose();
            phone = new PhoneHost();
            return phone.Start(dataDir, api.Url, "Android", offline);
        }

        [Fact]
        public void HomeListsMyCardsWithCreditsAndTilesAndASwipeDeletesACardForGood()
        {
            var id = StartWithCard();
            // A new user starts with 0 of 100 connection credits.
            Assert.Contains("Lbl_Credits \"Connection credits: 0 / 100\"", Do("show"));
            foreach (var (tile, page) in new[] { ("View Connections", "== Connections"), ("Current Balance", "== Balance"), ("Invite Friends", "== InviteFriends"), ("Video Tutorials", "== Tutorials") })
            {
                Assert.Contains(page, Do("tap \"" + tile + "\""));
                Do("back");
            }
            // Deleting by swipe row 1 shows the removal message, and "yes" accepts it.
            Assert.Contains(AppResources.selectedcardremoved, Do("swipe MyCardsList 1 Delete"));
            Do("yes");
            // Neither screen may show the name after a fresh reload of Home.
            Assert.DoesNotContain("Sara Adel", Do("flyout Balance") + Do("flyout Home"));
            Assert.Contains("Lbl_NoCards", Do("show"));
            // The server answers 400 for the deleted id, so the card is gone there too.
            Assert.Equal(System.Net.HttpStatusCode.BadRequest, http.GetAsync(api.Url + "card/get?cardid=" + id).Result.StatusCode);
        }

        [Fact]
        public void AddCardWithExtrasAndThemeSavesItAndOpensItsCardPage()
        {
            StartSignedIn();
            Do("tap \"+ Add Card\"");
            Do("type TB_Name Sara Adel");
            Do("type TB_Title Engineer");
            foreach (var (title, value) in new[] { ("Twitter", "@sara"), ("Fax", "123") })
            {
                Do("type TB_ExtraTitle " + title);
                Do("type TB_ExtraValue " + value);
                Do("tap Btn_AddExtra");
            }
            Assert.Contains("2. Fax | 123", Do("show"));
            // Swiping row 2 removes Fax and leaves only the Twitter extra.
            Assert.DoesNotContain("Fax", Do("swipe CV_Extras 2 Delete"));
            // The chosen colour tile shows the check glyph.
            Assert.Contains("CT_Red \"\\uF058\"", Do("tap CT_Red"));
            var screen = Do("tap Btn_AddCard");
            Assert.Contains("== Card: Sara Adel", screen);
            Assert.Contains("1. Twitter | @sara", screen);
            // Single requires the user to have exactly one card on the server.
            var card = JArray.Parse(Api(HttpMethod.Get, "card/getmycards?userid=" + Settings.UserID)).Single();
            var saved = GetCard((string)card["CardId"]);
            Assert.Equal("Red", (string)saved["ColorTheme"]);
            // Only the extra that remained in the list was saved.
            Assert.Equal("Twitter", (string)saved["CardExtras"].Single()["Title"]);
            Do("back");
            Assert.Contains("1. Sara Adel | Engineer", Do("back"));
            // A second new card starts with no extras.
            Assert.Contains("CV_Extras (0 rows)", Do("tap \"+ Add Card\""));
        }

        [Fact]
        public void EditCardSavesAndShowsTheChangeOnTheCardPageAndHome()
        {
            var id = StartWithCard();
            Do("select MyCardsList 1");
            // The edit form opens with the card's current values.
            Assert.Contains("TB_Title \"Engineer\"", Do("tap Btn_Edit"));
            Do("type TB_Title Chief Engineer");
            Do("tap CT_Green");
            Assert.Contains("Lbl_Title \"Chief Engineer\"", Do("tap Btn_SaveChanges"));
            Assert.Contains("1. Sara Adel | Chief Engineer", Do("back"));
            // The new theme reaches the server, not just the screen.
            Assert.Equal("Green", (string)GetCard(id)["ColorTheme"]);
        }

        [Fact]
        public void CardPageShowsQrConnectsAScannedCardAndOpensTheConnection()
        {
            var id = StartWithCard();
            // A second user is registered directly; their UserId from the reply owns the card that
            // is scanned below.
            var other = ServerCard((int)JObject.Parse(Post("user/register", new { Email = NewEmail(), Password = "x" }))["UserId"], "Omar Nabil", "Designer");
            var screen = Do("select MyCardsList 1");
            Assert.Contains("1. Twitter | @x", screen);
            Assert.Contains("-- popup ImageView", Do("tap Img_Contact"));
            Do("back");
            Do("tap Btn_Share");
            Assert.Contains(phone.Log, l => l.StartsWith("[share]") && l.Contains("Sara Adel"));
            Do("tap Btn_Connect");
            // The app's picture must equal QRCoder's PNG of the card id at error correction level
            // Q and 20 pixels per module, byte for byte.
            Assert.Equal(new PngByteQRCode(new QRCodeGenerator().CreateQrCode(id, QRCodeGenerator.ECCLevel.Q)).GetGraphic(20), Qr());
            Assert.Contains("scanning", Do("tap Btn_Scan"));
            // Scanning the other card's id makes the connection, and the server then lists it for
            // this card.
            Assert.Contains(AppResources.connectionsuccessful, Do("scan " + other));
            Assert.Contains(other, Api(HttpMethod.Get, "connection/getconnections?cardid=" + id));
            Assert.Contains("== ContactPage: Omar Nabil", Do("tap Btn_ViewConn"));
            Do("back");
            // Closing the connect panel returns to the Card page.
            Assert.Contains("Lbl_Name \"Sara Adel\"", Do("tap Btn_Close"));
            Do("tap Btn_Connect");
            Assert.Contains("== EditManual", Do("tap Btn_ManualCon"));
            Do("back");
            Assert.Contains("Lbl_Name \"Sara Adel\"", Do("tap Btn_CancelConnect"));
        }

        /// <summary>The bytes of the picture the app made for the Card page's connect panel.</summary>
        static byte[] Qr()
        {
            // A local recursive function yields an element and all its logical descendants through
            // IElementController.
            IEnumerable<Element> All(Element e) => new[] { e }.Concat(((IElementController)e).LogicalChildren.SelectMany(All));
            // Single throws unless the page has exactly one image drawn from a stream, which is
            // the QR picture.
            var source = All(Shell.Current.CurrentPage).OfType<Xamarin.Forms.Image>().Select(i => i.Source).OfType<StreamImageSource>().Single();
            var data = new MemoryStream();
            source.Stream(CancellationToken.None).Result.CopyTo(data);
            return data.ToArray();
        }

        [Fact]
        public void EditImageUploadsThePickedPhotoAndTheCardShowsIt()
        {
            var id = StartWithCard();
            var photo = Path.Combine(dataDir, "me.png");
            // A small file in the test's own folder serves as the picked photo.
            File.WriteAllBytes(photo, new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 1, 2, 3 });
            Do("select MyCardsList 1");
            Do("tap Btn_Edit");
            Do("tap Btn_EditImage");
            Do("photo " + photo);
            Assert.Contains("image Img \"(picture)\"", Do("tap Btn_Select"));
            Assert.Contains(AppResources.imageuploaded, Do("tap Btn_Save"));
            Do("yes");
            var img = (string)GetCard(id)["Img"];
            // The server keeps the uploaded bytes unchanged at the card's Img address.
            Assert.Equal(File.ReadAllBytes(photo), http.GetByteArrayAsync(img).Result);
            Do("back");
            // The Card page's image now points at the uploaded file's address.
            Assert.Contains("Img_Contact \"" + img + "\"", Do("back"));
        }

        [Fact]
        public void AnUnreachableServerGivesAnAlertOnEachCardPage()
        {
            StartWithCard();
            var photo = Path.Combine(dataDir, "me.png");
            File.WriteAllBytes(photo, new byte[] { 1, 2, 3 });
            Do("select MyCardsList 1");
            Do("tap Btn_Connect");
            Do("tap Btn_Scan");
            // Each failing step uses Unreached, so the steps between them reach the server
            // normally.
            Assert.Contains("alert \"An error occurred\"", Unreached("scan nocard"));
            Do("yes");
            Do("tap Btn_ManualCon");
            Do("type TB_Name Dan Manual");
            // The manual connection fails on the server, but the SQLite read below shows it was
            // kept locally.
            Assert.Contains("alert \"Not added\"", Unreached("tap Btn_SaveChanges"));
            Do("yes");
            using (var db = new SQLite.SQLiteConnection(App.DBLocation))
                Assert.Equal("Dan Manual", db.Table<ConnectionManualModel>().Single().UserName);
            Do("tap Btn_CancelConnect");
            Do("tap Btn_Edit");
            Assert.Contains("alert \"Not saved\"", Unreached("tap Btn_SaveChanges"));
            Do("yes");
            Do("tap Btn_EditImage");
            Do("photo " + photo);
            Do("tap Btn_Select");
            Assert.Contains("alert \"Not saved\"", Unreached("tap Btn_Save"));
            Do("yes");
            Do("back");
            Do("back");
            Do("back");
            // Deleting from Home fails with the general error alert, and "yes" dismisses it.
            Assert.Contains("alert \"An error occurred\"", Unreached("swipe MyCardsList 1 Delete"));
            Do("yes");
            Do("tap \"+ Add Card\"");
            Do("type TB_Name Sara");
            Assert.Contains("alert \"Not saved\"", Unreached("tap Btn_AddCard"));
            // Every failure must become an alert, with no unhandled error logged.
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("[app error]"));
        }

        [Theory]
        [InlineData("add")]
        [InlineData("edit")]
        [InlineData("delete")]
        public void AdministratorCanForbidAddingEditingAndDeletingCards(string what)
        {
            var id = StartWithCard();
            // For the add row, adding is forbidden and edits are allowed; for the edit and delete
            // rows, it is the other way round.
            Settings.IsAddCardAllowed = what != "add";
            Settings.IsEditsAllowed = what == "add";
            var screen = what == "add" ? Do("tap \"+ Add Card\"")
                : what == "edit" ? Do("select MyCardsList 1") + Do("tap Btn_Edit")
                : Do("swipe MyCardsList 1 Delete");
            // The alert title is the same in all cases; its message tells disabled adds from
            // disabled edits.
            Assert.Contains("\"" + AppResources.editsnotallowed + "\": " + (what == "add" ? AppResources.admindisabledadds : AppResources.admindisablededits), screen);
            // No add or edit form is opened, and the server card below keeps its name.
            Assert.DoesNotContain("TB_Name", screen);
            Assert.Equal("Sara Adel", (string)GetCard(id)["UserName"]);
        }

        [Theory]
        [InlineData(30, "Android")]
        [InlineData(-1, "iOS")]
        public void GoPremiumIsHiddenWhileTheSubscriptionRunsAndOnIos(int daysLeft, string platform)
        {
            StartSignedIn(platform: platform);
            // The Balance page reads the end date from the server; it is set after.
            Do("flyout Balance");
            Settings.SubscriptionEndDate = DateTime.UtcNow.AddDays(daysLeft);
            // Leaving Home for Balance made Home reload, so it reads the date just set.
            Assert.DoesNotContain("toolbar \"" + AppResources.gopremium + "\"", Do("flyout Home"));
        }

        [Fact]
        public void ScanningAnUnknownCardSaysItIsNotFound()
        {
            StartWithCard();
            Do("select MyCardsList 1");
            Do("tap Btn_Connect");
            Do("tap Btn_Scan");
            // An id with no card gives the not-found alert title.
            Assert.Contains("\"" + AppResources.cardnotfound + "\"", Do("scan nosuchcard"));
        }

        [Fact]
        public void CachedCardsAreUpdatedByKeyAndHomeShowsThemOffline()
        {
            var id = StartWithCard();
            // The card is edited on the server alone, so only a reload can show the change.
            Api(HttpMethod.Put, "card/edit", new { CardId = id, UserName = "Sara A.", JobTitle = "CTO" });
            Do("flyout Balance");
            // Carriage returns are removed so the two-line match works with either line ending.
            Assert.Contains("list MyCardsList (1 rows)\n  1. Sara A. | CTO", Do("flyout Home").Replace("\r", ""));
            var screen = Restart(offline: true);
            Assert.Contains("1. Sara A. | CTO", screen);
            // Offline, Home shows the cached card with its new values and still one row, so the
            // cache updated the row by its key and did not add one.
            Assert.Contains("list MyCardsList (1 rows)", screen);
        }

        [Fact]
        public void ASummaryFromTheListKeepsAFullCardFullAndItsExtras()
        {
            var id = StartWithCard();
            var cache = new SaveLocalCode();
            // Nothing is cached for the card until its Card page is opened.
            Assert.Null(cache.GetCardOffline(id));
            Do("select MyCardsList 1");
            // A summary with the same id but no extras is saved over the full card.
            cache.SaveCardsFromOnline(new List<ConnectionReplyModel> { new ConnectionReplyModel { CardId = id, UserName = "Sara A.", JobTitle = "CTO" } }, Settings.UserID);
            var card = cache.GetCardOffline(id);
            // The name comes from the summary, and the extra from the full card is kept.
            Assert.Equal(("Sara A.", "Twitter"), (card.UserName, card.CardExtras.Single().Title));
        }
    }
}
