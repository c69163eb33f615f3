/*
 * Tests the host's link to a test main server. Each test points the host at it, edits that
 * server's sample-data.json so it serves a distinctive bonus balance, and starts a sync in one of
 * several ways. It then reads the balance back through the guests API to show that the data
 * arrived. host.MainServer reads and writes the server's "commands" and "update-response" lists,
 * so a test can queue commands and count the version reports the host sent. The password-guarded
 * configuration operations are checked against the SQLite database, and the time synchronizer
 * against a one-shot HttpListener. Every test shares one HostFixture through the "host"
 * collection, so each one re-applies settings first instead of relying on earlier state.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using jalneLio.Common;
using jalneLio.Common.TimeSyncer;
using midaRex.Pos.Synchronization.Helpers;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests.Host
{
    /// <summary>Sync, server commands, update response and the configuration operations against the main-server stand-in.</summary>
    [Collection("host")]
    public class MainServerTests
    {
        /// <summary>
        /// Route prefix of the configuration controller; action names are appended to it directly,
        /// so it keeps its trailing slash.
        /// </summary>
        private const string Config = "api/v1/posConfiguration/";
        private readonly HostFixture host;

        public MainServerTests(HostFixture host) => this.host = host;

        private void PointAt(int port) => host.Post(Config + "updateSettings",
            new { login = HostFixture.Login, password = HostFixture.Password, mainServerHost = "127.0.0.1", bizPortToSync = port });

        /// <summary>The configuration operations' login and password, as form fields of the POST body.</summary>
        private static FormUrlEncodedContent Credentials(string password = HostFixture.Password) =>
            new FormUrlEncodedContent(new[] { new KeyValuePair<string, string>("login", HostFixture.Login), new KeyValuePair<string, string>("password", password) });

        /// <summary>
        /// Finds the card-1001 guest and returns the balance of its wallet selected by name. Single
        /// fails the test if no wallet or more than one wallet has that name.
        /// </summary>
        private decimal BonusBalance() => (decimal)host.Post("api/v1/guests/userWallets",
            new { authData = new { credential = "1001", searchScope = 0 } })["wallets"].Single(w => (string)w["name"] == "Бонусы")["balance"];

        /// <summary>Runs the action while the stand-in serves the first guest's bonus wallet with the given balance.</summary>
        private void WithServedBalance(decimal balance, Action action)
        {
            var file = Path.Combine(host.WorkDir, "sample-data.json");
            // The exact original text is kept and written back in finally, so a failed assertion
            // inside action still restores the file for the tests that follow. Only
            // guests[0].wallets[0].balance is changed.
            var original = File.ReadAllText(file);
            var data = JObject.Parse(original);
            data["guests"][0]["wallets"][0]["balance"] = balance;
            File.WriteAllText(file, data.ToString());
            try { action(); }
            finally { File.WriteAllText(file, original); }
        }

        /// <summary>
        /// Checks the condition before each 200 ms sleep, so a condition that is already true
        /// returns at once. Once 30 seconds have passed, the assertion fails the test instead of
        /// looping forever.
        /// </summary>
        private static void WaitFor(Func<bool> condition)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < deadline, "condition not met in 30 s");
                Thread.Sleep(200);
            }
        }

        /// <summary>
        /// Parses the server's log of update responses; tests compare its Count before and after a
        /// call.
        /// </summary>
        private JArray UpdateResponses() => JArray.Parse(host.MainServer("update-response"));

        [Fact]
        public void SyncLoadsStandInDataIntoDatabaseAndPing()
        {
            host.UpdateSettings();
            WithServedBalance(1234.5m, () =>
            {
                // Syncing inside WithServedBalance must show 1234.5. The later v2 sync, run after
                // the file is restored, must bring the balance back to 1000, which shows that each
                // sync reloads the data.
                host.Get("api/v1/sync");
                Assert.Equal(1234.5m, BonusBalance());
            });
            // Only the v2 sync needs the token from getAccessToken; v1 calls carry none.
            var token = (string)host.Get($"api/v1/getAccessToken?userName={HostFixture.Login}&password={HostFixture.Password}");
            host.Get("api/v2/sync", token);
            Assert.Equal(1000m, BonusBalance());
            var guest = host.Post("api/v1/guests/tryFindGuest", new { credential = "2002", searchScope = 0 })["guest"];
            Assert.Equal("Мария Сидорова", (string)guest["name"]);
            Assert.True((bool)host.Get(Config + "ping")["synchronized"]);
        }

        [Fact]
        public void UnreachableMainServerFailsQuicklyAndRepointingBackSyncs()
        {
            PointAt(1);
            var watch = Stopwatch.StartNew();
            // Nothing listens on port 1, so the connection is refused. The call must fail within
            // 20 seconds and pass the refusal text into the 500 body.
            var (status, body) = host.Send(HttpMethod.Get, "api/v1/sync");
            Assert.True(watch.Elapsed < TimeSpan.FromSeconds(20), watch.Elapsed.ToString());
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Contains("Connection refused", (string)body["Message"]);

            host.UpdateSettings();
            WithServedBalance(777m, () =>
            {
                host.Get("api/v1/sync");
                Assert.Equal(777m, BonusBalance());
            });
        }

        [Fact]
        public void ForceSynchronizeSyncsInBackground()
        {
            host.UpdateSettings();
            // The first sync runs before the served balance changes, so a later change to 4321 can
            // only come from forceSynchronize. That call returns before its sync ends, so the
            // balance is polled.
            host.Get("api/v1/sync");
            WithServedBalance(4321m, () =>
            {
                host.Post(Config + "forceSynchronize");
                WaitFor(() => BonusBalance() == 4321m);
            });
        }

        [Fact]
        public void ForceGetCommandsRunsQueuedSynchronize()
        {
            host.UpdateSettings();
            host.Get("api/v1/sync");
            WithServedBalance(555m, () =>
            {
                // forceGetCommands fetches and runs the queued Synchronize before it answers. So
                // the queue reads "[]" and the balance is checked without polling.
                host.MainServer("commands", "[{\"type\":\"Synchronize\"}]");
                host.Post(Config + "forceGetCommands");
                Assert.Equal("[]", host.MainServer("commands"));
                Assert.Equal(555m, BonusBalance());
            });
        }

        [Fact]
        public void RestartCommandExitsWithZeroAndFreshStartReportsVersionOnce()
        {
            host.UpdateSettings();
            host.MainServer("commands", "[{\"type\":\"Restart\"}]");
            // The call is not awaited because the Restart command ends the host process and may
            // leave the request unanswered; WaitForHostExit returns the exit code.
            host.Http.PostAsync(Config + "forceGetCommands", new StringContent("{}"));
            Assert.Equal(0, host.WaitForHostExit(30));
            host.StartHost(false);
            // StartHost already sees the first start's "host ready" line, so wait for the new host to answer.
            WaitFor(() => { try { return host.Send(HttpMethod.Get, Config + "ping").Status == HttpStatusCode.OK; } catch (AggregateException) { return false; } });

            // The test environment starts on a fresh database: no settings, so sync is refused at once.
            var (status, body) = host.Send(HttpMethod.Get, "api/v1/sync");
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("PosSettings does not exist. Synchronization is impossible.", (string)body["Message"]);

            var before = UpdateResponses().Count;
            host.UpdateSettings();
            host.Post(Config + "forceGetCommands");
            host.Post(Config + "forceGetCommands");
            var responses = UpdateResponses();
            Assert.Equal(before + 1, responses.Count);
            Assert.Equal("1.0.0.0", (string)responses.Last["version"]);
            // Leaves the new database synced for the tests that share the fixture.
            host.Get("api/v1/sync");
        }

        [Fact]
        public void BackupNeedsTheRightPasswordAndCopiesTheDatabase()
        {
            host.UpdateSettings();
            // A wrong password is refused with a 500 and the message "Wrong password".
            var (status, body) = host.Send(HttpMethod.Post, Config + "backupLocalDbInstance", Credentials("wrong"));
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("Wrong password", (string)body["Message"]);

            const string folder = "/usr/share/midaRex";
            // Backups already in the folder are listed first, so Except isolates the single file
            // made by this call; Single fails if none or several appear. The GET form is refused
            // with 405, so credentials must go in the POST form body.
            var existing = Directory.GetFiles(folder, "test_*.sqlite");
            Assert.Equal(HttpStatusCode.MethodNotAllowed, host.Send(HttpMethod.Get, Config + $"backupLocalDbInstance?login={HostFixture.Login}&password={HostFixture.Password}").Status);
            host.Post(Config + "backupLocalDbInstance", Credentials());
            var backup = Directory.GetFiles(folder, "test_*.sqlite").Except(existing).Single();
            Assert.True(new FileInfo(backup).Length > 0);
            // Removes the backup so the folder does not grow from run to run.
            File.Delete(backup);
        }

        [Fact]
        public void GrantAccessReportsStatementsRefusedBySqlite()
        {
            host.UpdateSettings();
            // The CREATE LOGIN, GRANT CONNECT and sp_addrolemember statements are refused by
            // SQLite. The test checks only that success is false and that the message names each
            // statement with userName filled in.
            var result = host.Post(Config + "grantAccess?userName=cashier", Credentials());
            Assert.False((bool)result["success"]);
            var message = (string)result["message"];
            Assert.Contains("CREATE LOGIN [cashier] FROM WINDOWS", message);
            Assert.Contains("GRANT CONNECT TO [cashier]", message);
            Assert.Contains("sp_addrolemember N'db_owner', N'cashier'", message);
        }

        [Fact]
        public void RestartLocalDbInstanceOnSqliteAnswersAnError()
        {
            host.UpdateSettings();
            // On SQLite this answers a 500 with a cast error; the ping afterwards shows the host
            // is still serving.
            var (status, body) = host.Send(HttpMethod.Post, Config + "restartLocalDbInstance", Credentials());
            Assert.Equal(HttpStatusCode.InternalServerError, status);
            Assert.Equal("Specified cast is not valid.", (string)body["Message"]);
            Assert.Equal("1.0.0.0", (string)host.Get(Config + "ping")["version"]);
        }
    

        [Fact]
        public void TimeSynchronizerTakesTheMainServerClockAndSurvivesAnUnreachableOne()
        {
            // The listener plays the main server's clock on port 7106. BeginGetContext answers one
            // request only, with a JSON string timestamp.
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:7106/");
            listener.Start();
            listener.BeginGetContext(r =>
            {
                var context = listener.EndGetContext(r);
                var body = System.Text.Encoding.UTF8.GetBytes("\"2030-01-01T00:00:00Z\"");
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }, null);
            try
            {
                // The base URI is set on the shared SyncUriHolder singleton. Synchronize shifts
                // SystemTime, so UtcNow must land within one minute after 2030-01-01.
                SyncUriHolder.Instance.UpdateBaseUri("127.0.0.1", 7106);
                new BaseTimeSynchronizer().Synchronize();
                Assert.InRange(SystemTime.UtcNow, new DateTime(2030, 1, 1), new DateTime(2030, 1, 1, 0, 1, 0));

                // With port 1 unreachable, Synchronize must not throw and must keep the offset it
                // took before, so UtcNow stays in the same window.
                SyncUriHolder.Instance.UpdateBaseUri("127.0.0.1", 1);
                new BaseTimeSynchronizer().Synchronize();
                Assert.InRange(SystemTime.UtcNow, new DateTime(2030, 1, 1), new DateTime(2030, 1, 1, 0, 1, 0));
            }
            finally
            {
                // SystemTime is process-wide, so its offset is reset here; otherwise token
                // lifetimes and other tests would run against a 2030 clock.
                SystemTime.Offset = TimeSpan.Zero;
                listener.Close();
            }
        }
    }
}
