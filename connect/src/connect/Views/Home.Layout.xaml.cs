/*
 * Builds the Home page's view tree in code: a scrolling two-column grid with a credits label, four
 * tappable gradient tiles and a cards section, with a banner ad below it. Fields keep the labels,
 * animation, list and button so other members of this partial class can show or hide them. The
 * no-cards label, loading animation and card list share row 4 and all start hidden. Helpers read
 * app resources and build tile shadows and gradients.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Lottie.Forms;
using Sharpnado.Shades;
using MarcTron.Plugin.Controls;
using Connect.Resources;

namespace Connect.Views
{
    public partial class Home : ContentPage
    {
        private Label Lbl_Credits;
        private Label Lbl_NoCards;
        private AnimationView animation;
        private ListView MyCardsList;
        private Button Btn_AddCard;
        private MTAdView myAds;

        /// <summary>
        /// Each Res result is cast directly, so every key used here must resolve to a value of the
        /// cast type.
        /// </summary>
        private void InitializeComponent()
        {
            Title = AppResources.connect;
            this.SetAppThemeColor(BackgroundColorProperty, (Color)Res("BackgroundColor"), (Color)Res("BackgroundColorDark"));

            var grid = new Grid
            {
                Margin = (Thickness)Res("M20_0"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(110) },
                    new RowDefinition { Height = new GridLength(110) },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            #region Credits

            var creditsFrame = new Frame
            {
                Padding = (Thickness)Res("M5"),
                CornerRadius = 15,
                HasShadow = false
            };
            creditsFrame.SetAppThemeColor(BackgroundColorProperty, (Color)Res("Gray2"), (Color)Res("Gray5"));

            Lbl_Credits = new Label { HorizontalTextAlignment = TextAlignment.Center };
            Lbl_Credits.SetAppThemeColor(Label.TextColorProperty, (Color)Res("TextColor"), (Color)Res("TextColorDark"));
            creditsFrame.Content = Lbl_Credits;

            grid.Children.Add(creditsFrame, 0, 0);
            Grid.SetColumnSpan(creditsFrame, 2);

            #endregion

            #region Menu buttons

            grid.Children.Add(CreateTile(AppResources.viewconnectionshome, "FAS", "\uF0C0",
                (IEnumerable<Shade>)Res("ShadowPrimary"),
                CreateGradient((Color)Res("Primary"), (Color)Res("PrimaryDark")),
                NewConnection_Tapped), 0, 1);

            grid.Children.Add(CreateTile(AppResources.currentbalancehome, "FAS", "\uF155",
                CreateShades(Color.FromHex("#B3B7F2")),
                CreateGradient(Color.FromHex("#B3B7F2"), Color.FromHex("#8F93CC")),
                Balance_Tapped), 1, 1);

            grid.Children.Add(CreateTile(AppResources.invitefriendshome, "FAS", "\uF500",
                CreateShades(Color.FromHex("#37DFED")),
                CreateGradient(Color.FromHex("#37DFED"), Color.FromHex("#24DAC0")),
                Invite_Tapped), 0, 2);

            grid.Children.Add(CreateTile(AppResources.videotutorialshome, "FAB", "\uF167",
                CreateShades(Color.FromHex("#FDB799")),
                CreateGradient(Color.FromHex("#FDB799"), Color.FromHex("#FD5F85")),
                Tutorials_Tapped), 1, 2);

            #endregion

            #region My cards

            var myCardsLabel = new Label
            {
                Style = (Style)Res("HeaderLabel"),
                Text = AppResources.mycards
            };
            grid.Children.Add(myCardsLabel, 0, 3);
            Grid.SetColumnSpan(myCardsLabel, 2);

            Lbl_NoCards = new Label
            {
                BackgroundColor = Color.FromHex("#44DDDDDD"),
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                HeightRequest = 70,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = false,
                Text = AppResources.nocardsfound,
                VerticalTextAlignment = TextAlignment.Center,
                WidthRequest = 300
            };
            grid.Children.Add(Lbl_NoCards, 0, 4);
            Grid.SetColumnSpan(Lbl_NoCards, 2);

            animation = new AnimationView
            {
                Animation = "loadingcards-secondary.json",
                AutoPlay = true,
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                RepeatCount = 30,
                RepeatMode = RepeatMode.Infinite,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 300
            };
            grid.Children.Add(animation, 0, 4);
            Grid.SetColumnSpan(animation, 2);

            MyCardsList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                IsVisible = false,
                SeparatorColor = Color.Transparent,
                VerticalOptions = LayoutOptions.Start
            };
            MyCardsList.ItemTapped += MyCardsList_ItemTapped;
            MyCardsList.ItemTemplate = LoadDataTemplate();
            grid.Children.Add(MyCardsList, 0, 4);
            Grid.SetColumnSpan(MyCardsList, 2);

            Btn_AddCard = new Button
            {
                Margin = new Thickness(0, 0, 0, 20),
                FontAttributes = FontAttributes.Italic,
                Style = (Style)Res("transparentbtn"),
                Text = AppResources.plusaddcard
            };
            Btn_AddCard.Clicked += Btn_AddCard_Clicked;
            grid.Children.Add(Btn_AddCard, 0, 5);
            Grid.SetColumnSpan(Btn_AddCard, 2);

            #endregion

            var scroll = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = grid
            };

            myAds = new MTAdView
            {
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.End
            };
            if (Device.RuntimePlatform == Device.Android)
            {
                myAds.AdsId = "ANDROID_AD_UNIT_ID";
            }
            else if (Device.RuntimePlatform == Device.iOS)
            {
                myAds.AdsId = "IOS_AD_UNIT_ID";
            }

            var root = new StackLayout();
            root.Children.Add(scroll);
            root.Children.Add(myAds);

            Content = root;
        }

        private static object Res(string key)
        {
            return Application.Current.Resources[key];
        }

        private static IEnumerable<Shade> CreateShades(Color color)
        {
            return new[]
            {
                new Shade
                {
                    BlurRadius = 5,
                    Opacity = 0.8,
                    Offset = new Point(5, 5),
                    Color = color
                }
            };
        }

        private static LinearGradientBrush CreateGradient(Color start, Color end)
        {
            // Points (0,0) to (1,1) run the gradient diagonally from top-left to bottom-right.
            var brush = new LinearGradientBrush
            {
                StartPoint = new Point(0, 0),
                EndPoint = new Point(1, 1)
            };
            brush.GradientStops.Add(new GradientStop { Offset = 0, Color = start });
            brush.GradientStops.Add(new GradientStop { Offset = 1, Color = end });
            return brush;
        }

        private Shadows CreateTile(string text, string fontFamily, string glyph, IEnumerable<Shade> shades, Brush background, EventHandler tapped)
        {
            var frame = new Frame { Style = (Style)Res("HomeFrame") };

            var tap = new TapGestureRecognizer();
            // The caller's handler is attached to the frame, so a tap anywhere on the tile fires
            // it.
            tap.Tapped += tapped;
            frame.GestureRecognizers.Add(tap);

            frame.Background = background;

            var content = new StackLayout();
            content.Children.Add(new Label
            {
                FontFamily = fontFamily,
                FontSize = 30,
                Text = glyph,
                TextColor = (Color)Res("Gray1")
            });
            content.Children.Add(new Label
            {
                Style = (Style)Res("HomeLabel"),
                Text = text
            });
            frame.Content = content;

            // The frame is wrapped in Shadows so the shades draw around it with matching rounded
            // corners.
            return new Shadows
            {
                CornerRadius = 25,
                Shades = shades,
                Content = frame
            };
        }
    }
}
