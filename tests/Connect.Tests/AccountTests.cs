/*
 * Drives the app through its account screens by sending text commands to the phone host with Do
 * and checking the screen text, alerts and persisted Settings values that come back. Most tests
 * begin with StartSignedIn, which signs a new user up through the app's own SignUp page, or with
 * StartSignedOut, which then logs out so that user can sign in again. Some tests call the API
 * directly through Api to register a second user or to read back what the app saved. Server
 * failures are forced by pointing Settings.WebsiteUrl at NoServer. Tests run one at a time,
 * because the assembly disables parallelization, and they share one API server.
 */
using System;
using System.Net.Http;
using Connect.Helpers;
using Connect.Models;
using SQLite;
using Xamarin.Forms;
using Xunit;

namespace Connect.Tests
{
    /// <summary>The account jobs: language, onboarding, sign up, sign in, forgot password, settings, contact us, invite friends, log out, no internet.</summary>
    public class AccountTests : AppTest
    {
        /// <summary>
        /// The shared ApiFixture goes to the base class, which also points the settings store at
        /// this test's own temporary folder, so no Settings value leaks between tests.
        /// </summary>
        public AccountTests(ApiFixture api) : base(api) { }

        /// <summary>Starts signed in, then logs out so the phone is on SignIn with a registered user.</summary>
        string StartSignedOut(string email)
        {
            // The user is registered with SignUp's default password secret1, which the sign-in
            // tests type later.
            StartSignedIn(email);
            // The returned screen is the SignIn page that logout leads to.
            return Do("flyout \"Log Out\"");
        }

        /// <summary>
        /// Walks a fresh start through the language choice and onboarding to an empty SignUp form
        /// and returns that screen.
        /// </summary>
        string OnSignUpPage()
        {
            Start();
            Do("tap English");
            Do("tap BtnNext");
            return Do("tap BtnSignup");
        }

        [Fact]
        public void ArabicSavesTheLanguageAndOnBoardingLeadsToSignInRightToLeft()
        {
            Start();
            // One tap both stores the language as "ar" and opens OnBoarding laid out right to
            // left.
            Assert.Contains("== OnBoarding ==  [back]  (right to left)", Do("tap عربى"));
            Assert.Equal("ar", Settings.Language);
            // Leaving onboarding sets OnBoardingShown, and the right-to-left layout carries over
            // to SignIn.
            var screen = Do("tap BtnNext");
            Assert.Contains("== SignIn ==  (right to left)", screen);
            Assert.True(Settings.OnBoardingShown);
        }

        [Fact]
        public void SignUpShowsSuccessThenTheShell()
        {
            OnSignUpPage();
            var email = NewEmail();
            // Choosing Friend reveals the friend code entry; SignUp then picks Search, so the
            // empty code does not raise the "Incomplete data" alert that SignUpChecks expects.
            Assert.Contains("entry TB_FriendCode", Do("pick Picker_How Friend"));
            SignUp(email);
            Assert.Contains("== SignupSuccess", Do("show"));
            Assert.Equal(email, Settings.Email);
            // A nonzero UserID shows that the id the server returned was stored.
            Assert.NotEqual(0, Settings.UserID);
            Assert.Contains("flyout:", Do("tap BtnOK"));
        }

        [Fact]
        public void SignInChecksFieldsOffersSignUpForUnknownEmailAndStoresTheUser()
        {
            var email = NewEmail();
            StartSignedOut(email);
            // With both fields empty, the form check fires before any server call; "yes" dismisses
            // the alert.
            Assert.Contains("alert \"Fill the form\"", Do("tap BtnSignIn"));
            Do("yes");
            // The nobody- prefix gives an address the server has never registered.
            Do("type TB_Email nobody-" + email);
            Do("type TB_password secret1");
            Assert.Contains("alert \"Account not registered\"", Do("tap BtnSignIn"));
            // Accepting the alert opens SignUp, and going back keeps the typed password, so only
            // the email is typed again below.
            Assert.Contains("== SignUp", Do("yes"));
            Do("back");
            Do("type TB_Email " + email);
            Assert.Contains("flyout:", Do("tap BtnSignIn"));
            Assert.Equal(email, Settings.Email);
            Assert.NotEqual(0, Settings.UserID);
            // The first name comes from the server's record of what SignUp typed.
            Assert.Equal("Sara", Settings.FirstName);
        }

        [Fact]
        public void SettingsShowTheMobileOfTheUserWhoSignedInLast()
        {
            StartSignedOut(NewEmail());
            var other = NewEmail();
            // A second user is registered directly with a different mobile, so the check below
            // fails if the profile cached for the first user survives the new sign-in.
            Api(HttpMethod.Post, "user/register", new { FirstName = "Bob", Email = other, Password = "secret1", Mobile = "0122222222", Language = "en" });
            Do("type TB_Email " + other);
            Do("type TB_password secret1");
            Do("tap BtnSignIn");
            Assert.Contains("Lbl_Mobile \"0122222222\"", Do("flyout Settings"));
        }

