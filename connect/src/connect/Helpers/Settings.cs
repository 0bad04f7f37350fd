/*
 * Keeps user and app values in the platform settings store from Plugin.Settings and exposes each
 * as a static property. Every getter reads a key named after its own property and returns a fixed
 * default when nothing was stored, and every setter writes straight through, so values survive
 * restarts and there is no in-memory copy to keep in sync. Most values are stored as primitives;
 * the data plan list goes through JSON text and the phone number through a signed 64-bit slot. App
 * reads Language, OnBoardingShown and UserID at startup to pick its first page.
 */
using Newtonsoft.Json;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;

namespace Connect.Helpers
{
    public static partial class Settings
    {
        /// <summary>
        /// Resolved on each access instead of cached in a field, so every read and write goes to
        /// CrossSettings.Current at call time.
        /// </summary>
        private static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Storage keys come from nameof, so renaming a property here changes its key and values
        /// saved under the old name are no longer read.
        /// </summary>
        public static string Email
        {
            get => AppSettings.GetValueOrDefault(nameof(Email), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Email), value);
        }

        public static decimal DistanceOption
        {
            get => AppSettings.GetValueOrDefault(nameof(DistanceOption), 0m);
            // The default of 0m means an unset option reads as zero.
            set => AppSettings.AddOrUpdateValue(nameof(DistanceOption), value);
        }

        /// <summary>
        /// Latitude and Longitude are separate keys that default to 0, so an unset location reads
        /// as coordinates 0,0 and cannot be told apart from a stored zero.
        /// </summary>
        public static double Latitude
        {
            get => AppSettings.GetValueOrDefault(nameof(Latitude), 0d);
            set => AppSettings.AddOrUpdateValue(nameof(Latitude), value);
        }

        public static double Longitude
        {
            get => AppSettings.GetValueOrDefault(nameof(Longitude), 0d);
            set => AppSettings.AddOrUpdateValue(nameof(Longitude), value);
        }

        /// <summary>
        /// 0 is the default and App treats it as signed out, opening SignIn; any nonzero id opens
        /// the shell, so a sign-out has to store 0 here for the next launch to ask for sign-in
        /// again.
        /// </summary>
        public static int UserID
        {
            get => AppSettings.GetValueOrDefault(nameof(UserID), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(UserID), value);
        }

        public static int CustomerStatus
        {
            get => AppSettings.GetValueOrDefault(nameof(CustomerStatus), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(CustomerStatus), value);
        }

        /// <summary>
        /// Kept as a single string, unlike DataPlan, so any list structure inside it is left to
        /// callers.
        /// </summary>
        public static string InterestsList
        {
            get => AppSettings.GetValueOrDefault(nameof(InterestsList), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(InterestsList), value);
        }

        /// <summary>
        /// Feature flags such as this and IsChallengeEnabled default to false, so the feature stays
        /// off until a value is written.
        /// </summary>
        public static bool IsWalletEnabled
        {
            get => AppSettings.GetValueOrDefault(nameof(IsWalletEnabled), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(IsWalletEnabled), value);
        }


        public static bool IsChallengeEnabled
        {
            get => AppSettings.GetValueOrDefault(nameof(IsChallengeEnabled), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(IsChallengeEnabled), value);
        }

        /// <summary>
        /// Stored as a long because the settings store is given a signed 64-bit value; in the
        /// default unchecked context both casts keep the bits, so a ulong above long.MaxValue
        /// round-trips, for example 18446744073709551615 is saved as -1 and read back unchanged.
        /// </summary>
        public static ulong Phone
        {
            get => (ulong)AppSettings.GetValueOrDefault(nameof(Phone), default(long));
            set => AppSettings.AddOrUpdateValue(nameof(Phone), (long)value);
        }

        public static string FirstName
        {
            get => AppSettings.GetValueOrDefault(nameof(FirstName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FirstName), value);
        }

        public static string LastName
        {
            get => AppSettings.GetValueOrDefault(nameof(LastName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(LastName), value);
        }

        /// <summary>
        /// A plain string under its own key, separate from DataPlan and DataCAP.
        /// </summary>
        public static string Data
        {
            get => AppSettings.GetValueOrDefault(nameof(Data), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Data), value);
        }

