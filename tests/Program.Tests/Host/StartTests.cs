/*
 * Checks start-up and plain HTTP behaviour on the shared fixture. The console shows the readiness
 * and job-scheduling lines, an unknown route answers 404, and api/v2 without a token answers 401.
 * Saved settings show up in ping, and the log compressor is run in-process on files the test
 * creates.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Http;
using braratroBiz.Common.Logging;
using jalneLio.Common.Logging;
using Xunit;

namespace Program.Tests.Host
{
    [Collection("host")]
    public class StartTests
    {
        private readonly HostFixture host;

        public StartTests(HostFixture host) => this.host = host;

        [Fact]
        public void StartPathCreatesDatabaseAndStartsBothJobs()
        {
            Assert.Contains("host ready", host.Output);
            Assert.Contains("Job LogVersionJob scheduled", host.Output);
            Assert.Contains("Job LogCompressorJob scheduled", host.Output);
            // LogVersionJob fires at once; the database from the mappings answers ping.
            host.WaitForOutput("Version 1.0.0.0, time zone");
            Assert.Equal("1.0.0.0", (string)host.Get("api/v1/posConfiguration/ping")["version"]);
        }

        [Fact]
        public void UnknownEndpointAnswersNotFoundInfo()
        {
            var (status, body) = host.Send(HttpMethod.Get, "api/v1/noSuchAction");
            Assert.Equal(HttpStatusCode.NotFound, status);
            Assert.Equal("Endpoint not found", (string)body["Message"]);
        }

        [Fact]
        public void V2WithoutTokenIsRefused()
        {
            // No token is passed, so the v2 pipeline refuses before reading the empty body.
            var (status, body) = host.Send(HttpMethod.Post, "api/v2/checkin", "{}");
            Assert.Equal(HttpStatusCode.Unauthorized, status);
            Assert.Equal("Wrong access token", (string)body["Message"]);
        }

        [Fact]
        public void UpdateSettingsThenPingShowsThem()
        {
            host.UpdateSettings();
            Assert.True((bool)host.Get("api/v1/posConfiguration/ping")["settingsExist"]);
        }

        [Fact]
        public void CompressorGzipsOnlyOlderLogs()
        {
            var folder = Path.Combine(host.WorkDir, "logs");
            Directory.CreateDirectory(folder);
            // The old file's write time is set to yesterday while the other stays current. After
            // logging is pointed at the folder, CompressLogs must replace only the old file with a
            // .gz whose content decompresses back to the original text.
            var old = Path.Combine(folder, "QuarimexPos.2020-01-01.log");
            var today = Path.Combine(folder, "QuarimexPos.today.log");
            File.WriteAllText(old, "old lines");
            File.SetLastWriteTime(old, DateTime.Today.AddDays(-1));
            File.WriteAllText(today, "today");
            BraratroBizLogManager.SetLogsPath(Path.Combine(HostFixture.Root, "QuarimexPosHost", "Config", "log4net", "log4net.config"), folder);

            LogsCompressor.CompressLogs();

            Assert.False(File.Exists(old));
            Assert.True(File.Exists(today));
            using (var gzip = new GZipStream(File.OpenRead(old + ".gz"), CompressionMode.Decompress))
                Assert.Equal("old lines", new StreamReader(gzip).ReadToEnd());
        }
    }
}
