/*
 * Builds the Card page's layout in code. A scroll view fills the page grid's star row above an
 * auto-height ad banner. Inside it, one body grid puts a loading animation, the hidden profile
 * card, the hidden QR connect panel and the hidden success frame in the same cell, so later
 * children draw over earlier ones. Styles and shadows come from application resources, and the
 * handlers are wired here.
 */
using Plugin.Media;
using Plugin.Settings;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Newtonsoft.Json;
using ZXing.Net.Mobile.Forms;
using Xamarin.Essentials;
using QRCoder;
using Rg.Plugins.Popup.Services;
using Plugin.InAppBilling;
using Newtonsoft.Json.Linq;
using Plugin.FirebasePushNotification;
using Sharpnado.Shades;
using Lottie.Forms;
using ImageCircle.Forms.Plugin.Abstractions;
using MarcTron.Plugin.Controls;


namespace Connect.Views
{
    public partial class Card : ContentPage
    {
        private AnimationView lottieanim;
        private StackLayout MainStack;
        private Shadows OuterFrame;
        private Frame MainFrame;
        private CircleImage Img_Contact;
        private Label Lbl_Name;
        private Label Lbl_Title;
        private Button Btn_Connect;
        private Button Btn_Share;
        private Button Btn_Edit;
        private Label Lbl_CompanyName;
        private Label Lbl_Email;
        private Label Lbl_Mobile1;
        private Label Lbl_Mobile2;
        private Label Lbl_Address;
        private Label Lbl_Website;
        private ListView LV_Extras;
        private Label Lbl_Overview;
        private Shadows ConnectFrame;
        /// <summary>
        /// Both are 300 by 300 in the connect panel; the scanner starts hidden and not scanning.
        /// </summary>
        private Image QRCodeImage2;
        private ZXingScannerView QRScanner;
        private Button Btn_Scan;
        private Button Btn_ManualCon;
        private Button Btn_CancelConnect;
        private Frame ConnectedFrame;
        private AnimationView AnimConnected;
        private Button Btn_ViewConn;
        private Button Btn_Close;
        private MTAdView myAds;

        /// <summary>
        /// Each resource lookup is indexed and cast directly, so a missing key or a wrong type
        /// throws while the page is being built.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetAppThemeColor(BackgroundColorProperty,
                (Color)Application.Current.Resources["BackgroundColor"],
                (Color)Application.Current.Resources["BackgroundColorDark"]);

            var pageGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            var scroll = new ScrollView();
            Grid.SetRow(scroll, 0);
            var bodyGrid = new Grid { IsClippedToBounds = true };

            lottieanim = new AnimationView
            {
                Animation = "loading-card.json",
                AutoPlay = true,
                HeightRequest = 300,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RepeatMode = RepeatMode.Reverse,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 300
            };
            bodyGrid.Children.Add(lottieanim);

            MainStack = new StackLayout
            {
                Margin = (Thickness)Application.Current.Resources["M0"],
                IsClippedToBounds = true,
                IsVisible = false
            };

            OuterFrame = new Shadows
            {
                Margin = (Thickness)Application.Current.Resources["M0_-40_0_0"],
                Padding = (Thickness)Application.Current.Resources["M0"],
                CornerRadius = 40,
                HeightRequest = 165,
                Shades = (IEnumerable<Shade>)Application.Current.Resources["ShadowPrimary"]
            };
            MainFrame = new Frame
            {
                Background = (Brush)Application.Current.Resources["grad3"],
                CornerRadius = 40
            };

