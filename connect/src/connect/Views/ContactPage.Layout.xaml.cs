/*
 * Builds the contact page's view tree in code: a looping loading animation, a shadowed profile
 * header, a scrollable details grid and an ad banner at the bottom. Fixed styles, colours and
 * margins come from application resources. The extras list gets its rows through a template built
 * on demand by the page.
 */
namespace Connect.Views {
    using System.Collections.Generic;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    
    
    public partial class ContactPage : ContentPage {
        
        private Lottie.Forms.AnimationView lottieanim;
        private Sharpnado.Shades.Shadows OuterFrame;
        private Frame MainFrame;
        private ImageCircle.Forms.Plugin.Abstractions.CircleImage Img_Contact;
        private Label Lbl_Name, Lbl_Title, Lbl_CompanyTitle, Lbl_CompanyValue, Lbl_EmailTitle, Lbl_EmailValue, Lbl_Mobile1Title, Lbl_Mobile1Value,
            Lbl_Mobile2title, Lbl_Mobile2Value, Lbl_AddressTitle, Lbl_AddressValue, Lbl_WebsiteTitle, Lbl_WebsiteValue, Lbl_OverViewTitle, Lbl_OverViewValue;
        private Button Btn_Share, Btn_Save, Btn_Email, Btn_Mobile1, Btn_Mobile2, Btn_Website;
        private Grid MainGrid;
        private BoxView Ln_Company, Ln_Email, Ln_Mobile1, Ln_Mobile2, Ln_Address, Ln_Website, Ln_OverView;
        private ListView LV_Extras;
        private MarcTron.Plugin.Controls.MTAdView myAds;

        /// <summary>
        /// Builds one extras row for LV_Extras from the row template below.
        /// </summary>
        private sealed class ExtrasTemplateLoader {
            public object[] parentValues;
            public ContactPage root;

            /// <summary>
            /// Each call builds a new template and instantiates it, so every row gets its own
            /// views.
            /// </summary>
            public object LoadDataTemplate() {
                return root.CreateExtrasTemplate().CreateContent();
            }
        }

