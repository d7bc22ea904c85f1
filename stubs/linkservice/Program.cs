// Starts the stand-in link service (service.cs):
//   linkservice.exe --port 8090 --user NAME --pass WORD --files FOLDER [--rate BYTES/S] [--cache SECONDS] [--version N]
using System;
using System.Collections.Generic;
using System.Threading;

namespace linkservice
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                options[args[i].TrimStart('-')] = args[i + 1];
            }
            string value(string name, string standard) => options.TryGetValue(name, out string v) ? v : standard;
            service s = new service(int.Parse(value("port", "8090")), value("user", "demo"), value("pass", "demo"), value("files", "."),
                int.Parse(value("rate", "0")), int.Parse(value("cache", "0")), value("version", null));
            s.start();
            Console.WriteLine("Stand-in link service on " + s.url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
