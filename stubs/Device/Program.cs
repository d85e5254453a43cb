// The stand-in phone's console: starts the phone (Phone.Start) and passes it the user's inputs, one a
// line from stdin (typed, or from a file or pipe), printing the screen after each.
using System;
using VelriBex.StandInPhone;

static class Program
{
    const string Usage = @"Stand-in phone for the app.
  dotnet run --project stubs/Device [-- --data <folder>] [--offline] [--platform Android|iOS] [--apps fb,twitter,...]
  (or env VELRIBEX_PHONE_DATA, VELRIBEX_PHONE_OFFLINE=1, VELRIBEX_PHONE_PLATFORM=iOS)
Inputs, one a line:
  tap <text>             a button, tappable text or image, list row, tab, toolbar item or dialog button
  tap <text> img:<name>  the image inside the list row that holds that text
  type <field>=<text>    into the entry with that placeholder (or the label before it), or a dialog field
  back                   the hardware back key
  up                     the navigation bar's back arrow
  swipe left|right       the calendar carousel (left: next page)
  date <yyyy-mm-dd>      pick a date in the open (else the visible) date picker
  toggle <text>          the switch next to that text
  rotate                 turn the phone (portrait <-> landscape)
  push <gameId> <text>   open a push notification
  refresh                pull to refresh the visible list
  home                   the home key: the app goes to the background
  open                   the app's icon: the app comes back to the front
  network off|on         the phone loses or gets its network
  screen                 print the screen again
  quit                   leave the app and switch the phone off";

    static int Main(string[] args)
    {
        var options = new PhoneOptions
        {
            DataFolder = Environment.GetEnvironmentVariable("VELRIBEX_PHONE_DATA"),
            Offline = Environment.GetEnvironmentVariable("VELRIBEX_PHONE_OFFLINE") == "1",
            Platform = Environment.GetEnvironmentVariable("VELRIBEX_PHONE_PLATFORM") ?? "Android"
        };
        for (var i = 0; i < args.Length; i++)
        {
            switch (args[i])
            {
                case "--data" when i + 1 < args.Length:
                    options.DataFolder = args[++i];
                    break;
                case "--offline":
                    options.Offline = true;
                    break;
                case "--platform" when i + 1 < args.Length:
                    options.Platform = args[++i];
                    break;
                case "--apps" when i + 1 < args.Length:
                    options.Apps = args[++i].Split(',');
                    break;
                case "--ios":
                    options.Platform = "iOS";
                    break;
                default:
                    Console.Error.WriteLine(Usage);
                    return 2;
            }
        }

        var phone = Phone.Start(options);
        Console.WriteLine(phone.Screen);
        Console.WriteLine();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0)
                continue;
            if (Console.IsInputRedirected)
                Console.WriteLine("> " + line);
            if (line.Trim() == "help")
            {
                Console.WriteLine(Usage);
                continue;
            }
            Console.WriteLine(phone.Do(line));
            Console.WriteLine();
            if (line.Trim().Equals("quit", StringComparison.OrdinalIgnoreCase))
                return 0;
        }
        phone.Quit();
        return 0;
    }
}
