/*
 * Builds the item template for the Home page's card list, turning each bound item into a ViewCell
 * whose view nests a SwipeView, a Sharpnado shadow, a rounded Frame and a two-column Grid. The
 * grid shows a circular image, a bold name and a job title bound to the item's Img, UserName and
 * JobTitle properties. Swiping reveals a Delete action that passes the item's CardId to
 * SwipeItem_Invoked, defined elsewhere in the partial class. Colours, margins and shades come from
 * application resource keys, so each key must exist when a cell is created or the lookup and cast
 * fail.
 */
using Connect.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using Lottie.Forms;
using MarcTron.Plugin;
using MarcTron.Plugin.Controls;
using Plugin.FirebasePushNotification;
using Rg.Plugins.Popup.Services;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Connect.Views
{
    public partial class Home : ContentPage
    {
        #region Template_Loader
        private DataTemplate LoadDataTemplate()
        {
            // The factory runs for every cell the list creates, so each cell gets its own controls
            // and its own subscription to SwipeItem_Invoked.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();

                #region Swipe_View
                var swipeView = new SwipeView();
                var deleteSwipeitem = new SwipeItem();
                deleteSwipeitem.BackgroundColor = (Color)Application.Current.Resources["ConnectRed"];
                // The parameter is bound rather than set, so it follows the cell's binding context
                // and carries the CardId of whichever item the cell currently shows.
                deleteSwipeitem.SetBinding(SwipeItem.CommandParameterProperty, new Binding("CardId"));
                deleteSwipeitem.Invoked += SwipeItem_Invoked;
                deleteSwipeitem.Text = "Delete";

                var deleteSwipeitems = new SwipeItems();
                deleteSwipeitems.Add(deleteSwipeitem);
                // Using RightItems means the Delete action is revealed by swiping the card from
                // right to left.
                swipeView.RightItems = deleteSwipeitems;
                #endregion

                #region Shadow_Frame
                var shadow = new Sharpnado.Shades.Shadows();
                shadow.Margin = (Thickness)Application.Current.Resources["M10"];
                shadow.CornerRadius = 20;
                shadow.Shades = (IEnumerable<Sharpnado.Shades.Shade>)Application.Current.Resources["ShadowGray"];

                var mainBorder = new Frame();
                mainBorder.Padding = 8;
                mainBorder.SetAppThemeColor(VisualElement.BackgroundColorProperty, Color.White, (Color)Application.Current.Resources["Gray5"]);
                mainBorder.CornerRadius = 20;
                mainBorder.HasShadow = false;
                // The card is 70 units tall on iOS and 75 on other platforms.
                mainBorder.HeightRequest = Device.RuntimePlatform == Device.iOS ? 70 : 75;
                #endregion
                
                #region Designing
                var layout = new Grid();
                // The converters parse the same strings XAML would accept: column 0 sizes to the
                // image, and column 1 takes the remaining width.
                layout.ColumnDefinitions = (ColumnDefinitionCollection)new ColumnDefinitionCollectionTypeConverter().ConvertFromInvariantString("Auto, *");
                layout.RowDefinitions = (RowDefinitionCollection)new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("40, 30");
                layout.RowSpacing = 5;

                #region Image
                var img = new CircleImage();
                img.SetBinding(Xamarin.Forms.Image.SourceProperty, new Binding("Img"));
                img.Aspect = Aspect.AspectFill;
                img.HorizontalOptions = LayoutOptions.Start;
                img.VerticalOptions = LayoutOptions.Start;
                img.WidthRequest = Device.RuntimePlatform == Device.iOS ? 70 : 90;
                img.HeightRequest = Device.RuntimePlatform == Device.iOS ? 70 : 90;
                img.Margin = (Thickness)Application.Current.Resources["M0"];
                // This overload takes left, right, top and bottom with exclusive ends, so the
                // image spans column 0 only and rows 0 through 1.
                layout.Children.Add(img, 0, 1, 0, 2);        //Rows 0 and 1, Column = 0
        #endregion
        #region Username
                var titleLabel = new Label();
                titleLabel.Margin = (Thickness)Application.Current.Resources["M0_10_0_0"];
                titleLabel.FontAttributes = FontAttributes.Bold;
                titleLabel.FontSize = 22;
                titleLabel.SetBinding(Label.TextProperty, new Binding("UserName"));
                // The first colour applies in the light theme and the second in the dark theme.
                titleLabel.SetAppThemeColor(Label.TextColorProperty, (Color)Application.Current.Resources["Primary"], (Color)Application.Current.Resources["TextColorDark"]);
                layout.Children.Add(titleLabel, 1, 0);
                #endregion
                #region Job_Position
                var jobTitle = new Label();
                jobTitle.SetBinding(Label.TextProperty, new Binding("JobTitle"));
                // Row and column are set as attached properties here, so the plain Add call below
                // places the label at row 1, column 1, under the name.
                Grid.SetRow(jobTitle, 1);
                Grid.SetColumn(jobTitle, 1);
                jobTitle.FontSize = 18;
                jobTitle.TextColor = (Color)Application.Current.Resources["Accent"];
                layout.Children.Add(jobTitle);
                #endregion

                #endregion

                // Nesting from the inside out keeps the shadow attached to the card, so both slide
                // together when the SwipeView is swiped.
                mainBorder.Content = layout;
                shadow.Content = mainBorder;
                swipeView.Content = shadow;
                cell.View = swipeView;

                return cell;
            });
        }
        #endregion
    }
}