        private DataTemplate CreateExtrasTemplate()
        {
            // A row stacks a Title-bound label, a Value-bound label and a separator line in a
            // 90-high layout, bound against the list item.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label { IsVisible = true, Style = FindStyle("ProfileItemTitle") };
                titleLabel.SetBinding(Label.TextProperty, "Title");

                var valueLabel = new Label { IsVisible = true, Style = FindStyle("ProfileItemValue") };
                valueLabel.SetBinding(Label.TextProperty, "Value");

                var line = new BoxView { IsVisible = true, Style = FindStyle("ProfileItemLine") };

                var layout = new StackLayout { HeightRequest = 90, IsVisible = true };
                layout.Children.Add(titleLabel);
                layout.Children.Add(valueLabel);
                layout.Children.Add(line);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Page resources win over application resources. A missing key, or a value that is not a
        /// Style, yields null, so the row falls back to default styling instead of failing.
        /// </summary>
        private Style FindStyle(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }

        /// <summary>
        /// Reads only application resources, and callers cast the result, so a missing key or a
        /// wrong type fails during page construction.
        /// </summary>
        private static object StaticResource(string key) {
            return Application.Current.Resources[key];
        }
        
        /// <summary>
        /// MainGrid gets 23 rows, indexed 0 to 22. The 2-high rows 3, 6, 9, 12, 15, 18 and 20 hold
        /// the separator lines, and row 19 holds the extras list.
        /// </summary>
        private void InitializeComponent() {
            lottieanim = new Lottie.Forms.AnimationView();
            OuterFrame = new Sharpnado.Shades.Shadows();
            MainFrame = new Frame();
            Img_Contact = new ImageCircle.Forms.Plugin.Abstractions.CircleImage();
            Lbl_Name = new Label();
            Lbl_Title = new Label();
            Btn_Share = new Button();
            Btn_Save = new Button();
            MainGrid = new Grid();
            Lbl_CompanyTitle = new Label();
            Lbl_CompanyValue = new Label();
            Ln_Company = new BoxView();
            Lbl_EmailTitle = new Label();
            Lbl_EmailValue = new Label();
            Btn_Email = new Button();
            Ln_Email = new BoxView();
            Lbl_Mobile1Title = new Label();
            Lbl_Mobile1Value = new Label();
            Btn_Mobile1 = new Button();
            Ln_Mobile1 = new BoxView();
            Lbl_Mobile2title = new Label();
            Lbl_Mobile2Value = new Label();
            Btn_Mobile2 = new Button();
            Ln_Mobile2 = new BoxView();
            Lbl_AddressTitle = new Label();
            Lbl_AddressValue = new Label();
            Ln_Address = new BoxView();
            Lbl_WebsiteTitle = new Label();
            Lbl_WebsiteValue = new Label();
            Btn_Website = new Button();
            Ln_Website = new BoxView();
            LV_Extras = new ListView();
            Ln_OverView = new BoxView();
            Lbl_OverViewTitle = new Label();
            Lbl_OverViewValue = new Label();
            myAds = new MarcTron.Plugin.Controls.MTAdView();
            
            Grid profileGrid = new Grid();
            StackLayout IconStack = new StackLayout();
            StackLayout ShareSaveStack = new StackLayout();
            Button Btn_shareContact = new Button();
            Button Btn_saveContact = new Button();
            ScrollView scroll = new ScrollView();
            StackLayout BodyStack = new StackLayout();
            StackLayout PageStack = new StackLayout();
            
            this.SetAppThemeColor(VisualElement.BackgroundColorProperty, (Color)StaticResource("BackgroundColor"), (Color)StaticResource("BackgroundColorDark"));
            
            lottieanim.SetValue(Lottie.Forms.AnimationView.AnimationProperty, "loading-card.json");
            lottieanim.SetValue(Lottie.Forms.AnimationView.AutoPlayProperty, true);
            lottieanim.SetValue(VisualElement.HeightRequestProperty, 300D);
            lottieanim.SetValue(View.HorizontalOptionsProperty, LayoutOptions.FillAndExpand);
            lottieanim.SetValue(Lottie.Forms.AnimationView.RepeatModeProperty, Lottie.Forms.RepeatMode.Infinite);
            lottieanim.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            lottieanim.SetValue(VisualElement.WidthRequestProperty, 300D);
            PageStack.Children.Add(lottieanim);
            
            BodyStack.SetValue(Xamarin.Forms.Layout.IsClippedToBoundsProperty, true);
            
            OuterFrame.Margin = (Thickness)StaticResource("M0_-40_0_0");
            OuterFrame.Padding = (Thickness)StaticResource("M0");
            OuterFrame.SetValue(Sharpnado.Shades.Shadows.CornerRadiusProperty, 40);
            OuterFrame.SetValue(VisualElement.HeightRequestProperty, 160D);
            OuterFrame.SetValue(VisualElement.IsVisibleProperty, false);
            OuterFrame.Shades = (IEnumerable<Sharpnado.Shades.Shade>)StaticResource("ShadowPrimary");
            
            MainFrame.Background = (Brush)StaticResource("grad3");
            MainFrame.SetValue(Frame.CornerRadiusProperty, 40F);
            
            profileGrid.Margin = (Thickness)StaticResource("M0_40_0_0");
            profileGrid.Padding = (Thickness)StaticResource("M0");
            profileGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto,*,40"));
            profileGrid.SetValue(VisualElement.HeightRequestProperty, 180D);
            profileGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("50,30"));
            profileGrid.SetValue(Grid.RowSpacingProperty, 0D);
            profileGrid.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            
            Img_Contact.SetValue(Grid.RowProperty, 0);
            Img_Contact.SetValue(Grid.RowSpanProperty, 2);
            Img_Contact.SetValue(Grid.ColumnProperty, 0);
            Img_Contact.Margin = (Thickness)StaticResource("M0");
            Img_Contact.SetValue(Image.AspectProperty, Aspect.AspectFill);
            Img_Contact.SetValue(ImageCircle.Forms.Plugin.Abstractions.CircleImage.BorderColorProperty, Color.White);
            Img_Contact.SetValue(ImageCircle.Forms.Plugin.Abstractions.CircleImage.BorderThicknessProperty, 2F);
            Img_Contact.SetValue(VisualElement.HeightRequestProperty, 80D);
            Img_Contact.SetValue(View.HorizontalOptionsProperty, LayoutOptions.Start);
            Img_Contact.SetValue(View.VerticalOptionsProperty, LayoutOptions.Start);
            Img_Contact.SetValue(VisualElement.WidthRequestProperty, 80D);
            TapGestureRecognizer ProfileImg_Tapped_TapGestureRecognizer = new TapGestureRecognizer();
            ProfileImg_Tapped_TapGestureRecognizer.Tapped += new System.EventHandler(this.ProfileImg_Tapped);
            Img_Contact.GestureRecognizers.Add(ProfileImg_Tapped_TapGestureRecognizer);
            profileGrid.Children.Add(Img_Contact);
            
            Lbl_Name.SetValue(Grid.RowProperty, 0);
            Lbl_Name.SetValue(Grid.ColumnProperty, 1);
            Lbl_Name.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            Lbl_Name.Style = (Style)StaticResource("RenewPrice");
            Lbl_Name.SetValue(Label.TextColorProperty, Color.White);
            profileGrid.Children.Add(Lbl_Name);
            
            Lbl_Title.SetValue(Grid.RowProperty, 1);
            Lbl_Title.SetValue(Grid.ColumnSpanProperty, 2);
            Lbl_Title.SetValue(Grid.ColumnProperty, 1);
            Lbl_Title.SetValue(Label.FontSizeProperty, 16D);
            Lbl_Title.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.Start);
            Lbl_Title.SetValue(Label.TextColorProperty, Color.White);
            profileGrid.Children.Add(Lbl_Title);
            