            var profileGrid = new Grid
            {
                Margin = (Thickness)Application.Current.Resources["M0_35_0_0"],
                Padding = (Thickness)Application.Current.Resources["M0"],
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Auto },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                HeightRequest = 180,
                RowDefinitions =
                {
                    new RowDefinition { Height = 40 },
                    new RowDefinition { Height = 25 },
                    new RowDefinition { Height = 37 }
                },
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Start
            };

            Img_Contact = new CircleImage
            {
                Margin = (Thickness)Application.Current.Resources["M0"],
                Aspect = Aspect.AspectFill,
                BorderColor = Color.White,
                BorderThickness = 2,
                HeightRequest = 80,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                WidthRequest = 80
            };
            var imgtap = new TapGestureRecognizer();
            imgtap.Tapped += ProfileImg_Tapped;
            Img_Contact.GestureRecognizers.Add(imgtap);
            profileGrid.Children.Add(Img_Contact, 0, 0);
            Grid.SetRowSpan(Img_Contact, 3);

            Lbl_Name = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                Style = (Style)Application.Current.Resources["RenewPrice"],
                TextColor = Color.White
            };
            profileGrid.Children.Add(Lbl_Name, 1, 0);

            Lbl_Title = new Label
            {
                FontSize = 16,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = Color.White
            };
            profileGrid.Children.Add(Lbl_Title, 1, 1);

            var buttonstack = new StackLayout
            {
                Margin = new Thickness(0, -3, 0, 0),
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Spacing = 8
            };
            Btn_Connect = new Button();
            Btn_Connect.Clicked += Btn_Connect_Clicked;
            Btn_Connect.Style = (Style)Application.Current.Resources["IconButton"];
            Btn_Connect.Text = "\uf029";
            buttonstack.Children.Add(Btn_Connect);
            Btn_Share = new Button();
            Btn_Share.Clicked += Btn_Share_Clicked;
            Btn_Share.Style = (Style)Application.Current.Resources["IconButton"];
            Btn_Share.Text = "\uf1e0";
            buttonstack.Children.Add(Btn_Share);
            Btn_Edit = new Button();
            Btn_Edit.Clicked += Btn_Edit_Clicked;
            Btn_Edit.Style = (Style)Application.Current.Resources["IconButton"];
            Btn_Edit.Text = "\uf4ff";
            buttonstack.Children.Add(Btn_Edit);
            profileGrid.Children.Add(buttonstack, 1, 2);

            MainFrame.Content = profileGrid;
            OuterFrame.Content = MainFrame;
            MainStack.Children.Add(OuterFrame);

            var titleStyle = (Style)Application.Current.Resources["ProfileItemTitle"];
            var valueStyle = (Style)Application.Current.Resources["ProfileItemValue"];
            var lineStyle = (Style)Application.Current.Resources["ProfileItemLine"];

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.companyname });
            Lbl_CompanyName = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_CompanyName);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.emailplaceholder });
            Lbl_Email = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_Email);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.mobile1 });
            Lbl_Mobile1 = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_Mobile1);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.mobile2 });
            Lbl_Mobile2 = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_Mobile2);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.address });
            Lbl_Address = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_Address);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.website });
            Lbl_Website = new Label { IsVisible = true, Style = valueStyle };
            MainStack.Children.Add(Lbl_Website);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            LV_Extras = new ListView();
            LV_Extras.BackgroundColor = Color.Transparent;
            LV_Extras.HasUnevenRows = true;
            LV_Extras.SelectionMode = ListViewSelectionMode.None;
            LV_Extras.SeparatorVisibility = SeparatorVisibility.None;
            LV_Extras.ItemTemplate = new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 7),
                    RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto }
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star)},
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star)}
                    }
                };

                var linetop = new BoxView();
                linetop.Style = (Style)Application.Current.Resources["ProfileItemLine"];
                linetop.IsVisible = true;
                grid.Children.Add(linetop);

                var lbltitle = new Label();
                lbltitle.Style = (Style)Application.Current.Resources["ProfileItemTitle"];
                lbltitle.SetBinding(Label.TextProperty, "Title");
                lbltitle.IsVisible = true;
                grid.Children.Add(lbltitle, 0, 1);

                var lblvalue = new Label();
                lblvalue.Style = (Style)Application.Current.Resources["ProfileItemValue"];
                lblvalue.IsVisible = true;
                lblvalue.SetBinding(Label.TextProperty, "Value");
                grid.Children.Add(lblvalue, 1, 1);

                var linebottom = new BoxView();
                linebottom.Style =(Style)Application.Current.Resources["ProfileItemLine"];
                linebottom.IsVisible = true;
                grid.Children.Add(linebottom, 0, 2);
                return new ViewCell { View = grid };
            });
            MainStack.Children.Add(LV_Extras);
            MainStack.Children.Add(new BoxView { IsVisible = true, Style = lineStyle });

            MainStack.Children.Add(new Label { IsVisible = true, Style = titleStyle, Text = Connect.Resources.AppResources.overview });
            Lbl_Overview = new Label
            {
                HeightRequest = 180,
                IsVisible = true,
                LineBreakMode = LineBreakMode.WordWrap,
                Style = valueStyle
            };
            MainStack.Children.Add(Lbl_Overview);
            bodyGrid.Children.Add(MainStack);

            ConnectFrame = new Shadows
            {
                Margin = (Thickness)Application.Current.Resources["M30"],
                CornerRadius = 25,
                IsVisible = false,
                Shades = (IEnumerable<Shade>)Application.Current.Resources["ShadowPrimaryWide"],
                VerticalOptions = LayoutOptions.Start
            };
            var connectinner = new Frame
            {
                Margin = (Thickness)Application.Current.Resources["M0"],
                Padding = (Thickness)Application.Current.Resources["M0"],
                CornerRadius = 25,
                HasShadow = false,
                IsClippedToBounds = true
            };
            var connectstack = new StackLayout
            {
                Spacing = 0,
                VerticalOptions = LayoutOptions.Start
            };
            QRCodeImage2 = new Image { HeightRequest = 300, WidthRequest = 300 };
            connectstack.Children.Add(QRCodeImage2);
            QRScanner = new ZXingScannerView
            {
                HeightRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                IsScanning = false,
                IsVisible = false,
                WidthRequest = 300
            };
            QRScanner.OnScanResult += QRScanner_OnScanResult;
            connectstack.Children.Add(QRScanner);
            connectstack.Children.Add(new Label
            {
                Margin = (Thickness)Application.Current.Resources["M0"],
                HorizontalOptions = LayoutOptions.Center,
                Text = Connect.Resources.AppResources.@or
            });
            Btn_Scan = new Button();
            Btn_Scan.Clicked += Btn_Scan_Clicked;
            Btn_Scan.HorizontalOptions = LayoutOptions.Center;
            Btn_Scan.Style =(Style)Application.Current.Resources["profilebtn"];
            Btn_Scan.Text = Connect.Resources.AppResources.scanqr;
            connectstack.Children.Add(Btn_Scan);
            Btn_ManualCon = new Button();
            Btn_ManualCon.Clicked += Btn_ManualCon_Clicked;
            Btn_ManualCon.HorizontalOptions = LayoutOptions.Center;
            Btn_ManualCon.Style =(Style)Application.Current.Resources["accentbtn"];
            Btn_ManualCon.Text = Connect.Resources.AppResources.manualconnection;
            connectstack.Children.Add(Btn_ManualCon);
            Btn_CancelConnect = new Button();
            Btn_CancelConnect.Clicked += Btn_CancelConnect_Clicked;
            Btn_CancelConnect.Style = (Style)Application.Current.Resources["transparentbtn"];
            Btn_CancelConnect.Text = Connect.Resources.AppResources.cancel;
            connectstack.Children.Add(Btn_CancelConnect);
            connectinner.Content = connectstack;
            ConnectFrame.Content = connectinner;
            bodyGrid.Children.Add(ConnectFrame);

            ConnectedFrame = new Frame
            {
                Margin = (Thickness)Application.Current.Resources["M20"],
                BackgroundColor = Color.White,
                CornerRadius = 15,
                IsVisible = false
            };
            var connectedstack = new StackLayout();
            AnimConnected = new AnimationView
            {
                Animation = "credit-card-connected.json",
                HeightRequest = 250,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RepeatCount = 1000,
                RepeatMode = RepeatMode.Infinite,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 250
            };
            connectedstack.Children.Add(AnimConnected);
            var lblconnectionsuccessful = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 20,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Connect.Resources.AppResources.connectionsuccessful
            };
            connectedstack.Children.Add(lblconnectionsuccessful);
            var lblconnectioncreated = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Connect.Resources.AppResources.connectioncreated
            };
            connectedstack.Children.Add(lblconnectioncreated);
            Btn_ViewConn = new Button();
            Btn_ViewConn.Clicked += Btn_ViewConn_Clicked;
            Btn_ViewConn.Style = (Style)Application.Current.Resources["roundbtn"];
            Btn_ViewConn.Text = Connect.Resources.AppResources.viewconnection;
            connectedstack.Children.Add(Btn_ViewConn);
            Btn_Close = new Button();
            Btn_Close.Clicked += Btn_Close_Clicked;
            Btn_Close.Text = Connect.Resources.AppResources.close;
            Btn_Close.Visual = VisualMarker.Material;
            connectedstack.Children.Add(Btn_Close);
            ConnectedFrame.Content = connectedstack;
            bodyGrid.Children.Add(ConnectedFrame);

            scroll.Content = bodyGrid;
            pageGrid.Children.Add(scroll);

            myAds = new MTAdView();
            Grid.SetRow(myAds, 1);
            myAds.HeightRequest = 60;
            myAds.VerticalOptions = LayoutOptions.End;
            myAds.WidthRequest = 400;
            myAds.AdsId = new OnPlatform<string>
            {
                Platforms = {
                    new On{ Platform=new List<string> { "Android" }, Value="ADMOB_ANDROID_AD_UNIT_ID"},
                    new On{ Platform=new List<string> { "iOS" }, Value="ADMOB_IOS_AD_UNIT_ID"}
                }
            };
            pageGrid.Children.Add(myAds);

            Content = pageGrid;
        }
    }
}
