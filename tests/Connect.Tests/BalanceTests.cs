/*
 * Checks the balance, subscription, tutorial, ad and push-message screens by driving the app with
 * Do and reading its screen text, alerts and the phone log of opened links. Balances come only
 * from Refer, which registers friends through the API, so each test's balance is a multiple of the
 * per-friend bonus. EndDate reads the subscription end date from the Balance screen so that
 * renewals can be compared as dates, and Browsed checks whether the app opened a given link. The
 * iOS purchase tests set the store's reported purchase through
 * CrossInAppBilling.Current.SetPurchaseForTest and clear it in finally, so later tests see no
 * purchase. Unreached sends one command at a time to the dead address and then restores the real
 * one.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using Connect.Helpers;
using Plugin.InAppBilling;
using Xunit;

namespace Connect.Tests
{
    public class BalanceTests : AppTest
    {
        public BalanceTests(ApiFixture api) : base(api) { }

        /// <summary>Friends sign up with the user's Ref_Key; each earns the user the API's referral bonus (50 EGP).</summary>
        void Refer(int friends)
        {
            // Each friend gets a new email and the user's RefKey as AffKey, which ties the
            // registration to the user.
            for (int i = 0; i < friends; i++)
                Api(HttpMethod.Post, "user/register", new { Email = NewEmail(), Password = "x", AffKey = Settings.RefKey });
        }

        /// <summary>
        /// The regex captures the quoted text after Lbl_DateEnd, and DateTime.Parse turns it into a
        /// date, so the label must be on the given screen.
        /// </summary>
        static DateTime EndDate(string screen) => DateTime.Parse(Regex.Match(screen, "Lbl_DateEnd \"([^\"]+)\"").Groups[1].Value);

        /// <summary>
        /// The log line must match exactly, so the whole query string of the link counts.
        /// </summary>
        bool Browsed(string url) => phone.Log.Contains("[browser] " + url);

        [Fact]
        public void BalanceShowsBalanceAndPlansRenewsFromBalanceAndGoesBackToTheShell()
        {
            StartSignedIn();
            Refer(3);
            var screen = Do("flyout Balance");
            // Three referrals at 50 EGP each give 150 EGP.
            Assert.Contains("Lbl_Balance \"EGP 150\"", screen);
            Assert.Contains("1. subscribe 1 year | 150 EGP | 200 EGP", screen);
            var ended = EndDate(screen);
            // Selecting plan 1 while the balance covers its 150 EGP offers the payment choices
            // instead of opening a link.
            Assert.Contains("\"Credit Card\" [tap]", Do("select CV_Plans 1"));
            Do("tap \"Credit Card\"");
            Assert.True(Browsed("https://pay.example/pay?refkey=" + Settings.RefKey + "&renew=1"));
            // Paying from the balance renews the plan: 150 - 150 leaves EGP 0, and the end date
            // moves on one year.
            Assert.Contains("alert \"Renewal successful\"", Do("tap Balance"));
            screen = Do("yes");
            Assert.Contains("Lbl_Balance \"EGP 0\"", screen);
            Assert.Equal(ended.AddYears(1), EndDate(screen));
            // At EGP 0, a cash withdrawal is refused with the threshold alert.
            Assert.Contains("alert \"Threshold not reached\"", Do("tap \"Vodafone Cash\""));
            Do("yes");
            Do("flyout Home");
            // The Home tile pushes Balance with a back button, and going back returns to Home
            // inside the shell.
            Assert.Contains("[back]", Do("tap \"Current Balance\""));
            screen = Do("back");
            Assert.Contains("== Home", screen);
            Assert.Contains("flyout:", screen);
        }

        [Fact]
        public void ErrorLabelRetriesLoadingTheBalance()
        {
            StartSignedIn();
            var user = Settings.UserID;
            // With UserID set to 0, the balance load fails and the page shows its error label;
            // UserID is restored before the retry.
            Settings.UserID = 0;
            Assert.Contains("Lbl_error \"Error loading data. Try again\"", Do("flyout Balance"));
            Settings.UserID = user;
            // Tapping the label loads again; with no referrals, the balance is EGP 0.
            var screen = Do("tap Lbl_error");
            Assert.DoesNotContain("Lbl_error", screen);
            Assert.Contains("Lbl_Balance \"EGP 0\"", screen);
        }

        [Fact]
        public void OnIosTheUnpaidStoreRenewsNothing()
        {
            StartSignedIn(platform: "iOS");
            var ended = EndDate(Do("flyout Balance"));
            // With no purchase set in the store, the iOS purchase fails and the end date below is
            // unchanged.
            Assert.Contains("alert \"Purchase Failed\"", Do("select CV_Plans 1"));
            Assert.Equal(ended, EndDate(Do("yes")));
        }

        [Fact]
        public void OnIosAPurchaseIsRenewedOnceThroughApplePay()
        {
            StartSignedIn(platform: "iOS");
            var ended = EndDate(Do("flyout Balance"));
            // The store will report one purchased order with a new Id until it is cleared.
            CrossInAppBilling.Current.SetPurchaseForTest(new InAppBillingPurchase { Id = Guid.NewGuid().ToString("N"), ProductId = "10002", State = PurchaseState.Purchased });
            try
            {
                Assert.Contains("alert \"Renewal successful\"", Do("select CV_Plans 2"));
                // Plan 2 moves the end date on by two years.
                Assert.Equal(ended.AddYears(2), EndDate(Do("yes")));
                // The same store order cannot renew again.
                Do("select CV_Plans 1");
                Do("yes");
                // The same order Id is sent again, and the renewal is refused.
                Assert.Contains("alert \"Renewal failed\"", Do("select CV_Plans 2"));
            }
            finally { CrossInAppBilling.Current.SetPurchaseForTest(null); }
        }

        [Fact]
        public void GoPremiumPopupFromHomeAndBalanceOpensBalance()
        {
            StartSignedIn();
            // An end date of yesterday marks the subscription as lapsed; leaving Home and coming
            // back makes Home read it again and show Go Premium.
            Settings.SubscriptionEndDate = DateTime.UtcNow.AddDays(-1);
            Do("flyout \"Video Tutorials\"");
            Assert.Contains("toolbar \"Go Premium\"", Do("flyout Home"));
            Assert.Contains("-- popup WhyPremiumView --", Do("tap toolbar"));
            var screen = Do("tap Btn_Subscribe");
            Assert.Contains("== Balance: Balance ==  [back]", screen);
            // Subscribe opens Balance and closes the popup, and the second round shows this works
            // again.
            Assert.DoesNotContain("popup", screen);
            Assert.Contains("-- popup WhyPremiumView --", Do("tap toolbar"));
            Assert.Contains("== Balance", Do("tap Btn_Subscribe"));
        }

        [Fact]
        public void CompanySubscriptionGivesTheSummaryAndProceedsToPay()
        {
            StartSignedIn();
            Do("flyout Balance");
            Do("tap Btn_SubscribeOptions");
            Do("type TB_Company Acme");
            Do("type TB_Website acme.test");
            Do("type TB_Mobile 0100000000");
            Do("pick Picker_Years 2");
            // Turning on the CRM switch reveals the CRM name field.
            Assert.Contains("TB_CRMName", Do("toggle Switch_UseCRM"));
            var screen = Do("tap Btn_Submit");
            // 10 accounts * 2 years * 120 + CRM 2 * 500 = 3400, 10% off for 2 years.
            Assert.Contains("Lbl_Subtotal \"3400 EGP\"", screen);
            Assert.Contains("Lbl_Discount \"340 EGP\"", screen);
            // The total is the subtotal less the discount: 3400 - 340 = 3060.
            Assert.Contains("Lbl_Total \"3060 EGP\"", screen);
            Do("tap Btn_Proceed");
            // The pay link carries the user's RefKey and the order id the server returned.
            Assert.Contains(phone.Log, l => l.StartsWith("[browser] https://billing.example/pay?refkey=" + Settings.RefKey + "&orderid="));
        }

        [Fact]
        public void CompanySubscriptionOnIosShowsTheNotice()
        {
            StartSignedIn(platform: "iOS");
            Do("flyout Balance");
            var screen = Do("tap Btn_SubscribeOptions");
            // On iOS, the notice replaces the company form, so there is no submit button.
            Assert.Contains("Company subscriptions are handled on our website.", screen);
            Assert.DoesNotContain("Btn_Submit", screen);
        }

        [Fact]
        public void TutorialsListFiltersAndOpenALink()
        {
            StartSignedIn();
            Assert.Contains("List_Tutorials (5 rows)", Do("flyout \"Video Tutorials\""));
            // The Arabic filter leaves 2 of the 5 tutorials.
            Assert.Contains("List_Tutorials (2 rows)", Do("tap Btn_ar"));
            Assert.Contains("2. Connect by scanning a QR code", Do("tap Btn_en"));
            Do("select List_Tutorials 2");
            // Row 2 of the English list opens its link in the browser.
            Assert.True(Browsed("https://tutorials.example/en/scan"));
            Do("back");
            // Opening Tutorials from the Home tile gives it a back button.
            Assert.Contains("== Tutorials: Video Tutorials ==  [back]", Do("tap \"Video Tutorials\""));
        }

        [Fact]
        public void AdsShowTheBannerAndTheInterstitialsOfThePlatform()
        {
            StartSignedIn();
            // The tutorials page carries the banner ad unit for this platform.
            Assert.Contains("ad myAds \"ca-app-pub-0000000000000000/0000000000\"", Do("flyout \"Video Tutorials\""));
            // The interstitial shown is the one loaded on the page opened before.
            Do("flyout Home");
            Assert.Contains("[ad] interstitial shown: ca-app-pub-0000000000000000/0000000002", Do("tap \"Video Tutorials\""));
        }

        [Fact]
        public void PushMessageLinkAndCardRaiseOneAlertEach()
        {
            StartSignedIn();
            Do("flyout Balance");
            Do("back");
            Do("flyout Balance");
            Do("back");
            // Balance was opened and left twice first, and the counts below show that a push still
            // raises one alert.
            Assert.Contains("Hello there", Do("push Notif=Hello there"));
            Do("yes");
            Assert.Single(phone.Alerts, a => a.Contains("Notification received"));
            // A link push asks first, and accepting it opens the link in the browser.
            Assert.Contains("open the link?", Do("push link=https://news.example/1"));
            Do("yes");
            Assert.True(Browsed("https://news.example/1"));
            Assert.Contains("open the card?", Do("push card=nocard"));
            // A card push with an unknown card id still opens ContactPage when accepted.
            Assert.Contains("== ContactPage", Do("yes"));
            // Three pushes give three alerts in all.
            Assert.Equal(3, phone.Alerts.Count(a => a.Contains("Notification received")));
        }

        [Fact]
        public void ChoosingAPlanThatCostsMoreThanTheBalanceOpensThePayLink()
        {
            StartSignedIn();
            Refer(2);
            Do("flyout Balance");
            // 100 EGP for the 150 EGP plan.
            var screen = Do("select CV_Plans 1");
            // With too little balance, no payment choices are shown, and the pay link opens at
            // once.
            Assert.DoesNotContain("\"Credit Card\" [tap]", screen);
            Assert.True(Browsed("https://pay.example/pay?refkey=" + Settings.RefKey + "&renew=1"));
        }

        [Fact]
        public void WithdrawingFrom300EgpIsUnderDevelopment()
        {
            StartSignedIn();
            // Six referrals give 300 EGP, enough that a bank transfer gives "Under development"
            // instead of the threshold alert.
            Refer(6);
            Do("flyout Balance");
            Assert.Contains("alert \"Under development\"", Do("tap \"Bank Transfer\""));
        }

        [Fact]
        public void AnUnreachableServerShowsTheErrorOnTheBalancePages()
        {
            StartSignedIn();
            Refer(3);
            Do("flyout Balance");
            Do("tap Btn_SubscribeOptions");
            Do("type TB_Company Acme");
            Do("type TB_Website acme.test");
            Do("type TB_Mobile 0100000000");
            Do("pick Picker_Years 2");
            // Only this command targets the dead address, so the steps after it reach the server
            // again.
            Assert.Contains("alert \"An error occurred\"", Unreached("tap Btn_Submit"));
            Do("yes");
            // Going back while the server is unreachable leaves Balance showing its error label,
            // and the tap below reloads it.
            Assert.Contains("Lbl_error", Unreached("back"));
            Do("tap Lbl_error");
            Do("select CV_Plans 1");
            // Paying from the 150 EGP balance fails while the server is unreachable.
            Assert.Contains("alert \"Renewal failed\"", Unreached("tap Balance"));
            // After the alert, the page shows the load error again.
            Assert.Contains("Lbl_error", Do("yes"));
            // Each failure must become an alert, with no unhandled error in the log.
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("[app error]"));
        }

        [Theory]
        [InlineData(null, "Acme", "10", "alert \"Years of subscription\"")]
        [InlineData("1", "", "10", "alert \"Fill the form\"")]
        [InlineData("1", "Acme", "0", "alert \"An error occurred\"")]
        [InlineData("1", "Acme", "10.5", "alert \"Fill the form\"")]
        public void CompanyFormChecks(string years, string company, string accounts, string alert)
        {
            // Each row breaks one part of the company form: no years, an empty company, 0
            // accounts, or a fractional count. Zero gets past the form's own check and ends in the
            // general error alert, while 10.5 is refused as unfilled.
            StartSignedIn();
            Do("flyout Balance");
            Do("tap Btn_SubscribeOptions");
            if (years != null)
                Do("pick Picker_Years " + years);
            Do("type TB_Company " + company);
            Do("type TB_Website acme.test");
            Do("type TB_Accounts " + accounts);
            Do("type TB_Mobile 0100000000");
            var screen = Do("tap Btn_Submit");
            Assert.Contains(alert, screen);
            // The form stays open after every refusal.
            Assert.Contains("Btn_Submit", screen);
        }
    }
}
