// Stand-in for Xamarin.Essentials (whose served build throws off a device), for running on the stand-in phone.
// What the phone would hand to another app (browser, mail, dialer, share sheet) is printed instead.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine("[browser] " + new Uri(uri).AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to)
        {
            Console.WriteLine("[email] to: " + string.Join(", ", to) + " | subject: " + subject + " | body: " + body);
            return Task.CompletedTask;
        }
    }

    public static class PhoneDialer
    {
        public static void Open(string number)
        {
            if (string.IsNullOrWhiteSpace(number))
                throw new ArgumentNullException(nameof(number));
            Console.WriteLine("[dial] " + number);
        }
    }

    public class ShareTextRequest
    {
        public string Text { get; set; }

        public string Title { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine("[share] " + request.Title + ": " + request.Text);
            return Task.CompletedTask;
        }
    }
}
