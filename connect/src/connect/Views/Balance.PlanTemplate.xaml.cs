/*
 * Builds the item template for a list of plans, where each item becomes a padded stack holding a
 * shadow, an outline frame, an inner frame and a two-row label grid. The labels bind to the item's
 * PlanName, DiscountedCostView and OriginalCostView. Every style and the shadow set are fetched by
 * key through FindStaticResource, which checks the page's resources before the application's.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Connect.Views
{
    public partial class Balance : ContentPage
    {
        #region Datatemplate section
        /// <summary>
        /// Being expression-bodied, each read of this property returns a new DataTemplate, and its
        /// factory builds a fresh control tree for every item it creates.
        /// </summary>
        public DataTemplate BalanceCVDataTemplate => new DataTemplate(() =>
        {
            var planStack = new StackLayout() { Padding = new Thickness(0, 5, 7, 5) };

            Sharpnado.Shades.Shadows planShadow = new Sharpnado.Shades.Shadows
            {
                CornerRadius = 20,
                Shades = (System.Collections.Generic.IEnumerable<Sharpnado.Shades.Shade>)FindStaticResource("ShadowAccent")
            };

            Frame RenewFrameOutline = new Frame
            {
                Style = (Xamarin.Forms.Style)FindStaticResource("RenewFrameOutline")
            };

            Frame RenewFrame = new Frame
            {
                Style = (Xamarin.Forms.Style)FindStaticResource("RenewFrame")
            };

            Grid planGrid = new Grid
            {
                RowSpacing = 0
            };
            {
                Label Lbl_PlanName = new Label();

                // Row 0 spanning both columns puts the name above the two prices that share row 1.
                Lbl_PlanName.SetValue(Grid.RowProperty, 0);
                Lbl_PlanName.SetValue(Grid.ColumnProperty, 0);
                Lbl_PlanName.SetValue(Grid.ColumnSpanProperty, 2);

                Lbl_PlanName.Style = (Xamarin.Forms.Style)FindStaticResource("RenewText");

                Lbl_PlanName.SetBinding(Label.TextProperty, new Binding("PlanName"));

                planGrid.Children.Add(Lbl_PlanName);
            }
            {
                Label Lbl_DiscountedCost = new Label();

                Lbl_DiscountedCost.SetValue(Grid.RowProperty, 1);
                // Column 1 holds the discounted price and column 0 the original price.
                Lbl_DiscountedCost.SetValue(Grid.ColumnProperty, 1);

                Lbl_DiscountedCost.Style = (Xamarin.Forms.Style)FindStaticResource("RenewPrice");
                Lbl_DiscountedCost.SetBinding(Label.TextProperty,
                    new Binding("DiscountedCostView"));

                planGrid.Children.Add(Lbl_DiscountedCost);
            }
            {
                Label Lbl_OriginalCost = new Label();

                Lbl_OriginalCost.SetValue(Grid.RowProperty, 1);
                Lbl_OriginalCost.SetValue(Grid.ColumnProperty, 0);

                Lbl_OriginalCost.Style = (Xamarin.Forms.Style)FindStaticResource("RenewDiscount");
                Lbl_OriginalCost.SetBinding(Label.TextProperty, new Binding("OriginalCostView"));

                planGrid.Children.Add(Lbl_OriginalCost);
            }

            // Nesting runs grid, inner frame, outline frame, shadow, stack, so the shadow wraps
            // both frames.
            RenewFrame.Content = planGrid;

            RenewFrameOutline.Content = RenewFrame;

            planShadow.Content = RenewFrameOutline;

            planStack.Children.Add(planShadow);

            return planStack;
        });

        private object FindStaticResource(string key)
        {
            // A page-level key wins over an application key of the same name, so a RenewFrame
            // style in both resolves to the page's.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // Because lookup happens inside the factory, a missing key fails when an item is
            // created, not when the template is read.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
        #endregion
    }
}
