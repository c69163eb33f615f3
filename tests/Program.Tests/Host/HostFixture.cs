/*
 * Starts the main server program and the host under mono, captures both outputs into one buffer,
 * and gives tests HTTP helpers that return the status with the parsed JSON. The host runs from a
 * fresh copy of its build in a temp work folder, with UseWcf, the Sqlite path and
 * IsTestEnvironment rewritten in its config. Readiness is found by polling the buffer for "host
 * ready". Tests run one at a time, and every class in the "host" collection shares one fixture, so
 * data changes persist between tests. Dispose kills both processes and deletes the work folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Resources;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests.Host
{
    /// <summary>
    /// Starts the main-server stand-in with the sample data and the host the way Program.Main runs it
    /// (its own output folder, a test copy of its config, a temp Sqlite file, IsTestEnvironment=true).
    /// </summary>
    public class HostFixture : IDisposable
    {
        /// <summary>
        /// The main server program is launched on this port, and UpdateSettings hands the same port
        /// to the host.
        /// </summary>
        public const int MainServerPort = 7105;
        public static readonly string Root = FindRoot();
        /// <summary>
        /// A fresh folder for each fixture keeps the data copy, the host build and the Sqlite file
        /// apart from other runs.
        /// </summary>
        public readonly string WorkDir = Path.Combine(Path.GetTempPath(), "posHostTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Both processes append to this buffer from their reader threads, so every access to it
        /// takes the lock.
        /// </summary>
        private readonly StringBuilder output = new StringBuilder();
        private Process host, mainServer;
        /// <summary>
        /// Requests use paths relative to this base address, which must match where the host
        /// listens.
        /// </summary>
        public readonly HttpClient Http = new HttpClient { BaseAddress = new Uri("http://127.0.0.1:7001/"), Timeout = TimeSpan.FromSeconds(60) };

        public HostFixture() : this(false) { }

        /// <summary>
        /// The protected constructor lets a derived fixture start the host in WCF mode.
        /// </summary>
        protected HostFixture(bool useWcf)
        {
            Directory.CreateDirectory(WorkDir);
            var data = Path.Combine(WorkDir, "sample-data.json");
            // Copying the data lets tests edit it, as the combo price test does, without touching
            // the file in the source tree.
            File.Copy(Path.Combine(Root, "stubs", "MainServer", "sample-data.json"), data);
            // The arguments are the port and the quoted path of the data copy.
            mainServer = Start(Path.Combine(Root, "stubs", "MainServer", "bin", "Debug", "net48"), "MainServer.exe", $"{MainServerPort} \"{data}\"");
            try
            {
                StartHost(useWcf);
            }
            catch
            {
                Dispose();  // xunit does not dispose a fixture whose constructor failed
                throw;
            }
        }

        public string Output { get { lock (output) return output.ToString(); } }

        public void StartHost(bool useWcf)
        {
            // A running host is killed first, so StartHost also serves to restart the host, for
            // example in the other mode.
            StopHost();
            var dir = Path.Combine(WorkDir, useWcf ? "wcf" : "host");
            // Each mode gets its own folder, so the WCF and HTTP copies keep separate configs and
            // databases.
            CopyDirectory(Path.Combine(Root, "QuarimexPosHost", "bin", "Debug", "net48"), dir);
            var configPath = Path.Combine(dir, "QuarimexPosHost.exe.config");
            var config = XDocument.Load(configPath);
            // Only add elements under a section whose name ends in AppSettings are changed, and
            // any other keys keep their values.
            foreach (var add in config.Descendants("add").Where(a => a.Parent?.Name.LocalName.EndsWith("AppSettings") == true))
            {
                switch ((string)add.Attribute("key"))
                {
                    // bool.ToString gives "True" or "False", which is lowered here.
                    case "UseWcf": add.SetAttributeValue("value", useWcf.ToString().ToLower()); break;
                    case "db.connection_string": add.SetAttributeValue("value", "Data Source=" + Path.Combine(dir, "test.sqlite")); break;
                    case "IsTestEnvironment": add.SetAttributeValue("value", "true"); break;
                }
            }
            config.Save(configPath);
            // Searching only from the current output length keeps a "host ready" printed by an
            // earlier host from being taken for this one.
            var from = Output.Length;
            host = Start(dir, "QuarimexPosHost.exe", "");
            WaitForOutput("host ready", from);
        }

        /// <summary>Waits until the processes print the text after the given output position.</summary>
        public void WaitForOutput(string text, int from = 0)
        {
            var deadline = DateTime.UtcNow.AddSeconds(120);
            while (Output.IndexOf(text, from, StringComparison.Ordinal) < 0)
            {
                // The wait stops early if the host exits, rather than running the full 120
                // seconds, and the message carries all the output seen so far.
                if (host.HasExited || DateTime.UtcNow > deadline)
                    throw new InvalidOperationException($"No '{text}' from the host:\n" + Output);
                Thread.Sleep(200);
            }
        }

        public void StopHost()
        {
            if (host == null) return;
            if (!host.HasExited) host.Kill();
            // Waiting after Kill makes sure the process has exited before the fixture moves on.
            host.WaitForExit();
            host = null;
        }

        /// <summary>
        /// Gives null on timeout; host must not be null here, so this cannot follow StopHost.
        /// </summary>
        public int? WaitForHostExit(int seconds) => host.WaitForExit(seconds * 1000) ? host.ExitCode : (int?)null;

        public (HttpStatusCode Status, JToken Body) Send(HttpMethod method, string path, object body = null, string token = null)
        {
            var request = new HttpRequestMessage(method, path);
            // HttpContent is sent as it is, a string is taken as ready JSON, and anything else is
            // serialized with Json.NET.
            if (body != null)
                request.Content = body as HttpContent ?? new StringContent(body is string s ? s : JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            if (token != null)
                request.Headers.Add("AccessToken", token);
            var response = Http.SendAsync(request).Result;
            var text = response.Content.ReadAsStringAsync().Result;
            // An empty body, as with 204, gives null instead of a parse error.
            return (response.StatusCode, string.IsNullOrEmpty(text) ? null : JToken.Parse(text));
        }

        public JToken Get(string path, string token = null) => Ok(Send(HttpMethod.Get, path, null, token));

        /// <summary>
        /// A null body becomes an empty JSON object, so a POST always carries JSON content.
        /// </summary>
        public JToken Post(string path, object body = null, string token = null) => Ok(Send(HttpMethod.Post, path, body ?? "{}", token));

        /// <summary>Points the POS at the main-server stand-in with the test login.</summary>
        public void UpdateSettings() => Post("api/v1/posConfiguration/updateSettings",
            new { login = Login, password = Password, mainServerHost = "127.0.0.1", bizPortToSync = MainServerPort });

        public const string Login = "admin", Password = "secret";

        /// <summary>
        /// Expected messages are read from the host's own assembly, so they follow whatever texts
        /// the host ships.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("Quarimex.Pos.Host.Properties.Resources", typeof(Quarimex.Pos.Host.QuarimexPosService).Assembly);

        /// <summary>A text of the host's resources, formatted with args when there are any.</summary>
        public static string Text(string name, params object[] args) => args.Length == 0 ? Texts.GetString(name) : string.Format(Texts.GetString(name), args);

        /// <summary>A business refusal: 400 with this front message.</summary>
        public static void Refused((HttpStatusCode Status, JToken Body) r, string frontMessage)
        {
            // The status and body go into the failure message to show what the host actually
            // answered.
            Assert.True(r.Status == HttpStatusCode.BadRequest, $"{r.Status}: {r.Body}");
            Assert.Equal(frontMessage, (string)r.Body["frontMessage"]);
        }

        public static JToken Ok((HttpStatusCode Status, JToken Body) r)
        {
            // 204 also counts as success, and its Body is then null.
            Assert.True(r.Status == HttpStatusCode.OK || r.Status == HttpStatusCode.NoContent, $"{r.Status}: {r.Body}");
            return r.Body;
        }

        public string MainServer(string path, string body = null)
        {
            using (var client = new WebClient())
            {
                var url = $"http://127.0.0.1:{MainServerPort}/{path}";
                // With no body this sends a GET, otherwise it posts the body.
                return body == null ? client.DownloadString(url) : client.UploadString(url, body);
            }
        }

        private Process Start(string dir, string exe, string args)
        {
            var info = new ProcessStartInfo("mono", $"\"{Path.Combine(dir, exe)}\" {args}")
            {
                WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true
            };
            // MONO_IOMAP=all makes mono tolerate differences in path case and separators.
            info.EnvironmentVariables["MONO_IOMAP"] = "all";
            var process = new Process { StartInfo = info };
            // Null data marks the end of a stream and is skipped.
            DataReceivedEventHandler append = (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
            process.OutputDataReceived += append;
            process.ErrorDataReceived += append;
            process.Start();
            // Asynchronous reading can start only after the process has started.
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();
            return process;
        }

        private static void CopyDirectory(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // The relative path comes from cutting the source folder and its separator off
                // each file path.
                var target = Path.Combine(to, file.Substring(from.Length + 1));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                // Overwriting lets StartHost copy again into a folder left by an earlier start.
                File.Copy(file, target, true);
            }
        }

        private static string FindRoot()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;
            // The loop walks up from the test binaries until it finds Program.sln; at the
            // filesystem root GetDirectoryName returns null and the next Path.Combine throws.
            while (!File.Exists(Path.Combine(dir, "Program.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }

        public void Dispose()
        {
            StopHost();
            if (!mainServer.HasExited) mainServer.Kill();
            mainServer.WaitForExit();
            // An IOException while deleting is ignored, so a locked leftover file does not fail
            // the run.
            try { Directory.Delete(WorkDir, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Through ICollectionFixture, xunit creates one HostFixture for all classes marked with this
    /// collection and disposes it after they finish.
    /// </summary>
    [CollectionDefinition("host")]
    public class HostCollection : ICollectionFixture<HostFixture> { }
}
