// The stand-in phone for running the Connect app here: the console loop over PhoneHost.
// dotnet run --project stubs/Phone -- [--data DIR] [--api URL] [--platform Android|iOS] [--offline] [--deny-permissions] [--location LAT,LONG]
using System;
using System.Globalization;

namespace Connect.Phone
{
    static class Program
    {
        static int Main(string[] args)
        {
            string data = "phone-data", api = null, platform = "Android";
            var offline = false;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--data": data = args[++i]; break;
                    case "--api": api = args[++i]; break;
                    case "--platform": platform = args[++i]; break;
                    case "--offline": offline = true; break;
                    case "--deny-permissions": Xamarin.Essentials.Permissions.Answer = Xamarin.Essentials.PermissionStatus.Denied; break;
                    case "--location":
                        var at = args[++i].Split(',');
                        Xamarin.Essentials.Geolocation.Position = new Xamarin.Essentials.Location(
                            double.Parse(at[0], CultureInfo.InvariantCulture), double.Parse(at[1], CultureInfo.InvariantCulture));
                        break;
                    default:
                        Console.Error.WriteLine("usage: Phone [--data DIR] [--api URL] [--platform Android|iOS] [--offline] [--deny-permissions] [--location LAT,LONG]");
                        return 2;
                }
            }
            var output = Console.Out;
            using (var phone = new PhoneHost())
            {
                output.WriteLine(phone.Start(data, api, platform, offline));
                string line;
                while (!phone.Quit && (line = Console.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                        continue;
                    output.WriteLine("> " + line);
                    output.WriteLine(phone.Do(line));
                }
            }
            return 0;
        }
    }
}
