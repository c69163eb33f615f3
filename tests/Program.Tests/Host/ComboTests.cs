/*
 * Tests the combo endpoints of a running host against the sample combos: optimal selection for a
 * checked-in order, pricing with and without a completeness check, per-product price shares,
 * refusals for unknown ids, and a price refresh after sync. The class belongs to the shared "host"
 * collection, so the processes start once and orders persist across tests. Items turns a compact
 * line string into order lines, and Combo posts one combo request and returns status and body
 * unchecked. This lets a test assert either a success or a refusal.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using static Program.Tests.Host.HostFixture;

namespace Program.Tests.Host
{
    /// <summary>
    /// The collection shares one HostFixture with the other host test classes, so synced data and
    /// checked-in orders carry across them.
    /// </summary>
    [Collection("host")]
    public class ComboTests
    {
        // Sample data: lunch 300 (SOUP, MAIN, DRINK), snack 180 (MAIN, DRINK).
        private const string Lunch = "d1000000-0000-0000-0000-000000000001", Snack = "d1000000-0000-0000-0000-000000000002";
        private readonly HostFixture host;

        public ComboTests(HostFixture host)
        {
            this.host = host;
            // xunit builds a new instance for each test, so syncing only when ping reports the POS
            // unsynchronized avoids repeating the settings update and sync every time.
            if (!(bool)host.Get("api/v1/posConfiguration/ping")["synchronized"])
                Sync();
        }

        private void Sync()
        {
            // Settings go first so that the sync call has a main server address and login to use.
            host.UpdateSettings();
            host.Get("api/v1/sync");
        }

        /// <summary>Order lines as "CODE:price" or "CODE:price:amount".</summary>
        private static object[] Items(string items) => items.Split(' ').Select(i => i.Split(':'))
            .Select(p => (object)new { productCode = p[0], price = decimal.Parse(p[1], CultureInfo.InvariantCulture), amount = p.Length > 2 ? int.Parse(p[2]) : 1 }).ToArray();

        /// <summary>
        /// productCode stays null except for comboProductPrice, which prices a single product of
        /// the combo.
        /// </summary>
        private (HttpStatusCode Status, JToken Body) Combo(string action, string comboId, string items, string productCode = null) =>
            host.Send(HttpMethod.Post, "api/v1/" + action, new { comboId, items = Items(items), productCode });

        [Fact]
        public void OptimalCombosTakeTheLargerSavingFirstAndEachItemOnce()
        {
            var orderId = Guid.NewGuid();
            // The order holds two MAIN, two DRINK, one SOUP and one COFFEE, and COFFEE belongs to
            // no combo.
            host.Post("api/v1/checkin", new { orderId, number = "C-1", sum = 700, items = Items("MAIN:160 DRINK:50 SOUP:150 MAIN:200 DRINK:90 COFFEE:50") });

            var combos = (JArray)host.Post("api/v1/optimalCombos", new { orderId })["combos"];

            // Lunch SOUP150+MAIN200+DRINK90 saves 140 (the snack of the same MAIN and DRINK only 110);
            // the snack then has MAIN160+DRINK50 left and saves 30; nothing is left for another combo.
            Assert.Equal(new[] { Lunch, Snack }, combos.Select(c => (string)c["comboId"]));
            Assert.Equal(new[] { 140m, 30m }, combos.Select(c => (decimal)c["saving"]));
            // Product codes come back in the combo's order, not in the order of the lines in the
            // check.
            Assert.Equal(new[] { "SOUP", "MAIN", "DRINK" }, combos[0]["productCodes"].Select(c => (string)c));
        }

        [Fact]
        public void LineAmountCountsItsUnitsIntoCombos()
        {
            var orderId = Guid.NewGuid();
            // Each line carries amount 2, so two MAIN units and two DRINK units are available from
            // only two lines.
            host.Post("api/v1/checkin", new { orderId, number = "C-2", sum = 600, items = Items("MAIN:200:2 DRINK:100:2") });

            var combos = (JArray)host.Post("api/v1/optimalCombos", new { orderId })["combos"];

            // With no SOUP there can be no lunch, and each of the two snacks saves 200 + 100 − 180
            // = 120.
            Assert.Equal(new[] { Snack, Snack }, combos.Select(c => (string)c["comboId"]));
            Assert.Equal(new[] { 120m, 120m }, combos.Select(c => (decimal)c["saving"]));
            // A single line with amount 2 still fills the snack, while a line with amount 0 counts
            // as no DRINK at all.
            Assert.True((bool)HostFixture.Ok(Combo("comboCheckAndPrice", Snack, "MAIN:200:2 DRINK:100:1"))["isComplete"]);
            Assert.False((bool)HostFixture.Ok(Combo("comboCheckAndPrice", Snack, "MAIN:200:2 DRINK:100:0"))["isComplete"]);
        }

        [Fact]
        public void CheckedVariantReportsAnIncompleteComboWherePriceIsRefused()
        {
            // comboPrice answers with a bare number, the combo's own 300, whatever the line prices
            // are.
            Assert.Equal(300m, (decimal)HostFixture.Ok(Combo("comboPrice", Lunch, "SOUP:100 DRINK:40 MAIN:200")));
            var complete = HostFixture.Ok(Combo("comboCheckAndPrice", Lunch, "SOUP:100 DRINK:40 MAIN:200"));
            Assert.True((bool)complete["isComplete"]);

            var incomplete = HostFixture.Ok(Combo("comboCheckAndPrice", Lunch, "SOUP:100 DRINK:40"));
            Assert.False((bool)incomplete["isComplete"]);
            // When the set is incomplete, the checked variant still reports the combo price
            // instead of refusing.
            Assert.Equal(300m, (decimal)incomplete["price"]);
            // The unchecked variant refuses that same incomplete set.
            Refused(Combo("comboPrice", Lunch, "SOUP:100 DRINK:40"), Text("GetComboPriceOperationFailed"));
        }

        [Fact]
        public void ProductSharesAreProportionalAndSumToTheComboPrice()
        {
            // 300 split 1:1:5 rounds to 42.86 + 42.86 + 214.29 = 300.01 unless one share takes the remainder.
            const string items = "SOUP:10 MAIN:10 DRINK:50";
            // Each share comes from a separate request that names one product code.
            var shares = new[] { "SOUP", "MAIN", "DRINK" }
                .Select(code => (decimal)HostFixture.Ok(Combo("comboProductPrice", Lunch, items, code))).ToArray();

            // SOUP gets 10 of the 70 in line prices, so 300 × 10 / 70 = 42.857…, rounded to 42.86;
            // MAIN gets the same.
            Assert.Equal(42.86m, shares[0]);
            Assert.Equal(42.86m, shares[1]);
            // DRINK then receives 300 − 85.72 = 214.28, so the three shares add up exactly to the
            // price.
            Assert.Equal(300m, shares.Sum());
        }

        [Fact]
        public void UnknownComboOrOrderIsRefusedWithTheOperationsFrontMessage()
        {
            var unknown = Guid.NewGuid().ToString();
            // An unknown combo id gets only its operation's failure text, with no second line.
            Refused(Combo("comboPrice", unknown, "SOUP:1"), Text("GetComboPriceOperationFailed"));
            Refused(Combo("comboCheckAndPrice", unknown, "SOUP:1"), Text("CheckAndGetComboPriceOperationFailed"));
            Refused(Combo("comboProductPrice", unknown, "SOUP:1", "SOUP"), Text("GetComboProductPriceOperationFailed"));
            // An unknown order adds a second line after the operation text, naming the cause.
            Refused(host.Send(HttpMethod.Post, "api/v1/optimalCombos", new { orderId = Guid.NewGuid() }),
                Text("PickOptimalCombosOperationFailed") + Environment.NewLine + Text("OrderNotFound"));
        }

        [Fact]
        public void CachedPriceIsReplacedAfterSync()
        {
            // This is the data copy the main server process reads, so editing it changes what the
            // next sync fetches.
            var data = Path.Combine(host.WorkDir, "sample-data.json");
            var original = File.ReadAllText(data);
            const string items = "SOUP:120 MAIN:130 DRINK:70";
            try
            {
                Assert.Equal(300m, (decimal)HostFixture.Ok(Combo("comboPrice", Lunch, items)));
                var changed = JObject.Parse(original);
                changed["combos"].First(c => (string)c["id"] == Lunch)["price"] = 270;
                File.WriteAllText(data, changed.ToString());

                // The sync makes the host fetch the edited data, after which comboPrice answers
                // 270.
                Sync();
                Assert.Equal(270m, (decimal)HostFixture.Ok(Combo("comboPrice", Lunch, items)));
            }
            finally
            {
                // Restoring the file and syncing again in finally keeps later tests on the sample
                // price even when an assert here fails.
                File.WriteAllText(data, original);
                Sync();
            }
        }
    }
}
