// Console start of the recorder stand-in (see NvrServer.cs):
//   dotnet run --project stubs/Nvr -- [PORT [USER [PASSWORD]]] [--outputs HDMI1,VGA1]
//     [--layouts 1,4,9,16] [--intervals 0,5,10,30] [--channels 32] [--windows 16]
using System;
using System.Linq;
using System.Threading;

namespace Nvr
{
    static class Program
    {
        static void Main(string[] args)
        {
            NvrSettings settings = new NvrSettings();
            int port = 8099;
            int plain = 0;
            for (int i = 0; i < args.Length; i++)
            {
                string option = args[i];
                string value = i + 1 < args.Length ? args[i + 1] : string.Empty;
                switch (option)
                {
                    case "--outputs": settings.Outputs = value.Split(',').ToList(); i++; break;
                    case "--layouts": settings.Layouts = value.Split(',').Select(int.Parse).ToList(); i++; break;
                    case "--intervals": settings.Intervals = value.Split(',').Select(int.Parse).ToList(); i++; break;
                    case "--channels": settings.MaxChannel = int.Parse(value); i++; break;
                    case "--windows": settings.Windows = int.Parse(value); i++; break;
                    default:
                        if (plain == 0) port = int.Parse(option);
                        else if (plain == 1) settings.User = option;
                        else settings.Password = option;
                        plain++;
                        break;
                }
            }
            if (new[] { settings.Outputs.Count, settings.Layouts.Count, settings.Intervals.Count }.Max() > 10)
            {
                Console.Error.WriteLine("At most 10 outputs, layouts and intervals: the NVR module shows 10 of each.");
                return;
            }
            NvrServer server = new NvrServer(settings);
            server.Start(port);
            Console.WriteLine("Recorder stand-in on http://127.0.0.1:{0}/ user '{1}': outputs {2}, layouts {3}, intervals {4}, channels 1-{5}, {6} windows",
                port, settings.User, string.Join(",", settings.Outputs), string.Join(",", settings.Layouts),
                string.Join(",", settings.Intervals), settings.MaxChannel, settings.Windows);
            Console.WriteLine("Ctrl+C stops it.");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
