/*
 * Builds the settings page in code: a user-info card, a three-way theme picker, language buttons
 * and an ad banner, all in a scroll view. Page resources are set first because StaticResource
 * searches them before the application's dictionary, and all three theme buttons share the
 * template built by LoadThemeRadioTemplate.
 */
using System;
using Connect.Resources;
using MarcTron.Plugin.Controls;
using Rg.Plugins.Popup.Extensions;
using Sharpnado.Shades;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Setting : ContentPage
    {
        private Label Lbl_Email;
        private Label Lbl_EmailVerified;
        private Button Btn_SendVerify;
        private Label Lbl_Mobile;
        private RadioButton RadioTheme_Default;
        private RadioButton RadioTheme_Light;
        private RadioButton RadioTheme_Dark;
        private MTAdView myAds;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary
            {
                { "LightRadioButtonColor", Color.FromHex("#F3F2F1") },
                { "DarkRadioButtonColor", Color.FromHex("#9B9A99") },
                { "ThemeRadioTemplate", new ControlTemplate(LoadThemeRadioTemplate) }
            };

            Title = AppResources.mysetting;
            this.SetAppThemeColor(BackgroundColorProperty, (Color)StaticResource("BackgroundColor"), (Color)StaticResource("BackgroundColorDark"));

            var content = new StackLayout { Padding = (Thickness)StaticResource("M10") };

            // user info
            content.Children.Add(new Label { Style = StyleOf("SettingHeadLabel"), Text = AppResources.userinfo });

            Lbl_Email = new Label { Style = StyleOf("SettingValueLabel") };
            Lbl_EmailVerified = new Label { Style = StyleOf("SettingValueLabel"), TextColor = (Color)StaticResource("Accent") };
            Btn_SendVerify = new Button
            {
                Margin = (Thickness)StaticResource("M0"),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.End,
                Style = StyleOf("transparentbtn"),
                Text = AppResources.sendverifyemail
            };
            Btn_SendVerify.Clicked += Btn_SendVerify_Clicked;
            Lbl_Mobile = new Label { Style = StyleOf("SettingValueLabel") };

            var changePasswordButton = new Button { Style = StyleOf("SettingDefaultButton"), Text = AppResources.changepassword };
            changePasswordButton.Clicked += Btn_ChangePassword_Tapped;
            var editInfoButton = new Button { Style = StyleOf("SettingDefaultButton"), Text = AppResources.editinfo };
            editInfoButton.Clicked += Btn_EditInfo_Clicked;

            var accountButtons = new StackLayout { Orientation = StackOrientation.Horizontal };
            accountButtons.Children.Add(new Shadows { Style = StyleOf("SettingDefaultButtonShadow"), Content = changePasswordButton });
            accountButtons.Children.Add(new Shadows { Style = StyleOf("SettingDefaultButtonShadow"), Content = editInfoButton });

            var userGrid = new Grid
            {
                Margin = (Thickness)StaticResource("M0"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 30 },
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 40 }
                },
                RowSpacing = 10
            };
            userGrid.Children.Add(new Label { Style = StyleOf("SettingItemLabel"), Text = AppResources.emailplaceholder }, 0, 0);
            userGrid.Children.Add(Lbl_Email, 1, 0);
            userGrid.Children.Add(new Label { Style = StyleOf("SettingItemLabel"), Text = AppResources.emailverified }, 0, 1);
            userGrid.Children.Add(Lbl_EmailVerified, 1, 1);
            userGrid.Children.Add(Btn_SendVerify, 1, 2);
            userGrid.Children.Add(new Label { Style = StyleOf("SettingItemLabel"), Text = AppResources.mobile }, 0, 3);
            userGrid.Children.Add(Lbl_Mobile, 1, 3);
            userGrid.Children.Add(accountButtons, 0, 2, 4, 5);

            content.Children.Add(new Shadows
            {
                Style = StyleOf("SettingFrameShadow"),
                Content = new Frame { Style = StyleOf("SettingFrame"), Content = userGrid }
            });

            content.Children.Add(new Label { Style = StyleOf("SettingHintLabel"), Text = AppResources.emailandmobileuse });

            // theme
            content.Children.Add(new Label { Margin = (Thickness)StaticResource("M0_10_0_0"), Style = StyleOf("SettingHeadLabel"), Text = AppResources.apptheme });

            var themeGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                },
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.Center
            };

            RadioTheme_Default = new RadioButton();
            // Checked before the handler is attached, so building the page does not save Default
            // over the kept theme.
            RadioTheme_Default.IsChecked = true;
            RadioTheme_Default.CheckedChanged += RadioTheme_CheckedChanged;
            RadioTheme_Default.ControlTemplate = (ControlTemplate)StaticResource("ThemeRadioTemplate");
            RadioTheme_Default.Content = CreateThemeRadioContent("\uF4FE", "System");
            themeGrid.Children.Add(RadioTheme_Default, 0, 0);

            RadioTheme_Light = new RadioButton();
            RadioTheme_Light.CheckedChanged += RadioTheme_Light_CheckedChanged;
            RadioTheme_Light.ControlTemplate = (ControlTemplate)StaticResource("ThemeRadioTemplate");
            RadioTheme_Light.Content = CreateThemeRadioContent("\uF185", "Light");
            themeGrid.Children.Add(RadioTheme_Light, 1, 0);

            RadioTheme_Dark = new RadioButton();
            RadioTheme_Dark.CheckedChanged += RadioTheme_Dark_CheckedChanged;
            RadioTheme_Dark.ControlTemplate = (ControlTemplate)StaticResource("ThemeRadioTemplate");
            RadioTheme_Dark.Content = CreateThemeRadioContent("\uF186", "Dark");
            themeGrid.Children.Add(RadioTheme_Dark, 2, 0);

            content.Children.Add(new Shadows
            {
                Style = StyleOf("SettingFrameShadow"),
                Content = new Frame { Style = StyleOf("SettingFrame"), Content = themeGrid }
            });

            // language
            content.Children.Add(new Label { Margin = (Thickness)StaticResource("M0_10_0_0"), Style = StyleOf("SettingHeadLabel"), Text = AppResources.selectlanguage });

            var englishButton = new Button { Style = StyleOf("SettingDefaultButton"), Text = "English" };
            englishButton.Clicked += Btn_En_Tapped;
            var arabicButton = new Button { Style = StyleOf("SettingDefaultButton"), Text = "عربى" };
            arabicButton.Clicked += Btn_Ar_Tapped;

            var languageButtons = new StackLayout { Orientation = StackOrientation.Horizontal };
            languageButtons.Children.Add(new Shadows { Style = StyleOf("SettingDefaultButtonShadow"), Content = englishButton });
            languageButtons.Children.Add(new Shadows { Style = StyleOf("SettingDefaultButtonShadow"), Content = arabicButton });

            content.Children.Add(new Shadows
            {
                Style = StyleOf("SettingFrameShadow"),
                Content = new Frame { Style = StyleOf("SettingFrame"), Content = languageButtons }
            });

            // ads
            myAds = new MTAdView { HeightRequest = 50, VerticalOptions = LayoutOptions.EndAndExpand };
            if (Device.RuntimePlatform == Device.Android)
                myAds.AdsId = "<ANDROID_AD_UNIT_ID>";
            else if (Device.RuntimePlatform == Device.iOS)
                myAds.AdsId = "<IOS_AD_UNIT_ID>";
            content.Children.Add(myAds);

            Content = new ScrollView { Content = content };
        }

        private View CreateThemeRadioContent(string icon, string caption)
        {
            var content = new StackLayout { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            content.Children.Add(new Label
            {
                FontFamily = "FAS",
                FontSize = 30,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = icon,
                TextColor = (Color)StaticResource("TextColor")
            });
            content.Children.Add(new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                Text = caption,
                TextColor = (Color)StaticResource("Gray6")
            });
            return content;
        }

        private Style StyleOf(string key)
        {
            return (Style)StaticResource(key);
        }

        /// <summary>
        /// Page entries take precedence over application entries with the same key; a key found in
        /// neither makes the application dictionary's indexer throw.
        /// </summary>
        private object StaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Called once for each templated RadioButton; the ContentPresenter shows that button's own
        /// icon and caption.
        /// </summary>
        private object LoadThemeRadioTemplate()
        {
            var frame = new Frame { Padding = (Thickness)StaticResource("M10"), Content = new ContentPresenter() };
            frame.SetAppThemeColor(BackgroundColorProperty, (Color)StaticResource("LightRadioButtonColor"), (Color)StaticResource("DarkRadioButtonColor"));
            return frame;
        }
    }

}
