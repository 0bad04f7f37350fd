// Stand-in for Xamarin.Essentials (whose served build throws off a device), for running the app
// on the stand-in phone: the phone's permission prompt, answered by the phone's user.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        /// <summary>The phone's answer to each prompt; the stand-in phone's --deny-permissions refuses them.</summary>
        public static PermissionStatus Answer { get; set; } = PermissionStatus.Granted;

        public abstract class BasePermission { }

        public class ContactsRead : BasePermission { }

        public class ContactsWrite : BasePermission { }

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            Console.WriteLine("[permission] " + typeof(TPermission).Name + ": " + Answer);
            return Task.FromResult(Answer);
        }
    }
}
