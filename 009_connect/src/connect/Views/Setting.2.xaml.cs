using System;
using Connect.Resources;
using Connect.ViewModels;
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

        public Setting()
        {
            InitializeComponent();            
            
            switch (Settings.Theme)
            {
                case 0:
                    RadioTheme_Default.IsChecked = true;
                    break;

                case 1:
                    RadioTheme_Light.IsChecked = true;
                    break;

                case 2:
                    RadioTheme_Dark.IsChecked = true;
                    break;
            }

            switch (Settings.Language)
            {
                case 0:
                    RadioTheme_Light.IsChecked = true;
                    break;

                default:
                    RadioTheme_Dark.IsChecked = true;
                    break;
            }           

            // Settings.UserObject must be set before this page is built, since its fields are read
            // without a null check.
            User vuser = Settings.UserObject;
            Lbl_Email.Text      = vuser.Email;
            Lbl_EmailVerified.Text = vuser.isEmailVerified ? AppResources.emailverified : AppResources.emailnotverified;
            // The send button is shown only while the email is unverified.
            Btn_SendVerify.IsVisible = !vuser.isEmailVerified;
            Lbl_Mobile.Text  = vuser.Mobile;

        }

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
            RadioTheme_Default.CheckedChanged += RadioTheme_CheckedChanged;
            RadioTheme_Default.ControlTemplate = (ControlTemplate)StaticResource("ThemeRadioTemplate");
            RadioTheme_Default.IsChecked = true;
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

        /// <summary>
        /// The icon string is drawn as a glyph in the "FAS" font family, so it needs that font
        /// registered.
        /// </summary>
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

        private object StaticResource(string key)
        {
            // Keys are looked up in this page's dictionary first, then in the application's. The
            // application indexer throws if neither has the key.
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            return Application.Current.Resources[key];
        }

        //#### RadioTheme_CheckedChanged
        void RadioTheme_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            // CheckedChanged fires on both checking and unchecking, so each theme handler acts
            // only when its own button ends up checked. Theme values 0, 1 and 2 map to
            // Unspecified, Light and Dark, matching the constructor's switch.
            if (RadioTheme_Default.IsChecked) { Settings.Theme = 0; Application.Current.UserAppTheme = OSAppTheme.Unspecified; }
        }

        //#### RadioTheme_Light_CheckedChanged
        void RadioTheme_Light_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            if (RadioTheme_Light.IsChecked) { Settings.Theme = 1; Application.Current.UserAppTheme = OSAppTheme.Light; }
        }

        //#### RadioTheme_Dark_CheckedChanged
        void RadioTheme_Dark_CheckedChanged(System.Object sender, Xamarin.Forms.CheckedChangedEventArgs e)
        {
            if (RadioTheme_Dark.IsChecked) { Settings.Theme = 2; Application.Current.UserAppTheme = OSAppTheme.Dark; }
        }

        /// <summary>
        /// Handlers are async void, so an exception thrown after the await cannot be caught by
        /// whoever raised the event.
        /// </summary>
        async void Btn_ChangePassword_Tapped(System.Object sender, System.EventArgs e)
        {

            await Navigation.PushPopupAsync(new Views.Popups.ChangePasswordPopup());

        }

        //#### Btn_SendVerify_Clicked
        async void Btn_SendVerify_Clicked(System.Object sender, EventArgs e)
        {
            ConnApi cn = new ConnApi();

            // The success message is added only when resp.end is true. Any other response leaves
            // the page unchanged.
            var resp = await cn.GetData(send: new
            {
                type = "verify"
            }, url: ConnApi.Action_Verify);

            if (resp.end)
            {
                myMessage.Messages.Add("Wait to receive mail, and come back for update");
            }

        }

        async void Btn_En_Tapped(System.Object sender, System.EventArgs e)
        {
            // The cast requires the running Application to be this app's App type.
            App test = (App)Application.Current;
            await test.ChangeCult("en");

            return;
        }


        async void Btn_Ar_Tapped(System.Object sender, System.EventArgs e)
        {
            App test = (App)Application.Current;
            await test.ChangeCult("ar");

            return;
        }
        
    }

}