        [Fact]
        public void ForgotPasswordTellsTheMailWasSent()
        {
            var email = NewEmail();
            StartSignedOut(email);
            Do("tap BtnForgotPass");
            // This email was registered by StartSignedOut, so the server accepts the reset
            // request.
            Do("type TB_email " + email);
            Assert.Contains("We sent you an email to reset your password.", Do("tap Btn_forgetPass"));
        }

        [Fact]
        public void SettingsShowTheUserAndKeepTheChosenTheme()
        {
            StartSignedIn();
            var screen = Do("flyout Settings");
            Assert.Contains("Lbl_Email \"" + Settings.Email + "\"", screen);
            // 0100000000 is the mobile that SignUp types, and a new account starts unverified.
            Assert.Contains("Lbl_Mobile \"0100000000\"", screen);
            Assert.Contains("Lbl_EmailVerified \"False\"", screen);
            Do("check Dark");
            Assert.Equal(OSAppTheme.Dark, phone.App.UserAppTheme);
            // Disposing the phone and starting again over the same data folder proves that the
            // theme choice was persisted, not just applied.
            phone.Dispose();
            Start();
            Assert.Equal(OSAppTheme.Dark, phone.App.UserAppTheme);
            // The radio button's text includes its icon glyph, written here as a C# escape.
            Assert.Contains("RadioTheme_Dark \"\\uF186 | Dark\" (checked)", Do("flyout Settings"));
            Assert.Equal("Dark", Settings.AppTheme);
        }

        [Fact]
        public void SettingsChangeLanguageSendVerificationAndShowEditInfo()
        {
            StartSignedIn();
            Do("flyout Settings");
            // On Settings, tapping Arabic saves the language on the server as well as locally, and
            // the server copy is read back below.
            Assert.Contains("alert \"Success\"", Do("tap عربى"));
            Do("yes");
            Assert.Equal("ar", Settings.Language);
            var user = Api(HttpMethod.Get, "user/getuser?userid=" + Settings.UserID);
            Assert.Contains("\"Language\":\"ar\"", user);
            Assert.Contains("alert \"Email sent\"", Do("tap Btn_SendVerify"));
            Do("yes");
            var info = Do("tap \"Edit Info\"");
            Assert.Contains("== editinfo: Edit Info", info);
            Assert.Contains("Lbl_Email \"" + Settings.Email + "\"", info);
            Assert.Contains("Lbl_Mobile \"0100000000\"", info);
        }

        [Fact]
        public void ChangePasswordChecksThenSavesTheNewPassword()
        {
            var email = NewEmail();
            StartSignedIn(email);
            Do("flyout Settings");
            Do("tap \"Change Password\"");
            Do("type TB_NewPass new1");
            // Only the new password is typed, so the empty confirmation fails the local check
            // before any server call.
            Assert.Contains("alert \"Incorrect password\"", Do("tap Btn_SavePass"));
            Do("yes");
            Do("type TB_ConfirmNewPass new1");
            // The confirmation now matches, but the wrong current password is refused by the
            // server, which gives "Not saved".
            Do("type TB_CurrentPass wrong");
            Assert.Contains("alert \"Not saved\"", Do("tap Btn_SavePass"));
            Do("yes");
            Do("type TB_CurrentPass secret1");
            Assert.Contains("alert \"Success\"", Do("tap Btn_SavePass"));
            // Accepting the success alert returns to the Settings page.
            Assert.Contains("== Setting", Do("yes"));
            Do("flyout \"Log Out\"");
            Do("type TB_Email " + email);
            Do("type TB_password new1");
            // Signing in with new1 after logout proves the server holds the new password.
            Assert.Contains("flyout:", Do("tap BtnSignIn"));
        }

        [Fact]
        public void ContactUsChecksForAMessageThenSends()
        {
            StartSignedIn();
            Do("flyout \"Contact Us\"");
            // An empty message is refused before anything is sent.
            Assert.Contains("alert \"No message\"", Do("tap Btn_Send"));
            Do("yes");
            Do("type TB_Subject Hello");
            Do("type TB_Message A question");
            Assert.Contains("alert \"Success\": Your message has been sent.", Do("tap Btn_Send"));
        }

        [Fact]
        public void InviteFriendsShowsTheFriendCodeFromFlyoutAndHomeAndSharesIt()
        {
            StartSignedIn();
            Assert.Contains("Lbl_FriendCode \"" + Settings.RefKey + "\"", Do("flyout \"Invite Friends\""));
            // The share text carries the same RefKey that the page shows as the friend code.
            Assert.Contains("[share] Invite Friends: Friend Code: " + Settings.RefKey, Do("tap Btn_Share"));
            Do("flyout Home");
            Assert.Contains("== InviteFriends", Do("tap \"Invite Friends\""));
        }

