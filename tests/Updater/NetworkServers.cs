/*
 * Starts a real FTP server or a WebDAV-enabled HTTP server as a child process for the network
 * tests. Ftp and Http each hand a program, its arguments and config file templates to Start. Start
 * fills the {DIR}, {ROOT} and {PORT} placeholders with a new config folder, a new served folder
 * and a free loopback port, writes the files and sets their permissions. The constructor then
 * launches the process and polls the port until it accepts a connection, and Dispose kills the
 * process if it is still running.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Tests.Updater
{
    /// <summary>
    /// A Debian server (ProFTPD for FTP, lighttpd with WebDAV for HTTP) run in the foreground on a
    /// free port of 127.0.0.1, serving a new folder to the user "tester" with the password "secret".
    /// .ci/run installs the packages.
    /// </summary>
    public sealed class NetworkServer : IDisposable
    {
        /// <summary>
        /// Every server accepts these credentials, and the tests copy them into their connection
        /// settings.
        /// </summary>
        public const string UserName = "tester", Password = "secret";
        /// <summary>
        /// The served root, which every account may write to.
        /// </summary>
        public readonly string Folder;
        public readonly int Port;
        private readonly Process process;

        /// <summary>ProFTPD with one user from its own password file (an MD5-crypt hash of "secret").</summary>
        public static NetworkServer Ftp()
        {
            // Run as root, the server serves as "nobody", so a file's permissions can refuse it.
            string uid = StatusId("Uid:"), gid = StatusId("Gid:");
            if (uid == "0")
                uid = gid = "65534";
            // -n keeps ProFTPD in the foreground, and DefaultRoot ~ confines the user to its home,
            // which the password file sets to the served root; AllowOverwrite lets an upload
            // replace an existing file.
            return Start("/usr/sbin/proftpd", "-n -q -c {DIR}/proftpd.conf",
                "proftpd.conf", "ServerType standalone\nDefaultAddress 127.0.0.1\nSocketBindTight on\nPort {PORT}\nUseIPv6 off\n"
                + "PidFile {DIR}/pid\nScoreboardFile {DIR}/scoreboard\nDelayTable none\nDelayEngine off\nWtmpLog off\nTransferLog none\n"
                + "SystemLog {DIR}/log\nUseReverseDNS off\nAuthOrder mod_auth_file.c\nAuthUserFile {DIR}/passwd\nRequireValidShell off\nDefaultRoot ~\nAllowOverwrite on\n",
                "passwd", UserName + ":$1$h9salt$5XMkHlnE.cs2JfIdEXjbI.:" + uid + ":" + gid + "::{ROOT}:/bin/sh\n");
        }

        /// <summary>lighttpd with WebDAV on, every path behind basic authentication.</summary>
        public static NetworkServer Http()
        {
            // -D keeps lighttpd in the foreground, and the users file holds the plain-text
            // password that the plain auth backend reads.
            return Start("/usr/sbin/lighttpd", "-D -f {DIR}/lighttpd.conf",
                "lighttpd.conf", "server.document-root = \"{ROOT}\"\nserver.bind = \"127.0.0.1\"\nserver.port = {PORT}\nserver.errorlog = \"{DIR}/log\"\n"
                + "server.modules = (\"mod_auth\", \"mod_authn_file\", \"mod_webdav\")\nwebdav.activate = \"enable\"\nwebdav.is-readonly = \"disable\"\n"
                + "auth.backend = \"plain\"\nauth.backend.plain.userfile = \"{DIR}/users\"\n"
                + "auth.require = (\"/\" => (\"method\" => \"basic\", \"realm\" => \"repository\", \"require\" => \"valid-user\"))\n",
                "users", UserName + ":" + Password + "\n");
        }

        /// <summary>Writes the named files (only their owner may read them) and starts the program on them.</summary>
        private static NetworkServer Start(string program, string arguments, params string[] namesAndTexts)
        {
            // Each server gets two fresh folders: one for its config files, named after the
            // program, and one that it serves.
            string config = UpdaterSandbox.NewFolder(Path.GetFileName(program)), root = UpdaterSandbox.NewFolder("served");
            int port = FreePort();
            // Placeholders are replaced in both the file texts and the arguments, so the config
            // points to its own folder, root and port.
            Func<string, string> fill = text => text.Replace("{DIR}", config).Replace("{ROOT}", root).Replace("{PORT}", port.ToString());
            // namesAndTexts alternates a file name with its content, so the loop steps by two.
            for (int i = 0; i < namesAndTexts.Length; i += 2)
                File.WriteAllText(Path.Combine(config, namesAndTexts[i]), fill(namesAndTexts[i + 1]));
            // chmod 600 leaves the config and password files readable only by their owner; waiting
            // ensures the permissions are set before the server starts.
            Process.Start("chmod", "600 " + string.Join(" ", Directory.GetFiles(config))).WaitForExit();
            // The served root is opened to everyone, so the server can write there whichever
            // account it runs as.
            Process.Start("chmod", "777 " + root).WaitForExit();
            return new NetworkServer(root, port, program, fill(arguments));
        }

        private NetworkServer(string root, int port, string program, string arguments)
        {
            Folder = root;
            Port = port;
            // Output is redirected so it can be quoted in the start-up error.
            process = Process.Start(new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true });
            // Polls every 100 ms and throws if the process exits or more than about ten seconds
            // pass without the port answering.
            for (int waited = 0; !Answers(); waited += 100)
            {
                if (process.HasExited || waited > 10000)
                    throw new InvalidOperationException(program + " did not start: " + process.StandardError.ReadToEnd() + process.StandardOutput.ReadToEnd());
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Returns true once a TCP connection to the port succeeds and false on a socket error.
        /// </summary>
        private bool Answers()
        {
            try
            {
                using (var client = new TcpClient())
                {
                    client.Connect(IPAddress.Loopback, Port);
                    return true;
                }
            }
            catch (SocketException)
            {
                return false;
            }
        }

        /// <summary>
        /// Binding port 0 makes the system pick a free loopback port; the listener is stopped again
        /// so a server can bind that number.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// Returns the first tab-separated field after a label such as Uid: in this process's
        /// status file, which is the real id.
        /// </summary>
        private static string StatusId(string field)
        {
            return File.ReadAllLines("/proc/self/status").First(line => line.StartsWith(field)).Split('\t')[1];
        }

        /// <summary>
        /// Kills the process only if it is still running, then waits up to five seconds for it to
        /// end.
        /// </summary>
        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
                process.WaitForExit(5000);
            }
        }
    }
}