        /// <summary>
        /// Held as JSON text under one key, so the whole list is rewritten on each assignment.
        /// </summary>
        public static List<string> DataPlan
        {
            // A missing key yields the "[]" default and an empty list, and a stored JSON null is
            // replaced by a new empty list; each read deserializes a fresh list, so Add or Remove
            // on the result is not saved until the list is assigned back.
            get => JsonConvert.DeserializeObject<List<string>>(AppSettings.GetValueOrDefault(nameof(DataPlan), "[]")) ?? new List<string>();
            // Null is written as an empty JSON array, keeping the stored text readable by the
            // getter as an empty list.
            set => AppSettings.AddOrUpdateValue(nameof(DataPlan), JsonConvert.SerializeObject(value ?? new List<string>()));
        }

        public static int DataPlanId
        {
            get => AppSettings.GetValueOrDefault(nameof(DataPlanId), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(DataPlanId), value);
        }

        /// <summary>
        /// Birth date is kept as three independent ints (day here, month and year below) that each
        /// read as 0 until stored; nothing here checks that they form a valid date.
        /// </summary>
        public static int BirthDay
        {
            get => AppSettings.GetValueOrDefault(nameof(BirthDay), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(BirthDay), value);
        }

        /// <summary>
        /// Reads as DateTime.MinValue until written, which compares earlier than any real
        /// timestamp.
        /// </summary>
        public static DateTime LastReferalChalengeSeen
        {
            get => AppSettings.GetValueOrDefault(nameof(LastReferalChalengeSeen), default(DateTime));
            set => AppSettings.AddOrUpdateValue(nameof(LastReferalChalengeSeen), value);
        }

        public static int BirthMonth
        {
            get => AppSettings.GetValueOrDefault(nameof(BirthMonth), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(BirthMonth), value);
        }

        public static int BirthYear
        {
            get => AppSettings.GetValueOrDefault(nameof(BirthYear), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(BirthYear), value);
        }

