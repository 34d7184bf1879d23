// The start's command line (stubs/Device): starts the app through DeviceHost, prints its screen, and
// reads commands from standard input, printing the screen again after each. A thin loop: what each
// command does is DeviceHost's.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Zennorio.Device
{
    internal static class Program
    {
        private const string Usage =
@"Zennorio device: starts the app as Android would and shows its screen as text.

usage: dotnet run --project stubs/Device [-- OPTIONS]
  --no-server     don't start the game-server stand-in (stubs/Server) in this process
  --server URL    the game server's address (default: the setting ZENNORIO_SERVER,
                  else http://127.0.0.1:5080/); the stand-in is started there
  --data DIR      the app's data folder (default: the setting ZENNORIO_DATA,
                  else <temp>/zennorio-device/data)
  --settle MS     after a command, run the app's main thread until nothing has run
                  on it for MS milliseconds (default 200; at most 1 s)
  --log           print the app's log (Android.Util.Log) and full crash reports
                  to standard error

";

        private const string Commands =
@"commands (one a line; the screen is printed again after each):
  tap N [X Y]           tap element #N (a touch view at X,Y dp inside it; default: its middle)
  type N TEXT           type TEXT (the rest of the line; surrounding quotes are dropped) into
                        entry #N and press done (a slider or stepper takes a number)
  swipe N X1 Y1 X2 Y2 [MS]  drag a finger across touch view #N (default 300 ms)
  back                  press the back key
  gps LAT LON           move the device to LAT,LON (degrees)
  push KEY=VALUE ...    deliver a push message with that data; @title=TEXT and @body=TEXT
                        give its notification part; quote values with spaces (""a b"")
  wait MS               let MS milliseconds pass (timers, animations and alarms run)
  sleep                 send the app to the background (OnPause, OnStop: the app's OnSleep)
  resume                bring it back (OnStart, OnResume: the app's OnResume)
  screen                print the screen again
  help                  print this text
  quit                  close the app (OnPause, OnStop, OnDestroy) and end
";

        private static int Main(string[] args)
        {
            var options = new DeviceOptions();
            var log = false;
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--no-server":
                        options.StartServer = false;
                        break;
                    case "--server" when i + 1 < args.Length:
                        options.ServerAddress = args[++i];
                        break;
                    case "--data" when i + 1 < args.Length:
                        options.DataDir = args[++i];
                        break;
                    case "--settle" when i + 1 < args.Length && int.TryParse(args[i + 1], out var settle):
                        options.SettleQuiet = TimeSpan.FromMilliseconds(settle);
                        i++;
                        break;
                    case "--log":
                        log = true;
                        break;
                    case "-h":
                    case "--help":
                        Console.Write(Usage + Commands);
                        return 0;
                    default:
                        Console.Error.Write("unknown option: " + args[i] + "\n\n" + Usage);
                        return 2;
                }
            }
            if (log)
            {
                Trace.Listeners.Add(new TextWriterTraceListener(Console.Error));
                Trace.AutoFlush = true;
            }

            using var host = new DeviceHost(options);
            var reported = 0;
            try
            {
                host.Start();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("the app did not start: " + (log ? e.ToString() : e.GetType().Name + ": " + e.Message));
                return 1;
            }
            reported = Report(host, reported, log);
            Console.Write(host.Screen);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0)
                {
                    continue;
                }
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                var words = Words(line);
                var verb = words[0].ToLowerInvariant();
                try
                {
                    switch (verb)
                    {
                        case "tap" when words.Count == 2 || words.Count == 4:
                            host.Tap(Int(words[1]), words.Count == 4 ? Real(words[2]) : (double?)null, words.Count == 4 ? Real(words[3]) : (double?)null);
                            break;
                        case "type" when words.Count >= 2:
                            host.Type(Int(words[1]), Unquoted(Rest(line, 2)));
                            break;
                        case "swipe" when words.Count == 6 || words.Count == 7:
                            host.Swipe(Int(words[1]), Real(words[2]), Real(words[3]), Real(words[4]), Real(words[5]), words.Count == 7 ? Int(words[6]) : 300);
                            break;
                        case "back" when words.Count == 1:
                            host.Back();
                            break;
                        case "gps" when words.Count == 3:
                            host.Gps(Real(words[1]), Real(words[2]));
                            break;
                        case "push" when words.Count >= 2:
                            Push(host, words.Skip(1));
                            break;
                        case "wait" when words.Count == 2:
                            host.Wait(Int(words[1]));
                            break;
                        case "sleep" when words.Count == 1:
                            host.Sleep();
                            break;
                        case "resume" when words.Count == 1:
                            host.Resume();
                            break;
                        case "screen" when words.Count == 1:
                            break;
                        case "help":
                            Console.Write(Commands);
                            continue;
                        case "quit":
                        case "exit":
                            host.Stop();
                            Report(host, reported, log);
                            return 0;
                        default:
                            Console.Error.WriteLine("!! not a command: " + line + " (help lists them)");
                            continue;
                    }
                }
                catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is FormatException || e is OverflowException)
                {
                    Console.Error.WriteLine("!! " + e.Message);
                }
                reported = Report(host, reported, log);
                Console.Write(host.Screen);
                if (host.State == AppState.Ended)
                {
                    return 0;
                }
            }
            host.Stop();
            Report(host, reported, log);
            return 0;
        }

        /// <summary>push KEY=VALUE ...: the data, and @title / @body for the notification part.</summary>
        private static void Push(DeviceHost host, IEnumerable<string> pairs)
        {
            var data = new Dictionary<string, string>();
            string title = null;
            string body = null;
            foreach (var pair in pairs)
            {
                var equals = pair.IndexOf('=');
                if (equals <= 0)
                {
                    throw new FormatException("push takes KEY=VALUE pairs, not " + pair);
                }
                var key = pair.Substring(0, equals);
                var value = pair.Substring(equals + 1);
                if (key == "@title")
                {
                    title = value;
                }
                else if (key == "@body")
                {
                    body = value;
                }
                else
                {
                    data[key] = value;
                }
            }
            if (!host.Push(data, title, body))
            {
                Console.Error.WriteLine("!! no messaging service of the app took the message");
            }
        }

        /// <summary>Prints what the app threw since the last report; returns how many are reported.</summary>
        private static int Report(DeviceHost host, int reported, bool full)
        {
            var crashes = host.Crashes;
            foreach (var crash in crashes.Skip(reported))
            {
                Console.Error.WriteLine("!! the app threw: " + (full ? crash.ToString() : crash.GetType().Name + ": " + crash.Message));
            }
            if (host.ProcessKilled)
            {
                Console.Error.WriteLine("(the app ended its process)");
            }
            return crashes.Count;
        }

        /// <summary>The words of a command line; double quotes keep spaces in a word.</summary>
        private static List<string> Words(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            var quoted = false;
            var any = false;
            foreach (var c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                        any = false;
                    }
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        /// <summary>The line after its first count words, as typed.</summary>
        private static string Rest(string line, int count)
        {
            var index = 0;
            for (var word = 0; word < count; word++)
            {
                while (index < line.Length && char.IsWhiteSpace(line[index]))
                {
                    index++;
                }
                while (index < line.Length && !char.IsWhiteSpace(line[index]))
                {
                    index++;
                }
            }
            return index < line.Length ? line.Substring(index + 1) : string.Empty;
        }

        /// <summary>The text without one pair of surrounding double quotes.</summary>
        private static string Unquoted(string text) =>
            text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"' ? text.Substring(1, text.Length - 2) : text;

        private static int Int(string word) => int.Parse(word.TrimStart('#'), NumberStyles.Integer, CultureInfo.InvariantCulture);

        private static double Real(string word) => double.Parse(word, NumberStyles.Float, CultureInfo.InvariantCulture);
    }
}
