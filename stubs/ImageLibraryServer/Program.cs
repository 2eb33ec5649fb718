// Start of the image-library web API stand-in (see Server.cs):
//   ImageLibraryServer.exe PORT FOLDER USER PASSWORD KEY SECRET [STOCKFOLDER]
using System;
using System.Threading;

namespace ImageLibraryServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 6)
            {
                Console.Error.WriteLine("usage: ImageLibraryServer.exe PORT FOLDER USER PASSWORD KEY SECRET [STOCKFOLDER]");
                return 2;
            }

            var server = new Server(int.Parse(args[0]), args[1], args[2], args[3], args[4], args[5], args.Length > 6 ? args[6] : null);
            server.Start();
            Console.WriteLine("Image library API on " + server.BaseUrl);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
