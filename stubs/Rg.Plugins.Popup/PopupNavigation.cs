// Stand-in for Rg.Plugins.Popup, for running on the stand-in phone: keeps the stack of open
// popups, which the phone prints above the page on screen.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> stack = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => stack;

        public Task PushAsync(PopupPage page)
        {
            // A popup navigates on the app's pages: its Navigation reaches the main page's.
            page.Parent = Application.Current?.MainPage;
            stack.Add(page);
            return Task.CompletedTask;
        }

        public Task PopAsync()
        {
            if (stack.Count == 0)
                throw new InvalidOperationException("No popup page to pop.");
            stack.RemoveAt(stack.Count - 1);
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    // Imported by the app (Setting.Layout) though nothing in it is used.
    static class NamespaceMarker
    {
    }
}
