// Stand-in for the head-office /posapi HTTP server that CybeLix calls (the server is not in the tree).
using System;
using System.IO;

namespace PosApi
{
    class Program
    {
        /// <summary>
        /// PosApi.exe [--port 8090] [--seed seed.json] [--store store.json] [--appkey K] [--servicekey K]
        /// </summary>
        static int Main(string[] args)
        {
            int port = 8090;
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            string seed = Path.Combine(baseDir, "seed.json");
            string store = Path.Combine(baseDir, "store.json");
            string appKey = "", serviceKey = "";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--seed": seed = args[i + 1]; break;
                    case "--store": store = args[i + 1]; break;
                    case "--appkey": appKey = args[i + 1]; break;
                    case "--servicekey": serviceKey = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            if (!File.Exists(seed))
            {
                seed = Path.Combine(baseDir, "seed.example.json");
            }
            var server = new PosApiServer(new Seed(seed), new Store(store), appKey, serviceKey);
            server.Start("http://127.0.0.1:" + port + "/");
            Console.WriteLine("posapi stand-in on http://127.0.0.1:{0}/posapi/ (seed {1}, store {2}); Enter or Ctrl+C stops", port, seed, store);
            if (Console.In.Peek() == -1 && Console.IsInputRedirected)
            {
                System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            }
            Console.ReadLine();
            server.Stop();
            return 0;
        }
    }
}