            IconStack.SetValue(Grid.RowProperty, 0);
            IconStack.SetValue(Grid.RowSpanProperty, 2);
            IconStack.SetValue(Grid.ColumnProperty, 2);
            IconStack.Margin = (Thickness)StaticResource("M0");
            IconStack.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
            IconStack.SetValue(StackLayout.SpacingProperty, 12D);
            
            Btn_Share.Clicked += new System.EventHandler(this.Btn_Share_Click);
            Btn_Share.Style = (Style)StaticResource("IconButton");
            Btn_Share.SetValue(Button.TextProperty, "\uF1E0");
            IconStack.Children.Add(Btn_Share);
            
            Btn_Save.Clicked += new System.EventHandler(this.Btn_Save_Clicked);
            Btn_Save.SetValue(VisualElement.IsVisibleProperty, false);
            Btn_Save.Style = (Style)StaticResource("IconButton");
            Btn_Save.SetValue(Button.TextProperty, "\uF0C7");
            IconStack.Children.Add(Btn_Save);
            profileGrid.Children.Add(IconStack);
            
            MainFrame.SetValue(ContentView.ContentProperty, profileGrid);
            OuterFrame.SetValue(ContentView.ContentProperty, MainFrame);
            BodyStack.Children.Add(OuterFrame);
            
            MainGrid.SetValue(Grid.ColumnDefinitionsProperty, new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("*, Auto"));
            MainGrid.SetValue(VisualElement.IsVisibleProperty, false);
            MainGrid.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString(" Auto, Auto, Auto, 2, Auto, Auto, 2, Auto, Auto, 2, Auto, Auto, 2, Auto, Auto, 2, Auto, Auto, 2, Auto, 2, Auto, Auto"));
            MainGrid.SetValue(Grid.RowSpacingProperty, 2D);
            
            ShareSaveStack.SetValue(Grid.RowProperty, 0);
            ShareSaveStack.SetValue(Grid.ColumnProperty, 0);
            ShareSaveStack.SetValue(Grid.ColumnSpanProperty, 2);
            ShareSaveStack.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            Btn_shareContact.Clicked += new System.EventHandler(this.Btn_Share_Click);
            Btn_shareContact.Style = (Style)StaticResource("ProfileItemButton");
            Btn_shareContact.SetValue(Button.TextProperty, Connect.Resources.AppResources.share);
            ShareSaveStack.Children.Add(Btn_shareContact);
            Btn_saveContact.Clicked += new System.EventHandler(this.Btn_Save_Clicked);
            Btn_saveContact.Style = (Style)StaticResource("ProfileItemButton");
            Btn_saveContact.SetValue(Button.TextProperty, Connect.Resources.AppResources.savecontact);
            ShareSaveStack.Children.Add(Btn_saveContact);
            MainGrid.Children.Add(ShareSaveStack);
            
