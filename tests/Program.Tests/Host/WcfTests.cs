using System;
using System.Net;
using System.Net.Http;
using Quarimex.Pos.Host;
using Xunit;
using static Program.Tests.Host.HostFixture;

namespace Program.Tests.Host
{
    /// <summary>The host started with UseWcf=true: the WCF controllers behind App.config's endpoints on the same port.</summary>
    public sealed class WcfHostFixture : HostFixture
    {
        /// <summary>
        /// The base constructor gets true, so this second host runs with UseWcf on, apart from the
        /// "host" fixture.
        /// </summary>
        public WcfHostFixture() : base(true) { }
    }

    /// <summary>
    /// Binds the name "wcf" to one WcfHostFixture shared by every class marked [Collection("wcf")].
    /// </summary>
    [CollectionDefinition("wcf")]
    public class WcfCollection : ICollectionFixture<WcfHostFixture> { }

    [Collection("wcf")]
    public class WcfTests
    {
        // Sample data: Ivan (card 1001, 10 %) with the active wallet W1 (1000).
        private const string W1 = "b1000000-0000-0000-0000-000000000001";
        private readonly WcfHostFixture host;
        private readonly string token;

        /// <summary>
        /// Runs the same api/v2 calls against the host started with UseWcf=true. Each test instance
        /// applies settings, takes a token and syncs through v2 before it runs. The tests cover
        /// checkin and pay from a wallet, token refusals, ping and the fault format.
        /// </summary>
        public WcfTests(WcfHostFixture host)
        {
            this.host = host;
            host.UpdateSettings();
            token = (string)host.Get($"api/v2/getAccessToken?userName={HostFixture.Login}&password={HostFixture.Password}");
            host.Get("api/v2/sync", token);
        }

        [Fact]
        public void TokenOpensCheckinAndPayFromWallet()
        {
            // The start-up output must name the open WCF endpoint, so the calls below reach the
            // WCF controllers.
            Assert.Contains("WCF endpoint http://localhost:7001/api/v2/ (IQuarimexService) is open", host.Output);
            var id = Guid.NewGuid();
            var checkin = host.Post("api/v2/checkin", new
            {
                orderId = id, number = id.ToString("N"), sum = 200m, authData = new { credential = "1001", searchScope = 0 },
                items = new[] { new { productCode = "MAIN", price = 200m, amount = 1 } }
            }, token);
            // Ten percent of 200 gives 20. The balance is taken from the checkin answer, so the
            // pay must lower it by exactly 50.
            Assert.Equal(20m, (decimal)checkin["discountSum"]);
            var balance = (decimal)checkin["guest"]["wallets"][0]["balance"];

            host.Post("api/v2/pay", new { orderId = id, walletId = W1, sum = 50m }, token);

            var payments = host.Post("api/v2/getPayments", new { orderId = id }, token);
            Assert.Equal(50m, (decimal)payments["paidSum"]);
            Assert.Equal(balance - 50m, (decimal)payments["guest"]["wallets"][0]["balance"]);
        }

        [Fact]
        public void CallsWithoutValidTokenAreRefusedAndHostStaysUp()
        {
            // A null token sends no token, and Substring(1) drops the first character so the token
            // no longer decodes; both must answer 401.
            foreach (var wrong in new[] { null, token.Substring(1) })
            {
                var (status, body) = host.Send(HttpMethod.Post, "api/v2/checkin", "{}", wrong);
                Assert.Equal(HttpStatusCode.Unauthorized, status);
                Assert.Equal("Wrong access token", (string)body["Message"]);
            }
            // A second route without a token, and an action name hidden in the query string, are
            // refused too. Ping afterwards shows the host stayed up with its settings.
            Assert.Equal(HttpStatusCode.Unauthorized, host.Send(HttpMethod.Post, "api/v2/guests/userWallets", "{}").Status);
            Assert.Equal(HttpStatusCode.Unauthorized, host.Send(HttpMethod.Post, "api/v2/checkin?x=getAccessToken", "{}").Status);
            Assert.True((bool)host.Get("api/v1/posConfiguration/ping")["settingsExist"]);
        }

        [Fact]
        public void PingAnswersVersionAndSyncState()
        {
            var ping = host.Get("api/v1/posConfiguration/ping");
            Assert.Equal("1.0.0.0", (string)ping["version"]);
            Assert.True((bool)ping["synchronized"]);
        }

        [Fact]
        public void PipelineFaultAnswersBadRequestWithFrontMessage()
        {
            var id = Guid.NewGuid();
            // Paying on an unknown order answers a 400 fault whose front message holds two lines,
            // with the id in errorMessage.
            var fault = host.Send(HttpMethod.Post, "api/v2/pay", new { orderId = id, walletId = W1, sum = 1m }, token);
            Refused(fault, Text("PayOperationFailed") + Environment.NewLine + Text("OrderNotFound"));
            Assert.Equal($"Order {id} not found", (string)fault.Body["errorMessage"]);
        }
    }
}
