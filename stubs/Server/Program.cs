// The stand-in servers on their own: dotnet run --project stubs/Server -- [--urls http://127.0.0.1:PORT] [--data DIR]
// [--fail-once PATH] [--airport]
using System;
using System.Threading;

namespace StandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            string url = Option(args, "--urls"), data = Option(args, "--data");
            using (StandInServer server = StandInServer.Start(url, data))
            {
                if (Option(args, "--fail-once") != null) server.FailOnce(Option(args, "--fail-once"));
                server.Airport = Array.IndexOf(args, "--airport") >= 0;
                Console.WriteLine("Stand-in server listening on " + server.Url);
                var quit = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) =>
                {
                    e.Cancel = true;
                    quit.Set();
                };
                quit.WaitOne();
            }
        }

        static string Option(string[] args, string name)
        {
            int i = Array.IndexOf(args, name);
            return i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
        }
    }
}
