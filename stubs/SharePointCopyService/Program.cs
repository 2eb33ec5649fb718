using System;
using System.Threading;

namespace SharePointCopyService
{
    public static class Program
    {
        /// <summary>SharePointCopyService.exe PORT FOLDER - serves until it is stopped.</summary>
        public static void Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: SharePointCopyService.exe PORT FOLDER");
                Environment.Exit(1);
            }
            using (CopyService.Start(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("Copy service at http://127.0.0.1:" + args[0] + "/_vti_bin/Copy.asmx over " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
