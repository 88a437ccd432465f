// Stand-in of the publisher's web services, run by hand: dotnet run --project stubs/ShopServer -- --port 8765 --zips <folder> --user name:password
using System;
using System.Threading;

internal static class ShopServerProgram
{
    static int Main(string[] args)
    {
        int port = 8765;
        string zips = ".";
        var users = new System.Collections.Generic.List<string[]>();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string[] pair = args[i + 1].Split(new[] { ':' }, 2);
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--zips": zips = args[i + 1]; break;
                case "--user": if (pair.Length == 2) users.Add(pair); break;
                default: Console.Error.WriteLine("usage: --port N --zips <folder> --user name:password ..."); return 2;
            }
        }
        using (var server = new ShopServer(port, zips))
        {
            foreach (string[] u in users) server.AddAccount(u[0], u[1]);
            server.Start();
            Console.WriteLine("ShopServer on http://127.0.0.1:" + port + "/ serving zips from " + zips + " (Ctrl+C stops)");
            Thread.Sleep(Timeout.Infinite);
        }
        return 0;
    }
}