        public static string Photo
        {
            get => AppSettings.GetValueOrDefault(nameof(Photo), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Photo), value);
        }

        public static string FriendCode
        {
            get => AppSettings.GetValueOrDefault(nameof(FriendCode), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FriendCode), value);
        }

        public static string Token
        {
            get => AppSettings.GetValueOrDefault(nameof(Token), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Token), value);
        }

        /// <summary>
        /// CountryId and CityId default to 0 when unset; SelectedCountryid further down is a
        /// separate key with its own value.
        /// </summary>
        public static int CountryId
        {
            get => AppSettings.GetValueOrDefault(nameof(CountryId), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(CountryId), value);
        }

        public static int CityId
        {
            get => AppSettings.GetValueOrDefault(nameof(CityId), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(CityId), value);
        }

        /// <summary>
        /// Defaults to null, unlike the empty or fixed defaults of the other text settings, so an
        /// unset theme reads as null.
        /// </summary>
        public static string Theme
        {
            get => AppSettings.GetValueOrDefault(nameof(Theme), default(string));
            set => AppSettings.AddOrUpdateValue(nameof(Theme), value);
        }

        /// <summary>
        /// Empty by default; App checks it with IsNullOrEmpty to decide on the language picker and
        /// otherwise builds AppResources.Culture from it, so a stored value has to be a culture
        /// name CultureInfo accepts.
        /// </summary>
        public static string Language
        {
            get => AppSettings.GetValueOrDefault(nameof(Language), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Language), value);
        }

        public static bool ProfileUpdated
        {
            get => AppSettings.GetValueOrDefault(nameof(ProfileUpdated), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(ProfileUpdated), value);
        }


        /// <summary>
        /// The one flag here that defaults to true, so it reads true until false is stored.
        /// </summary>
        public static bool FirstTime
        {
            get => AppSettings.GetValueOrDefault(nameof(FirstTime), true);
            set => AppSettings.AddOrUpdateValue(nameof(FirstTime), value);
        }

        /// <summary>
        /// While false, the default, App opens OnBoarding before considering UserID.
        /// </summary>
        public static bool OnBoardingShown
        {
            get => AppSettings.GetValueOrDefault(nameof(OnBoardingShown), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(OnBoardingShown), value);
        }

        public static bool InterestsCounter
        {
            get => AppSettings.GetValueOrDefault(nameof(InterestsCounter), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(InterestsCounter), value);
        }

        public static bool MarketingNotification
        {
            get => AppSettings.GetValueOrDefault(nameof(MarketingNotification), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(MarketingNotification), value);
        }

        public static string Instagram
        {
            get => AppSettings.GetValueOrDefault(nameof(Instagram), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Instagram), value);
        }

        public static string Twitter
        {
            get => AppSettings.GetValueOrDefault(nameof(Twitter), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Twitter), value);
        }

        public static string Facebook
        {
            get => AppSettings.GetValueOrDefault(nameof(Facebook), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Facebook), value);
        }

        public static string Linkedin
        {
            get => AppSettings.GetValueOrDefault(nameof(Linkedin), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Linkedin), value);
        }

        /// <summary>
        /// Returns a built-in address until a value is stored, so the getter gives a usable link
        /// before anything is written.
        /// </summary>
        public static string TermsAndConditionsURL
        {
            get => AppSettings.GetValueOrDefault(nameof(TermsAndConditionsURL), "https://legal.example/terms-and-conditions/");
            set => AppSettings.AddOrUpdateValue(nameof(TermsAndConditionsURL), value);
        }

        /// <summary>
        /// Separate from IsInReferralChallenge below; the two flags are stored and read
        /// independently.
        /// </summary>
        public static bool Referal
        {
            get => AppSettings.GetValueOrDefault(nameof(Referal), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(Referal), value);
        }


        public static string DataCAP
        {
            get => AppSettings.GetValueOrDefault(nameof(DataCAP), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(DataCAP), value);
        }

        /// <summary>
        /// Stored under its own key; nothing here derives it from FirstName and LastName, so the
        /// three can differ.
        /// </summary>
        public static string FullName
        {
            get => AppSettings.GetValueOrDefault(nameof(FullName), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(FullName), value);
        }

        public static string RedeemMessage
        {
            get => AppSettings.GetValueOrDefault(nameof(RedeemMessage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(RedeemMessage), value);
        }

        public static bool Appearance
        {
            get => AppSettings.GetValueOrDefault(nameof(Appearance), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(Appearance), value);
        }

        public static string ForceUpdateMessage
        {
            get => AppSettings.GetValueOrDefault(nameof(ForceUpdateMessage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(ForceUpdateMessage), value);
        }

        public static bool IsInReferralChallenge
        {
            get => AppSettings.GetValueOrDefault(nameof(IsInReferralChallenge), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(IsInReferralChallenge), value);
        }

        /// <summary>
        /// The logout popup texts fall back to English literals written here rather than
        /// AppResources, so their defaults do not follow the selected culture until values are
        /// stored.
        /// </summary>
        public static string PopUpTitle
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpTitle), "Are you sure!?");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpTitle), value);
        }

        public static string PopUpLogoutText
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpLogoutText), "I'll miss you!");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpLogoutText), value);
        }

        public static string PopUpConfirmText
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpConfirmText), "Logout");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpConfirmText), value);
        }

        public static string PopUpCancelText
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpCancelText), "Cancel");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpCancelText), value);
        }

        /// <summary>
        /// PopUpMessage, PopUpOtpMessage, PopUpMessage2 and PopUpTitle2 default to empty strings
        /// instead of fixed text.
        /// </summary>
        public static string PopUpMessage
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpMessage), "");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpMessage), value);
        }

        public static string PopUpOtpMessage
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpOtpMessage), "");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpOtpMessage), value);
        }

        public static string PopUpMessage2
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpMessage2), "");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpMessage2), value);
        }

        public static string PopUpTitle2
        {
            get => AppSettings.GetValueOrDefault(nameof(PopUpTitle2), "");
            set => AppSettings.AddOrUpdateValue(nameof(PopUpTitle2), value);
        }

        public static bool SubscriptionPurchase
        {
            get => AppSettings.GetValueOrDefault(nameof(SubscriptionPurchase), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(SubscriptionPurchase), value);
        }

        public static string File
        {
            get => AppSettings.GetValueOrDefault(nameof(File), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(File), value);
        }

        public static bool NoURLDataPackages
        {
            get => AppSettings.GetValueOrDefault(nameof(NoURLDataPackages), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(NoURLDataPackages), value);
        }

        public static int SelectedCountryid
        {
            get => AppSettings.GetValueOrDefault(nameof(SelectedCountryid), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(SelectedCountryid), value);
        }

        /// <summary>
        /// CallClick and the three click flags after it are persisted bools defaulting to false, so
        /// a set flag stays true across restarts until false is stored.
        /// </summary>
        public static bool CallClick
        {
            get => AppSettings.GetValueOrDefault(nameof(CallClick), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(CallClick), value);
        }

        public static bool SupportClick
        {
            get => AppSettings.GetValueOrDefault(nameof(SupportClick), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(SupportClick), value);
        }

        public static bool PayCashClick
        {
            get => AppSettings.GetValueOrDefault(nameof(PayCashClick), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(PayCashClick), value);
        }

        public static bool WriteToUsClick
        {
            get => AppSettings.GetValueOrDefault(nameof(WriteToUsClick), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(WriteToUsClick), value);
        }

        /// <summary>
        /// Persisted like the others, so a true value outlives a restart until something stores
        /// false.
        /// </summary>
        public static bool RefreshCachedQuestions
        {
            get => AppSettings.GetValueOrDefault(nameof(RefreshCachedQuestions), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(RefreshCachedQuestions), value);
        }

        /// <summary>
        /// MenuPopupPosition, MenuPopupImage and MenuPopupDisable default to 0, empty and false,
        /// the state before any menu popup data is stored.
        /// </summary>
        public static int MenuPopupPosition
        {
            get => AppSettings.GetValueOrDefault(nameof(MenuPopupPosition), default(int));
            set => AppSettings.AddOrUpdateValue(nameof(MenuPopupPosition), value);
        }

        public static string MenuPopupImage
        {
            get => AppSettings.GetValueOrDefault(nameof(MenuPopupImage), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(MenuPopupImage), value);
        }

        public static bool MenuPopupDisable
        {
            get => AppSettings.GetValueOrDefault(nameof(MenuPopupDisable), default(bool));
            set => AppSettings.AddOrUpdateValue(nameof(MenuPopupDisable), value);
        }

        /// <summary>
        /// Imei1 and Imei2 are independent text keys, each empty until written.
        /// </summary>
        public static string Imei1
        {
            get => AppSettings.GetValueOrDefault(nameof(Imei1), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Imei1), value);
        }

        public static string Imei2
        {
            get => AppSettings.GetValueOrDefault(nameof(Imei2), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Imei2), value);
        }

        public static string PostNote
        {
            get => AppSettings.GetValueOrDefault(nameof(PostNote), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PostNote), value);
        }

        public static string PackageNote
        {
            get => AppSettings.GetValueOrDefault(nameof(PackageNote), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(PackageNote), value);
        }

        public static string Regopolicytext
        {
            get => AppSettings.GetValueOrDefault(nameof(Regopolicytext), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(Regopolicytext), value);
        }

        public static string AdID
        {
            get => AppSettings.GetValueOrDefault(nameof(AdID), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(AdID), value);
        }



        /// <summary>
        /// The session URL and the two share texts below read as empty strings until they are
        /// stored.
        /// </summary>
        public static string SessionURL
        {
            get => AppSettings.GetValueOrDefault(nameof(SessionURL), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(SessionURL), value);
        }

        public static string SessionShareMsg
        {
            get => AppSettings.GetValueOrDefault(nameof(SessionShareMsg), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(SessionShareMsg), value);
        }
        public static string SessionShareMsgSubject
        {
            get => AppSettings.GetValueOrDefault(nameof(SessionShareMsgSubject), string.Empty);
            set => AppSettings.AddOrUpdateValue(nameof(SessionShareMsgSubject), value);
        }
    }
}
