/*
 * Checks which page the app opens on from saved Settings alone: the language page when nothing is
 * saved, sign-in once language and onboarding are set, and the shell with its flyout once a user
 * id is also saved.
 */
using Connect.Helpers;
using Xunit;

namespace Connect.Tests
{
    public class StartTests : AppTest
    {
        public StartTests(ApiFixture api) : base(api) { }

        [Fact]
        public void FirstStartShowsLanguageThenEnglishMovesOn()
        {
            Assert.Contains("== Language", Start());
            Assert.Contains("== OnBoarding", Do("tap English"));
        }

        [Fact]
        public void SavedLanguageWithOnBoardingSeenAndNoUserStartsOnSignIn()
        {
            Settings.Language = "en";
            Settings.OnBoardingShown = true;
            Assert.Contains("== SignIn", Start());
        }

        [Fact]
        public void SignedInUserStartsInTheShell()
        {
            Settings.Language = "en";
            Settings.OnBoardingShown = true;
            Settings.UserID = 7;
            Assert.Contains("flyout:", Start());
        }
    }
}