        [Fact]
        public void LogOutClearsTheUserAndSavedValuesAndOpensSignIn()
        {
            StartSignedIn();
            // A manual connection is stored in the local SQLite cache first, so that logout can be
            // seen to clear it.
            new SaveLocalCode().SaveConnectionManual(new ConnectionManualModel { CardId = "c1", UserName = "Ali" });
            Assert.Contains("== SignIn", Do("flyout \"Log Out\""));
            Assert.Equal(0, Settings.UserID);
            Assert.Equal("", Settings.Email);
            Assert.Equal("", Settings.RefKey);
            // The database at App.DBLocation is opened directly to count the rows left after
            // logout.
            using (var db = new SQLiteConnection(App.DBLocation))
                Assert.Equal(0, db.Table<ConnectionManualModel>().Count());
        }

        [Fact]
        public void OfflineSignInShowsNoInternet()
        {
            StartSignedOut(NewEmail());
            // The phone goes offline, so the sign-in fails on the connection check rather than on
            // a server call.
            Do("offline");
            Assert.Contains("alert \"No internet connection\"", Do("tap BtnSignIn"));
        }

        [Fact]
        public void AnUnreachableServerGivesAnAlertOnEachAccountPage()
        {
            var email = NewEmail();
            StartSignedIn(email);
            // Unlike Unreached, this change is not undone, so every later step, including sign-in
            // and sign-up, targets the dead address.
            Settings.WebsiteUrl = NoServer;
            Do("flyout \"Contact Us\"");
            Do("type TB_Message A question");
            Assert.Contains("alert \"An error occurred\"", Do("tap Btn_Send"));
            // Dismissing the alert leaves the Contact Us page open with the message kept.
            Assert.Contains("Btn_Send", Do("yes"));
            Do("flyout Settings");
            Assert.Contains("alert \"Not saved\"", Do("tap عربى"));
            Do("yes");
            Assert.Contains("alert \"Email not sent\"", Do("tap Btn_SendVerify"));
            Do("yes");
            Do("tap \"Change Password\"");
            Do("type TB_CurrentPass secret1");
            Do("type TB_NewPass new1");
            Do("type TB_ConfirmNewPass new1");
            Assert.Contains("alert \"Not saved\"", Do("tap Btn_SavePass"));
            Do("yes");
            Do("flyout \"Log Out\"");
            Do("type TB_Email " + email);
            Do("type TB_password secret1");
            // Both an unreachable server and a wrong password give the "Not signed in" title.
            Assert.Contains("alert \"Not signed in\"", Do("tap BtnSignIn"));
            Do("yes");
            Do("tap BtnSignup");
            SignUp(NewEmail());
            // The sign-up alert is read with show because SignUp does not return the screen.
            Assert.Contains("alert \"Not registered\"", Do("show"));
            // Each failure must be handled as an alert; no unhandled app error may reach the phone
            // log.
            Assert.DoesNotContain(phone.Log, l => l.StartsWith("[app error]"));
        }

        [Theory]
        [InlineData("other", "Egypt", "Search", "Incorrect password")]
        [InlineData("secret1", null, "Search", "No country selected")]
        [InlineData("secret1", "Egypt", null, "Please complete the data")]
        [InlineData("secret1", "Egypt", "Friend", "Incomplete data")]
        public void SignUpChecks(string confirm, string country, string how, string alert)
        {
            // Each row leaves one part of an otherwise valid form wrong: a mismatched
            // confirmation, no country, no way of hearing about the app, or Friend with no code.
            OnSignUpPage();
            Do("type TB_Email " + NewEmail());
            Do("type TB_Password secret1");
            Do("type TB_ConfirmPassword " + confirm);
            if (country != null)
                Do("pick PC_Countries " + country);
            if (how != null)
                Do("pick Picker_How " + how);
            Assert.Contains("alert \"" + alert + "\"", Do("tap BtnSignUp"));
            // UserID stays 0, so a refused form never stores a user.
            Assert.Equal(0, Settings.UserID);
        }

        [Fact]
        public void SignUpWithARegisteredEmailOffersSignIn()
        {
            var email = NewEmail();
            StartSignedOut(email);
            Do("tap BtnSignup");
            SignUp(email);
            // The server refuses a second account with the same email.
            Assert.Contains("alert \"Email already registered\"", Do("show"));
            // Accepting the alert leads to SignIn.
            Assert.Contains("== SignIn", Do("yes"));
            Assert.Equal(0, Settings.UserID);
        }

        [Fact]
        public void SavedLanguageWithOnBoardingNotSeenStartsOnOnBoarding()
        {
            // A saved language alone does not skip onboarding while OnBoardingShown is still
            // false.
            Settings.Language = "en";
            Assert.Contains("== OnBoarding", Start());
        }

        [Fact]
        public void WrongPasswordIsRefused()
        {
            var email = NewEmail();
            StartSignedOut(email);
            Do("type TB_Email " + email);
            Do("type TB_password wrong");
            // The alert text also carries the reason shown to the user.
            Assert.Contains("alert \"Not signed in\": Wrong email or password.", Do("tap BtnSignIn"));
            Assert.Equal(0, Settings.UserID);
        }
    }
}
