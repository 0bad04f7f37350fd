/*
 * Exposes app-wide values as static properties that read and write through the AppSettings store,
 * one key per property. Each getter returns the stored value, or the literal default named in that
 * getter when nothing has been stored under its key. Each setter writes the value back under the
 * same key. Properties share nothing except that store, so they can be read or written in any
 * order.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using System;
using System.Collections.Generic;

namespace Connect.Helpers
{
    /// <summary>
    /// This is the Settings static class that can be used in your Core solution or in any
    /// of your client applications. All settings are laid out the same exact way with getters
    /// and setters. 
    /// </summary>
    public static partial class Settings
    {
        #region Setting Constants

        /// <summary>
        /// The key string is what ties a stored value to this property. Changing it makes earlier
        /// saved values unreachable, and reads fall back to SettingsDefault.
        /// </summary>
        private const string SettingsKey = "settings_key";
        /// <summary>
        /// This is a static readonly field rather than a const, but it still holds the same empty
        /// string on every read.
        /// </summary>
        private static readonly string SettingsDefault = string.Empty;

        #endregion


        #region Setting Properties
        public static string GeneralSettings
        {
            get
            {
                return AppSettings.GetValueOrDefault(SettingsKey, SettingsDefault);
            }
            set
            {
                AppSettings.AddOrUpdateValue(SettingsKey, value);
            }
        }

        public static string PreferredConnView
        {
            // When nothing has been stored, "List" is returned. Callers comparing this value
            // should expect that literal until a setter writes something else.
            get { return AppSettings.GetValueOrDefault("PreferredConnView", "List"); }
            set { AppSettings.AddOrUpdateValue("PreferredConnView", value); }
        }

        public static string WebsiteUrl
        {
            // The getter returns the stored value verbatim. Any string that was set replaces the
            // built-in address, with no trailing-slash or format check here.
            get { return AppSettings.GetValueOrDefault("WebsiteUrl", "https://appserver.example/api/"); }
            set { AppSettings.AddOrUpdateValue("WebsiteUrl", value); }
        }

        public static string ResetPasswordUrl
        {
            get { return AppSettings.GetValueOrDefault("ResetPasswordUrl", "https://service.example/api/"); }
            set { AppSettings.AddOrUpdateValue("ResetPasswordUrl", value); }
        }

        public static string AppTheme
        {
            get { return AppSettings.GetValueOrDefault("AppTheme", "Default"); }
            set { AppSettings.AddOrUpdateValue("AppTheme", value); }
        }

        /// <summary>
        /// This flag is kept separately from AppTheme. Setting AppTheme does not change it, so a
        /// caller that picks a theme must set both.
        /// </summary>
        public static bool AppThemeSelected
        {
            get { return AppSettings.GetValueOrDefault("AppThemeSelected", false); }
            set { AppSettings.AddOrUpdateValue("AppThemeSelected", value); }
        }

        public static string Password
        {
            get { return AppSettings.GetValueOrDefault("Password", ""); }
            set { AppSettings.AddOrUpdateValue("Password", value); }
        }

        public static string RefKey
        {
            get { return AppSettings.GetValueOrDefault("RefKey", ""); }
            set { AppSettings.AddOrUpdateValue("RefKey", value); }
        }

        public static string Mobile
        {
            get { return AppSettings.GetValueOrDefault("Mobile", ""); }
            set { AppSettings.AddOrUpdateValue("Mobile", value); }
        }

        public static DateTime SubscriptionEndDate
        {

            // When nothing has been stored, the fallback is evaluated on each read. Two reads a
            // second apart return two different times until a value is set.
            get { return AppSettings.GetValueOrDefault("SubscriptionEndDate", DateTime.UtcNow); }

            set { AppSettings.AddOrUpdateValue("SubscriptionEndDate", value); }
        }

        public static bool IsCompanyAccount
        {

            get { return AppSettings.GetValueOrDefault("IsCompanyAccount", false); }

            set { AppSettings.AddOrUpdateValue("IsCompanyAccount", value); }
        }
        public static bool IsEditsAllowed
        {

            // The permission flags here default to true. A fresh install therefore reports edits,
            // card additions and connection deletions as allowed until false is stored.
            get { return AppSettings.GetValueOrDefault("IsEditsAllowed", true); }

            set { AppSettings.AddOrUpdateValue("IsEditsAllowed", value); }
        }

        public static bool IsAddCardAllowed
        {

            get { return AppSettings.GetValueOrDefault("IsAddCardAllowed", true); }

            set { AppSettings.AddOrUpdateValue("IsAddCardAllowed", value); }
        }
        public static bool IsDelConnAllowed
        {

            get { return AppSettings.GetValueOrDefault("IsDelConnAllowed", true); }

            set { AppSettings.AddOrUpdateValue("IsDelConnAllowed", value); }
        }

        public static bool MailVerified
        {

            get { return AppSettings.GetValueOrDefault("MailVerified", false); }

            set { AppSettings.AddOrUpdateValue("MailVerified", value); }
        }

        public static int ConnectionCredits
        {

            // The setter stores any int, including negatives. Nothing here keeps this counter at
            // or below MaxConnectionCredits.
            get { return AppSettings.GetValueOrDefault("ConnectionCredits", 0); }

            set { AppSettings.AddOrUpdateValue("ConnectionCredits", value); }
        }

        public static int MaxConnectionCredits
        {

            // With nothing stored, the limit reads as 100 while ConnectionCredits reads as 0.
            get { return AppSettings.GetValueOrDefault("MaxConnectionCredits", 100); }

            set { AppSettings.AddOrUpdateValue("MaxConnectionCredits", value); }
        }

        //Check if user allowed to access phone contacts in order to sync his connections with it.
        public static bool ReadContactsRequest
        {

            // The storage key is "ReadContacts", not the property name. Renaming the key string
            // would lose values already saved under it.
            get { return AppSettings.GetValueOrDefault("ReadContacts", false); }

            set { AppSettings.AddOrUpdateValue("ReadContacts", value); }
        }

        //Check if user allowed to save to his phone contacts.
        public static bool ReadContactsSaved
        {

            get { return AppSettings.GetValueOrDefault("ReadContactsSaved", false); }

            set { AppSettings.AddOrUpdateValue("ReadContactsSaved", value); }
        }

        public static bool ContactsNeverAsk
        {

            // This flag defaults to false. It is stored and read independently of
            // ReadContactsRequest and ReadContactsSaved.
            get { return AppSettings.GetValueOrDefault("ContactsNeverAsk", false); }

            set { AppSettings.AddOrUpdateValue("ContactsNeverAsk", value); }
        }


        #endregion

    }
}
