/*
 * Runs the host's api/v2 order pipeline end to end with the sample guests. The constructor
 * re-applies settings, syncs and takes a fresh access token, which Post and Send attach to every
 * call. xUnit builds a new instance for each test, so each test starts from the sample balances.
 * Checkin opens an order with one MAIN item priced at the full sum. Tests then pay, close, refund,
 * cancel, reset or abort that order and read balances and statuses back through getPayments.
 * Faults are checked against the operation texts from Text, monitoring events are counted straight
 * from the host's SQLite file, and token expiry is checked in-process.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using braratroBiz.Auth.Security;
using jalneLio.Common;
using Newtonsoft.Json.Linq;
using Quarimex.Pos.Host;
using Quarimex.Pos.Contracts.Exceptions;
using Xunit;
using static Program.Tests.Host.HostFixture;

namespace Program.Tests.Host
{
    /// <summary>Orders, payments and the access token through api/v2 with the sample guests.</summary>
    [Collection("host")]
    public class OrderTests
    {
        // Sample data: Ivan (card 1001, 10 %) with active wallet W1 (1000) and inactive W2;
        // Maria (phone +79004445566, 5 %) with active W3 (300) and deleted W4.
        private const string W1 = "b1000000-0000-0000-0000-000000000001", W2 = "b1000000-0000-0000-0000-000000000002",
            W3 = "b1000000-0000-0000-0000-000000000003", W4 = "b1000000-0000-0000-0000-000000000004";
        /// <summary>
        /// Guest lookups: a card credential with searchScope 0, and a phone credential with
        /// searchScope 2.
        /// </summary>
        private static readonly object Ivan = new { credential = "1001", searchScope = 0 }, Maria = new { credential = "+79004445566", searchScope = 2 };
        private readonly HostFixture host;
        private readonly string token;

        public OrderTests(HostFixture host)
        {
            this.host = host;
            host.UpdateSettings();
            host.Get("api/v1/sync"); // also restores the sample balances
            token = (string)host.Get($"api/v2/getAccessToken?userName={HostFixture.Login}&password={HostFixture.Password}");
        }

        private JToken Post(string action, object body) => host.Post("api/v2/" + action, body, token);

        private (HttpStatusCode Status, JToken Body) Send(string action, object body, string accessToken = null) =>
            host.Send(HttpMethod.Post, "api/v2/" + action, body, accessToken ?? token);

        /// <summary>
        /// With a rule, Refused checks the operation text and the rule text joined by a line break.
        /// Without one, only the 400 status and the leading operation text of frontMessage are
        /// checked, so any rule detail is accepted.
        /// </summary>
        private static void AssertFault((HttpStatusCode Status, JToken Body) r, string operation, string rule = null)
        {
            if (rule != null)
            {
                Refused(r, Text(operation) + Environment.NewLine + rule);
                return;
            }
            Assert.Equal(HttpStatusCode.BadRequest, r.Status);
            Assert.StartsWith(Text(operation), (string)r.Body["frontMessage"]);
        }

        /// <summary>
        /// The number defaults to the id in "N" format, 32 hex digits without hyphens, so every
        /// order number is unique. A null authData opens the order without a guest.
        /// </summary>
        private Guid Checkin(object authData, decimal sum, string number = null)
        {
            var id = Guid.NewGuid();
            Post("checkin", new { orderId = id, number = number ?? id.ToString("N"), sum, authData, items = new[] { new { productCode = "MAIN", price = sum, amount = 1 } } });
            return id;
        }

        private JToken Payments(Guid id) => Post("getPayments", new { orderId = id });

        /// <summary>
        /// Reads a wallet as the order's guest sees it; Single fails if that wallet is not listed.
        /// </summary>
        private decimal Balance(Guid id, string wallet) => (decimal)Payments(id)["guest"]["wallets"].Single(w => (string)w["id"] == wallet)["balance"];

        private static long CountEvents(HostFixture host, string like)
        {
            // Loads Mono.Data.Sqlite by its full name through reflection and opens the host's
            // test.sqlite file directly. It counts MonitoringEvent rows whose Data contains the
            // text, passing the %text% pattern as a parameter. Callers search for a fresh GUID, so
            // a count of 1 means exactly the event under test.
            var sqlite = Assembly.Load("Mono.Data.Sqlite, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
            using (var connection = (DbConnection)Activator.CreateInstance(sqlite.GetType("Mono.Data.Sqlite.SqliteConnection"),
                "Data Source=" + Path.Combine(host.WorkDir, "host", "test.sqlite")))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = "SELECT COUNT(*) FROM MonitoringEvent WHERE Data LIKE @like";
                var parameter = command.CreateParameter();
                parameter.ParameterName = "@like";
                parameter.Value = "%" + like + "%";
                command.Parameters.Add(parameter);
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        [Fact]
        public void GetAccessTokenOpensV2AndRefusesWrongCredentials()
        {
            // The constructor's token already opens v2. A request that also carries terminalId and
            // clientProtocol=1 is still issued a token.
            Assert.Equal(HttpStatusCode.OK, Send("getPayments", new { orderId = Checkin(null, 10) }).Status);
            Assert.NotNull(host.Get("api/v2/getAccessToken?userName=admin&password=secret&terminalId=T1&clientProtocol=1"));

            // A user name other than the saved login is refused with LoginDiffersFromExisting, and
            // a wrong password only with the operation text. clientProtocol=0 is refused as lower
            // than allowed.
            AssertFault(host.Send(HttpMethod.Get, "api/v2/getAccessToken?userName=other&password=secret"), "GetAccessTokenFailed", Text("LoginDiffersFromExisting"));
            AssertFault(host.Send(HttpMethod.Get, "api/v2/getAccessToken?userName=admin&password=wrong"), "GetAccessTokenFailed");
            AssertFault(host.Send(HttpMethod.Get, "api/v2/getAccessToken?userName=admin&password=secret&clientProtocol=0"),
                "GetAccessTokenFailed", Text("PosClientProtocolVersionCantBeLower"));
        }

        [Fact]
        public void ForgedAndExpiredTokensAreRefused()
        {
            // A changed payload under the host's signature, and a well-formed token signed with another key.
            var parts = token.Split('.');
            // Appends the byte 'X' to the decoded first part and re-encodes it while keeping the
            // second part, so the payload no longer matches what was signed.
            var tampered = Convert.ToBase64String(Convert.FromBase64String(parts[0]).Concat(new[] { (byte)'X' }).ToArray()) + "." + parts[1];
            var service = new AccessTokenService();
            foreach (var wrong in new[] { tampered, service.Encrypt(new TerminalAccessTokenData("T1")) })
            {
                var (status, body) = Send("getPayments", new { orderId = Guid.NewGuid() }, wrong);
                Assert.Equal(HttpStatusCode.Unauthorized, status);
                Assert.Equal("Wrong access token", (string)body["Message"]);
            }

            // The host gives no way to shorten a token's day of life, so the service is checked in-process, a day later.
            var issued = service.Encrypt(new TerminalAccessTokenData("T1"));
            // A freshly issued token decrypts back to its terminal id.
            Assert.Equal("T1", ((ITerminalAccessToken)service.DecryptAndCheck(issued)).TerminalId);
            try
            {
                // 25 hours is past the token's day of life, so DecryptAndCheck returns null;
                // finally resets the clock even if the assertion fails.
                SystemTime.Offset = TimeSpan.FromHours(25);
                Assert.Null(service.DecryptAndCheck(issued));
            }
            finally
            {
                SystemTime.Offset = TimeSpan.Zero;
            }
        }

        [Fact]
        public void CheckinPayCloseRefundMoveWalletBalance()
        {
            // Ten percent of 250 gives a discount of 25. Only W1 is listed because W2 is inactive.
            var id = Checkin(Ivan, 250);
            var order = Payments(id);
            Assert.Equal(25m, (decimal)order["discountSum"]);
            Assert.Equal(new[] { W1 }, order["guest"]["wallets"].Select(w => (string)w["id"]));
            Assert.Equal(1000m, Balance(id, W1));

            // Paying holds 200 at once: the balance goes from 1000 to 800 and the payment shows
            // Hold.
            Post("pay", new { orderId = id, walletId = W1, sum = 200 });
            order = Payments(id);
            Assert.Equal(800m, Balance(id, W1));
            Assert.Equal(200m, (decimal)order["paidSum"]);
            Assert.Equal("Hold", (string)order["payments"].Single()["status"]);

            // Close reports sum 250, discount 25 and paid 200, and the balance stays at 800. A
            // second close on the same order is refused.
            var closed = Post("close", new { orderId = id });
            Assert.Equal(new[] { 250m, 25m, 200m }, new[] { (decimal)closed["sum"], (decimal)closed["discountSum"], (decimal)closed["paidSum"] });
            Assert.Equal(800m, Balance(id, W1));
            AssertFault(Send("close", new { orderId = id }), "CloseOperationFailed");

            // Refund returns the 200, so the balance is 1000 again and the payment shows Refunded.
            Assert.Equal(200m, (decimal)Post("refund", new { orderId = id })["refundedSum"]);
            Assert.Equal(1000m, Balance(id, W1));
            Assert.Equal("Refunded", (string)Payments(id)["payments"].Single()["status"]);
        }

        [Fact]
        public void RefundExternalFindsOrderByNumber()
        {
            // A unique number lets refundExternal find exactly this order; the number EXT-none
            // matches no order and gives OrderNotFound.
            var number = "EXT-" + Guid.NewGuid().ToString("N");
            var id = Checkin(Ivan, 100, number);
            Post("pay", new { orderId = id, walletId = W1, sum = 60 });
            Post("close", new { orderId = id });

            Assert.Equal(60m, (decimal)Post("refundExternal", new { number })["refundedSum"]);
            Assert.Equal(1000m, Balance(id, W1));
            AssertFault(Send("refundExternal", new { number = "EXT-none" }), "RefundOperationFailed", Text("OrderNotFound"));
        }

        [Fact]
        public void AuthorizeUpdateAndUnbindRecomputeRoundedDiscount()
        {
            var id = Checkin(null, 50);
            Assert.Equal(0m, (decimal)Payments(id)["discountSum"]);

            // Binding the phone guest adds that guest's 5 percent: 5 percent of 50 is 2.5. Only
            // the active W3 is listed, not the deleted W4.
            var guest = Post("authorize", new { orderId = id, authData = Maria })["guest"];
            Assert.Equal("a1000000-0000-0000-0000-000000000002", (string)guest["id"]);
            Assert.Equal(new[] { W3 }, guest["wallets"].Select(w => (string)w["id"]));
            Assert.Equal(2.5m, (decimal)Payments(id)["discountSum"]);

            // 5 % of 33.33 is 1.6665.
            var updated = Post("update", new { orderId = id, sum = 33.33m, items = new object[0] });
            Assert.Equal(33.33m, (decimal)updated["sum"]);
            // The discount is rounded to cents, so 1.6665 becomes 1.67.
            Assert.Equal(1.67m, (decimal)updated["discountSum"]);

            // Unbinding with no payments clears the guest, and the discount drops to 0.
            Post("unbindGuestFromOrder", new { orderId = id });
            var order = Payments(id);
            Assert.Equal(JTokenType.Null, order["guest"].Type);
            Assert.Equal(0m, (decimal)order["discountSum"]);
        }

        [Fact]
        public void UnbindIsRefusedWhileOrderHasPayments()
        {
            var id = Checkin(Maria, 100);
            // Once a payment of 10 exists, unbinding is refused and the guest stays on the order.
            Post("pay", new { orderId = id, walletId = W3, sum = 10 });
            AssertFault(Send("unbindGuestFromOrder", new { orderId = id }), "UpdateOrderOperationFailed", Text("CannotUnbindGuestFromOrder"));
            Assert.Equal("a1000000-0000-0000-0000-000000000002", (string)Payments(id)["guest"]["id"]);
        }

        [Fact]
        public void CancelPayResetAndAbortReturnBalances()
        {
            var id = Checkin(Ivan, 300);
            // Two holds of 100 and 50 take W1 from 1000 to 850. Cancelling the 100 gives 950 and
            // marks it Cancelled. Reset then returns the remaining 50, giving 1000 with paidSum 0.
            Post("pay", new { orderId = id, walletId = W1, sum = 100 });
            Post("pay", new { orderId = id, walletId = W1, sum = 50 });
            Assert.Equal(850m, Balance(id, W1));

            var first = Payments(id)["payments"].Single(p => (decimal)p["sum"] == 100m);
            Post("cancelPay", new { orderId = id, paymentId = (string)first["id"] });
            Assert.Equal(950m, Balance(id, W1));
            Assert.Equal("Cancelled", (string)Payments(id)["payments"].Single(p => (string)p["id"] == (string)first["id"])["status"]);

            Post("reset", new { orderId = id });
            Assert.Equal(1000m, Balance(id, W1));
            Assert.Equal(0m, (decimal)Payments(id)["paidSum"]);

            Post("pay", new { orderId = id, walletId = W1, sum = 30 }); // reset leaves the order open
            Assert.Equal(970m, Balance(id, W1));
            // Abort returns the 30 and ends the order, so a further pay is refused.
            Post("abort", new { orderId = id });
            Assert.Equal(1000m, Balance(id, W1));
            AssertFault(Send("pay", new { orderId = id, walletId = W1, sum = 30 }), "PayOperationFailed");
        }

        [Fact]
        public void PayRefusesDeletedInactiveAndShortWallets()
        {
            var maria = Checkin(Maria, 1000);
            // The deleted W4 is refused. A pay of 500 against the 300 on W3 is refused with both
            // amounts in the message and faultReason NotEnoughMoney, and the balance stays at 300.
            AssertFault(Send("pay", new { orderId = maria, walletId = W4, sum = 10 }), "PayOperationFailed", Text("UserWalletIsDeleted"));
            var shortPay = Send("pay", new { orderId = maria, walletId = W3, sum = 500 });
            AssertFault(shortPay, "PayOperationFailed", Text("NotEnoughMoneyOnUserWalletBalance", 500m, 300m));
            Assert.Equal("NotEnoughMoney", ((QuarimexFaultReason)(int)shortPay.Body["faultReason"]).ToString());
            Assert.Equal(300m, Balance(maria, W3));

            var ivan = Checkin(Ivan, 100);
            // The inactive W2 is refused even though the order's guest owns it.
            AssertFault(Send("pay", new { orderId = ivan, walletId = W2, sum = 10 }), "PayOperationFailed", Text("UserWalletIsNotActive"));
        }

        [Fact]
        public void OrderNotFoundIsRecordedAsMonitoringEvent()
        {
            var id = Guid.NewGuid();
            // getPayments for an unknown id must fault with OrderNotFound, put the id in
            // errorMessage and record exactly one monitoring event that contains the id.
            var fault = Send("getPayments", new { orderId = id });
            AssertFault(fault, "GetPaymentsOperationFailed", Text("OrderNotFound"));
            Assert.Contains(id.ToString(), (string)fault.Body["errorMessage"]);
            Assert.Equal(1, CountEvents(host, id.ToString()));
        }

        [Fact]
        public void PostFrontMonitoringDataStoresEvent()
        {
            // A fresh GUID in the data makes a count of exactly 1 prove that this call stored the
            // event.
            var data = "front-" + Guid.NewGuid();
            Post("postFrontMonitoringData", new { data });
            Assert.Equal(1, CountEvents(host, data));
        }
    }
}
