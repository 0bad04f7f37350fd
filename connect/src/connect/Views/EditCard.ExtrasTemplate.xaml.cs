/*
 * Builds the item template for a list of card extras. Each item is a swipe view with a red
 * "Delete" action on its right, bound to the item's Id and wired to SwipeItem_Invoked. The swipe
 * view wraps a padded, theme-aware stack holding a bold Title label above a Value label.
 */
using System.Collections.Generic;
using Connect.Models;
using Xamarin.Forms;

namespace Connect.Views
{
    public partial class EditCard : ContentPage
    {
        /// <summary>
        /// Because the list is static, every EditCard instance shares it, and its contents outlive
        /// any single page.
        /// </summary>
        public static List<CardExtraModel> cardExtras = new List<CardExtraModel>();

        #region CV_Extras Item Template

        private DataTemplate CreateExtrasItemTemplate()
        {
            // The factory runs for each item that gets created, so each one gets its own swipe
            // item, event subscription and labels.
            return new DataTemplate(() =>
            {
                // The resources are looked up by key and cast directly, so a missing key throws
                // when an item is built.
                SwipeItem swipeItem = new SwipeItem()
                {
                    Text = "Delete",
                    BackgroundColor = (Color)Application.Current.Resources["ConnectRed"]
                };
                // The swiped item's Id goes with the swipe item as its CommandParameter, so the
                // Delete action knows which extra it belongs to.
                swipeItem.SetBinding(SwipeItem.CommandParameterProperty, new Binding
                {
                    Path = "Id"
                });
                swipeItem.Invoked += SwipeItem_Invoked;

                SwipeItems swipeItems = new SwipeItems
                {
                    swipeItem
                };

                // The right items appear when the user swipes from right to left.
                SwipeView swipeView = new SwipeView
                {
                    RightItems = swipeItems
                };

                #region Content StackLayout

                StackLayout stackLayout = new StackLayout
                {
                    Padding = (Thickness)Application.Current.Resources["M5"]
                };
                // Uses BackgroundColor in the light theme and BackgroundColorDark in the dark
                // theme, and changes over when the app theme changes.
                stackLayout.SetAppThemeColor(VisualElement.BackgroundColorProperty,
                    (Color)Application.Current.Resources["BackgroundColor"],
                    (Color)Application.Current.Resources["BackgroundColorDark"]);

                Label title = new Label { FontAttributes = FontAttributes.Bold };
                title.SetBinding(Label.TextProperty, new Binding
                {
                    Path = "Title"
                });
                stackLayout.Children.Add(title);

                Label value = new Label();
                value.SetBinding(Label.TextProperty, new Binding
                {
                    Path = "Value"
                });
                stackLayout.Children.Add(value);

                #endregion

                swipeView.Content = stackLayout;

                return swipeView;
            });
        }

        #endregion
    }
}