            Lbl_CompanyTitle.SetValue(Grid.RowProperty, 1);
            Lbl_CompanyTitle.SetValue(Grid.ColumnProperty, 0);
            Lbl_CompanyTitle.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_CompanyTitle.SetValue(Label.TextProperty, Connect.Resources.AppResources.companyname);
            MainGrid.Children.Add(Lbl_CompanyTitle);
            
            Lbl_CompanyValue.SetValue(Grid.RowProperty, 2);
            Lbl_CompanyValue.SetValue(Grid.ColumnProperty, 0);
            Lbl_CompanyValue.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_CompanyValue);
            
            Ln_Company.SetValue(Grid.RowProperty, 3);
            Ln_Company.SetValue(Grid.ColumnProperty, 0);
            Ln_Company.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Company.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Company);
            
            Lbl_EmailTitle.SetValue(Grid.RowProperty, 4);
            Lbl_EmailTitle.SetValue(Grid.ColumnProperty, 0);
            Lbl_EmailTitle.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_EmailTitle.SetValue(Label.TextProperty, Connect.Resources.AppResources.emailplaceholder);
            MainGrid.Children.Add(Lbl_EmailTitle);
            
            Lbl_EmailValue.SetValue(Grid.RowProperty, 5);
            Lbl_EmailValue.SetValue(Grid.ColumnProperty, 0);
            Lbl_EmailValue.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_EmailValue);
            
            Btn_Email.SetValue(Grid.RowProperty, 4);
            Btn_Email.SetValue(Grid.RowSpanProperty, 2);
            Btn_Email.SetValue(Grid.ColumnProperty, 1);
            Btn_Email.Clicked += new System.EventHandler(this.Btn_Email_Clicked);
            Btn_Email.Style = (Style)StaticResource("ProfileItemButton");
            Btn_Email.SetValue(Button.TextProperty, Connect.Resources.AppResources.emailplaceholder);
            MainGrid.Children.Add(Btn_Email);
            
            Ln_Email.SetValue(Grid.RowProperty, 6);
            Ln_Email.SetValue(Grid.ColumnProperty, 0);
            Ln_Email.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Email.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Email);
            
            Lbl_Mobile1Title.SetValue(Grid.RowProperty, 7);
            Lbl_Mobile1Title.SetValue(Grid.ColumnProperty, 0);
            Lbl_Mobile1Title.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_Mobile1Title.SetValue(Label.TextProperty, Connect.Resources.AppResources.mobile1);
            MainGrid.Children.Add(Lbl_Mobile1Title);
            
            Lbl_Mobile1Value.SetValue(Grid.RowProperty, 8);
            Lbl_Mobile1Value.SetValue(Grid.ColumnProperty, 0);
            Lbl_Mobile1Value.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_Mobile1Value);
            
            Btn_Mobile1.SetValue(Grid.RowProperty, 7);
            Btn_Mobile1.SetValue(Grid.RowSpanProperty, 2);
            Btn_Mobile1.SetValue(Grid.ColumnProperty, 1);
            Btn_Mobile1.Clicked += new System.EventHandler(this.Btn_Mobile1_Clicked);
            Btn_Mobile1.Style = (Style)StaticResource("ProfileItemButton");
            Btn_Mobile1.SetValue(Button.TextProperty, Connect.Resources.AppResources.call);
            MainGrid.Children.Add(Btn_Mobile1);
            
            Ln_Mobile1.SetValue(Grid.RowProperty, 9);
            Ln_Mobile1.SetValue(Grid.ColumnProperty, 0);
            Ln_Mobile1.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Mobile1.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Mobile1);
            
            Lbl_Mobile2title.SetValue(Grid.RowProperty, 10);
            Lbl_Mobile2title.SetValue(Grid.ColumnProperty, 0);
            Lbl_Mobile2title.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_Mobile2title.SetValue(Label.TextProperty, Connect.Resources.AppResources.mobile2);
            MainGrid.Children.Add(Lbl_Mobile2title);
            
            Lbl_Mobile2Value.SetValue(Grid.RowProperty, 11);
            Lbl_Mobile2Value.SetValue(Grid.ColumnProperty, 0);
            Lbl_Mobile2Value.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_Mobile2Value);
            
            Btn_Mobile2.SetValue(Grid.RowProperty, 10);
            Btn_Mobile2.SetValue(Grid.RowSpanProperty, 2);
            Btn_Mobile2.SetValue(Grid.ColumnProperty, 1);
            Btn_Mobile2.Clicked += new System.EventHandler(this.Btn_Mobile2_Clicked);
            Btn_Mobile2.Style = (Style)StaticResource("ProfileItemButton");
            Btn_Mobile2.SetValue(Button.TextProperty, Connect.Resources.AppResources.call);
            MainGrid.Children.Add(Btn_Mobile2);
            
            Ln_Mobile2.SetValue(Grid.RowProperty, 12);
            Ln_Mobile2.SetValue(Grid.ColumnProperty, 0);
            Ln_Mobile2.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Mobile2.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Mobile2);
            
            Lbl_AddressTitle.SetValue(Grid.RowProperty, 13);
            Lbl_AddressTitle.SetValue(Grid.ColumnProperty, 0);
            Lbl_AddressTitle.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_AddressTitle.SetValue(Label.TextProperty, Connect.Resources.AppResources.address);
            MainGrid.Children.Add(Lbl_AddressTitle);
            
            Lbl_AddressValue.SetValue(Grid.RowProperty, 14);
            Lbl_AddressValue.SetValue(Grid.ColumnProperty, 0);
            Lbl_AddressValue.SetValue(Grid.ColumnSpanProperty, 2);
            Lbl_AddressValue.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_AddressValue);
            
            Ln_Address.SetValue(Grid.RowProperty, 15);
            Ln_Address.SetValue(Grid.ColumnProperty, 0);
            Ln_Address.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Address.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Address);
            
            Lbl_WebsiteTitle.SetValue(Grid.RowProperty, 16);
            Lbl_WebsiteTitle.SetValue(Grid.ColumnProperty, 0);
            Lbl_WebsiteTitle.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_WebsiteTitle.SetValue(Label.TextProperty, Connect.Resources.AppResources.website);
            MainGrid.Children.Add(Lbl_WebsiteTitle);
            
            Lbl_WebsiteValue.SetValue(Grid.RowProperty, 17);
            Lbl_WebsiteValue.SetValue(Grid.ColumnProperty, 0);
            Lbl_WebsiteValue.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_WebsiteValue);
            
            Btn_Website.SetValue(Grid.RowProperty, 16);
            Btn_Website.SetValue(Grid.RowSpanProperty, 2);
            Btn_Website.SetValue(Grid.ColumnProperty, 1);
            Btn_Website.Clicked += new System.EventHandler(this.Btn_Website_Clicked);
            Btn_Website.Style = (Style)StaticResource("ProfileItemButton");
            Btn_Website.SetValue(Button.TextProperty, Connect.Resources.AppResources.visit);
            MainGrid.Children.Add(Btn_Website);
            
            Ln_Website.SetValue(Grid.RowProperty, 18);
            Ln_Website.SetValue(Grid.ColumnProperty, 0);
            Ln_Website.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_Website.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_Website);
            
            LV_Extras.SetValue(Grid.RowProperty, 19);
            LV_Extras.SetValue(Grid.ColumnProperty, 0);
            LV_Extras.SetValue(Grid.ColumnSpanProperty, 2);
            LV_Extras.SetValue(VisualElement.BackgroundColorProperty, Color.Transparent);
            LV_Extras.SetValue(ListView.HasUnevenRowsProperty, true);
            LV_Extras.ItemSelected += new System.EventHandler<SelectedItemChangedEventArgs>(this.LV_Extras_ItemSelected);
            LV_Extras.SetValue(ListView.SeparatorVisibilityProperty, SeparatorVisibility.None);
            DataTemplate extrasTemplate = new DataTemplate();
            ContactPage.ExtrasTemplateLoader extrasTemplateLoader = new ContactPage.ExtrasTemplateLoader();
            extrasTemplateLoader.parentValues = new object[] {
                    extrasTemplate,
                    LV_Extras,
                    MainGrid,
                    scroll,
                    BodyStack,
                    PageStack,
                    this};
            extrasTemplateLoader.root = this;
            ((Xamarin.Forms.Internals.IDataTemplate)extrasTemplate).LoadTemplate = new System.Func<object>(extrasTemplateLoader.LoadDataTemplate);
            LV_Extras.SetValue(ItemsView<Cell>.ItemTemplateProperty, extrasTemplate);
            MainGrid.Children.Add(LV_Extras);
            
            Ln_OverView.SetValue(Grid.RowProperty, 20);
            Ln_OverView.SetValue(Grid.ColumnProperty, 0);
            Ln_OverView.SetValue(Grid.ColumnSpanProperty, 2);
            Ln_OverView.Style = (Style)StaticResource("ProfileItemLine");
            MainGrid.Children.Add(Ln_OverView);
            
            Lbl_OverViewTitle.SetValue(Grid.RowProperty, 21);
            Lbl_OverViewTitle.SetValue(Grid.ColumnProperty, 0);
            Lbl_OverViewTitle.SetValue(Grid.ColumnSpanProperty, 2);
            Lbl_OverViewTitle.Style = (Style)StaticResource("ProfileItemTitle");
            Lbl_OverViewTitle.SetValue(Label.TextProperty, Connect.Resources.AppResources.overview);
            MainGrid.Children.Add(Lbl_OverViewTitle);
            
            Lbl_OverViewValue.SetValue(Grid.RowProperty, 22);
            Lbl_OverViewValue.SetValue(Grid.ColumnProperty, 0);
            Lbl_OverViewValue.SetValue(Grid.ColumnSpanProperty, 2);
            Lbl_OverViewValue.SetValue(VisualElement.HeightRequestProperty, 180D);
            Lbl_OverViewValue.SetValue(Label.LineBreakModeProperty, LineBreakMode.WordWrap);
            Lbl_OverViewValue.Style = (Style)StaticResource("ProfileItemValue");
            MainGrid.Children.Add(Lbl_OverViewValue);
            
            // The fields start hidden; ShowFields and ShowFieldsManual show the filled ones.
            foreach (View field in new View[] { Lbl_CompanyTitle, Lbl_CompanyValue, Ln_Company, Lbl_EmailTitle, Lbl_EmailValue, Btn_Email, Ln_Email,
                Lbl_Mobile1Title, Lbl_Mobile1Value, Btn_Mobile1, Ln_Mobile1, Lbl_Mobile2title, Lbl_Mobile2Value, Btn_Mobile2, Ln_Mobile2,
                Lbl_AddressTitle, Lbl_AddressValue, Ln_Address, Lbl_WebsiteTitle, Lbl_WebsiteValue, Btn_Website, Ln_Website, Ln_OverView, Lbl_OverViewTitle, Lbl_OverViewValue })
                field.IsVisible = false;
            scroll.Content = MainGrid;
            BodyStack.Children.Add(scroll);
            PageStack.Children.Add(BodyStack);
            
            myAds.SetValue(VisualElement.HeightRequestProperty, 50D);
            myAds.SetValue(View.VerticalOptionsProperty, LayoutOptions.EndAndExpand);
            string adsId = null;
            switch (Device.RuntimePlatform) {
                case Device.Android:
                    adsId = "YOUR_ANDROID_AD_UNIT_ID";
                    break;
                case Device.iOS:
                    adsId = "YOUR_IOS_AD_UNIT_ID";
                    break;
            }
            myAds.SetValue(MarcTron.Plugin.Controls.MTAdView.AdsIdProperty, adsId);
            PageStack.Children.Add(myAds);
            
            this.SetValue(ContentPage.ContentProperty, PageStack);
        }
    }
}
