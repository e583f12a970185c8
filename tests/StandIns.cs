using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ikas_entegrasyon.Properties;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ikas_entegrasyon.Tests
{
    /// <summary>Starts the SQL Server and ikas stand-ins on free ports, with new data, and points the settings at them.</summary>
    public class StandIns : IDisposable
    {
        public static readonly string Root = FindRoot();
        /// <summary>
        /// A new GUID-named folder per fixture gives each test class its own database and ikas
        /// state.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "ikas_tests_" + Guid.NewGuid().ToString("N"));
        private readonly Process sqlServer, ikas;

        public StandIns()
        {
            Directory.CreateDirectory(folder);
            int sqlPort = FreePort(), ikasPort = FreePort();
            Settings.Default["baglanti"] = $"Data Source=127.0.0.1,{sqlPort};Initial Catalog=ERP;User ID=sa;Password=stand-in";
            Settings.Default["ikasApiUrl"] = $"http://127.0.0.1:{ikasPort}";
            JObject seed = JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs", "ikas", "ikas.json")));
            Settings.Default["clientId"] = (string)seed["clientId"];
            Settings.Default["clientSecret"] = (string)seed["clientSecret"];
            Settings.Default.accessToken = Settings.Default.refreshToken = "";
            sqlServer = Start("SqlServer", $"{sqlPort} \"{ErpDatabase}\" \"{Path.Combine(Root, "src", "sql", "vwkct_ikas_urunler.sql")}\" \"{Path.Combine(Root, "stubs", "SqlServer", "ornek_veri.sql")}\"", sqlPort);
            ikas = Start("ikas", $"{ikasPort} \"{IkasState}\"", ikasPort);
        }

        public string IkasState => Path.Combine(folder, "ikas.json");
        public string ErpDatabase => Path.Combine(folder, "erp.db");

        public JObject IkasStateJson() => JObject.Parse(File.ReadAllText(IkasState));

        /// <summary>
        /// Runs the built stub with dotnet and drains its output through an empty handler. It then
        /// tries a TCP connection every 100 ms up to 300 times, about 30 seconds, and returns once
        /// the port accepts.
        /// </summary>
        private static Process Start(string name, string arguments, int port)
        {
            string dll = Path.Combine(Root, "stubs", name, "bin", "Debug", "net10.0", name + ".dll");
            var process = Process.Start(new ProcessStartInfo("dotnet", $"\"{dll}\" {arguments}") { UseShellExecute = false, RedirectStandardOutput = true });
            process.OutputDataReceived += (s, e) => { };
            process.BeginOutputReadLine();
            for (int i = 0; i < 300; i++)
            {
                try { using (new TcpClient("127.0.0.1", port)) return process; }
                catch (SocketException) { Thread.Sleep(100); }
            }
            throw new Exception(name + " stand-in did not start");
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static string FindRoot()
        {
            // Walks up from the test binaries' folder until it finds one that contains "stubs".
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs"))) dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        /// <summary>
        /// Reads a private instance field by name; a wrong name makes GetField return null, which
        /// ends in a NullReferenceException.
        /// </summary>
        public static T Field<T>(object owner, string name)
            => (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);

        public void Dispose()
        {
            foreach (Process process in new[] { sqlServer, ikas })
                if (!process.HasExited) process.Kill();
        }
    }
}
