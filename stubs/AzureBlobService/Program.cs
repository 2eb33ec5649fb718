/*
 * Starts the blob service from its four arguments and blocks until the process ends.
 */
using System;
using System.Threading;

namespace AzureBlobService
{
    public static class Program
    {
        /// <summary>AzureBlobService.exe ADDRESS FOLDER ACCOUNT KEY - serves until it is stopped.</summary>
        public static void Main(string[] args)
        {
            if (args.Length != 4)
            {
                Console.WriteLine("usage: AzureBlobService.exe net.tcp://127.0.0.1:PORT/BlobService FOLDER ACCOUNT KEY");
                Environment.Exit(1);
            }
            using (BlobService.Start(args[0], args[1], args[2], args[3]))
            {
                Console.WriteLine("Blob service at " + args[0] + " over " + args[1]);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
