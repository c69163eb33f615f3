/*
 * Drives guest lookup, card binding, registration, referrers, wallets and gift certificates
 * through the host's HTTP API against the synced sample data. A static flag makes only the first
 * instance update settings and sync. Register builds each guest's phone, email, card number and
 * track from one fresh GUID, so guests from different tests never collide. Checkin opens an order,
 * tied to a guest when auth data is given. Fails expects a refusal of two lines, the operation
 * text and then the rule text, both read from the host's resources.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Xunit;
using static Program.Tests.Host.HostFixture;

namespace Program.Tests.Host
{
    /// <summary>Guest and certificate jobs over the synced sample data and guests registered here.</summary>
    [Collection("host")]
    public class GuestTests
    {
        /// <summary>
        /// The flag is static, so it outlives the per-test instances; it is set only after both
        /// calls succeed, so a failed sync is tried again by the next test.
        /// </summary>
        private static bool synced;
        private readonly HostFixture host;

        public GuestTests(HostFixture host)
        {
            this.host = host;
            if (synced) return;
            host.UpdateSettings();
            host.Get("api/v1/sync");
            synced = true;
        }

        /// <summary>
        /// The scopes used below are Phone, CardNumber, CardTrack, Email and CertificateNumber.
        /// </summary>
        private static object Auth(string credential, string scope) => new { credential, searchScope = scope };

        private JToken G(string action, object body) => host.Post("api/v1/guests/" + action, body);

        /// <summary>A business refusal: 400 with the operation's text, a newline and the rule's text.</summary>
        private void Fails(string path, object body, string operation, string rule) =>
            Refused(host.Send(HttpMethod.Post, path, body), operation + Environment.NewLine + rule);

        /// <summary>Registers a guest with a unique phone, email, card number and track; returns the phone.</summary>
        private string Register()
        {
            // The "N" format gives 32 hex digits without dashes, so every call yields a new phone,
            // and the other credentials are derived from it.
            var phone = "+7" + Guid.NewGuid().ToString("N");
            // The card number is "N" plus the phone, the track is "T" plus the phone and the email
            // is the phone plus "@test"; tests rebuild these strings to look the guest up.
            G("registerGuest", new { name = "Guest " + phone, phone, email = phone + "@test", cardNumber = "N" + phone, cardTrack = "T" + phone });
            return phone;
        }

        private Guid Checkin(object authData = null)
        {
            var id = Guid.NewGuid();
            // The sum of 1000 is what the certificate payments below are made against.
            host.Post("api/v1/checkin", new { orderId = id, number = id.ToString("N"), items = new object[0], sum = 1000, authData });
            return id;
        }

        private void Bind(Guid orderId, string number) => host.Post("api/v1/bindCertificate", new { orderId, certificateNumber = number });

        [Fact]
        public void RegisteredGuestIsFoundByEachScopeAndUsableInCheckin()
        {
            var phone = Register();
            var id = (Guid)G("tryFindGuest", Auth(phone, "Phone"))["guest"]["id"];
            Assert.Equal("Guest " + phone, (string)G("tryFindGuest", Auth(phone, "Phone"))["guest"]["name"]);
            // The third pair shows that a card number is also accepted under the CardTrack scope.
            foreach (var (credential, scope) in new[] { ("N" + phone, "CardNumber"), ("T" + phone, "CardTrack"), ("N" + phone, "CardTrack"), (phone + "@test", "Email") })
                Assert.Equal(id, (Guid)G("tryFindGuest", Auth(credential, scope))["guest"]["id"]);
            // A certificate's owner is found by its number.
            Assert.Equal("Мария Сидорова", (string)G("tryFindGuest", Auth("G-CERT-OWNED", "CertificateNumber"))["guest"]["name"]);

            var orderId = Checkin(Auth(phone, "Phone"));
            // A guest given at checkin is attached to the order and comes back from getPayments.
            Assert.Equal(id, (Guid)host.Post("api/v1/getPayments", new { orderId })["guest"]["id"]);
        }

        [Fact]
        public void GuestLookupRefusesUnknownAmbiguousAndDeletedGuests()
        {
            var find = Text("TryGetGuestOperationFailed");
            // The rule text is formatted with a second resource text that names the scope
            // searched.
            Fails("api/v1/guests/tryFindGuest", Auth("nobody" + Guid.NewGuid(), "Email"), find, Text("GuestWithCardNotFound", Text("ByEmail")));
            Assert.Equal(1, (int)host.Send(HttpMethod.Post, "api/v1/guests/tryFindGuest", Auth("nobody", "Email")).Body["faultReason"]);  // GuestNotFound
            Fails("api/v1/guests/tryFindGuest", Auth("nobody" + Guid.NewGuid(), "CertificateNumber"), find, Text("GuestWithCardNotFound", Text("ByCertificateNumber")));
            // Two guests of the main server's data hold card 4004.
            Fails("api/v1/guests/tryFindGuest", Auth("4004", "CardNumber"), find, Text("AmbiguousGuestByCardNumber"));
            // This phone belongs to a guest marked deleted in the sample data.
            Fails("api/v1/guests/tryFindGuest", Auth("+79007778899", "Phone"), find, Text("GuestIsDeleted"));
            // A deleted guest's card also blocks checkin, and the refusal then carries the checkin
            // operation's text.
            Fails("api/v1/checkin", new { orderId = Guid.NewGuid(), number = "x", sum = 1, authData = Auth("3003", "CardNumber") }, Text("CheckinOperationFailed"), Text("GuestIsDeleted"));
        }

        [Fact]
        public void BindCardToPhoneAddsCardThatFindsTheGuest()
        {
            var phone = Register();
            var card = "B" + Guid.NewGuid().ToString("N");
            G("bindCardToPhone", new { phone, cardNumber = card, cardTrack = "T" + card });
            var id = (Guid)G("tryFindGuest", Auth(phone, "Phone"))["guest"]["id"];
            // The new number and its track both resolve to the guest found by phone.
            Assert.Equal(id, (Guid)G("tryFindGuest", Auth(card, "CardNumber"))["guest"]["id"]);
            Assert.Equal(id, (Guid)G("tryFindGuest", Auth("T" + card, "CardTrack"))["guest"]["id"]);
        }

        [Fact]
        public void BindCardToPhoneRefusesTakenNumberAndTrack()
        {
            var phone = Register();
            var op = Text("BindCardToPhoneFailed");
            // Card 1001 and track T1001 belong to a sample guest, so binding either one to another
            // phone is refused.
            Fails("api/v1/guests/bindCardToPhone", new { phone, cardNumber = "1001" }, op, Text("BindCardToPhoneFailedCardNumberExists"));
            // A fresh card number makes only the track clash, and the refusal text is formatted
            // with the name of the guest holding the track.
            Fails("api/v1/guests/bindCardToPhone", new { phone, cardNumber = "B" + Guid.NewGuid().ToString("N"), cardTrack = "T1001" },
                op, Text("BindCardToPhoneFailedCardTrackExists", "Иван Петров"));
        }

        [Fact]
        public void RegisterGuestRefusesTakenNumberAndTrack()
        {
            var op = Text("RegisterGuestFailed");
            // Registration reuses the binding refusal texts under its own operation text.
            Fails("api/v1/guests/registerGuest", new { name = "Dup", phone = "+7" + Guid.NewGuid().ToString("N"), cardNumber = "1001" }, op, Text("BindCardToPhoneFailedCardNumberExists"));
            var phone = "+7" + Guid.NewGuid().ToString("N");
            Fails("api/v1/guests/registerGuest", new { name = "Dup", phone, cardNumber = "N" + phone, cardTrack = "T1001" },
                op, Text("BindCardToPhoneFailedCardTrackExists", "Иван Петров"));
            // The refused attempts leave the sample owner of card 1001 unchanged.
            Assert.Equal("Иван Петров", (string)G("tryFindGuest", Auth("1001", "CardNumber"))["guest"]["name"]);
            // The refused registration leaves no guest behind.
            Assert.Equal(HttpStatusCode.BadRequest, host.Send(HttpMethod.Post, "api/v1/guests/tryFindGuest", Auth(phone, "Phone")).Status);
        }

        [Fact]
        public void UserWalletsListsOnlyUsableWallets()
        {
            var result = G("userWallets", new { authData = Auth("1001", "CardNumber") });
            Assert.Equal(Guid.Parse("a1000000-0000-0000-0000-000000000001"), (Guid)result["guestId"]);
            // The sample guest holding card 1001 gets exactly one wallet listed.
            Assert.Equal(new[] { Guid.Parse("b1000000-0000-0000-0000-000000000001") }, result["wallets"].Select(w => (Guid)w["id"]));
            // A freshly registered guest gets an empty list, not an error.
            Assert.Empty(G("userWallets", new { authData = Auth(Register(), "Phone") })["wallets"]);
        }

        [Fact]
        public void SetReferrerIsReadBackAndNotSelf()
        {
            var guest = Register();
            var referrer = Register();
            // The guest is found by phone and the referrer by card number, so the two auth data
            // each use their own scope.
            var set = G("setReferrer", new { authData = Auth(guest, "Phone"), referrerAuthData = Auth("N" + referrer, "CardNumber") });
            Assert.Equal("Guest " + referrer, (string)set["name"]);
            // Reading back through the guest's email shows the referrer was stored on the guest
            // itself.
            var info = G("getReferrerInfo", Auth(guest + "@test", "Email"));
            Assert.Equal((Guid)set["id"], (Guid)info["id"]);
            Assert.Equal("Guest " + referrer, (string)info["name"]);
            // The guest's own track is refused as a referrer.
            Fails("api/v1/guests/setReferrer", new { authData = Auth(guest, "Phone"), referrerAuthData = Auth("T" + guest, "CardTrack") },
                Text("SetReferrerFailed"), Text("GuestCannotBeOwnReferrer"));
        }

        [Fact]
        public void GetCertificateInfoGivesStateAndOwner()
        {
            var info = G("getCertificateInfo", new { certificateNumber = "G-CERT-OWNED" });
            Assert.Equal(500m, (decimal)info["balance"]);
            Assert.True((bool)info["isActivated"]);
            Assert.Equal("Мария Сидорова", (string)info["guestName"]);
            // A certificate blocked with a reason returns that reason in blockReason.
            Assert.Equal("Утерян владельцем", (string)G("getCertificateInfo", new { certificateNumber = "CERT-BLOCKED-REASON" })["blockReason"]);
            // Only the year is checked, so the exact day and time of expiresOn do not matter.
            Assert.Equal(2020, ((DateTime)G("getCertificateInfo", new { certificateNumber = "CERT-EXPIRED" })["expiresOn"]).Year);
            Fails("api/v1/guests/getCertificateInfo", new { certificateNumber = "none" }, Text("GetCertificateInfoFailed"), Text("CertificateWithNumberNotFound"));
        }

        [Fact]
        public void ActivateCertificateOnlyOnce()
        {
            // The test relies on no earlier test having activated G-CERT-NEW, since activation is
            // not undone.
            Assert.False((bool)G("getCertificateInfo", new { certificateNumber = "G-CERT-NEW" })["isActivated"]);
            G("activateCertificate", new { certificateNumber = "G-CERT-NEW" });
            Assert.True((bool)G("getCertificateInfo", new { certificateNumber = "G-CERT-NEW" })["isActivated"]);
            var op = Text("CertificateActivationFailed");
            // A second activation of the same certificate is refused.
            Fails("api/v1/guests/activateCertificate", new { certificateNumber = "G-CERT-NEW" }, op, Text("CertificateIsAlreadyActivated"));
            Fails("api/v1/guests/activateCertificate", new { certificateNumber = "none" }, op, Text("CertificateWithNumberNotFound"));
        }

        [Fact]
        public void RegisteredGuestPaysPartOfOrderFromActivatedCertificate()
        {
            var orderId = Checkin(Auth(Register(), "Phone"));
            // Activation comes before binding because bindCertificate refuses a certificate that
            // is not activated.
            G("activateCertificate", new { certificateNumber = "G-CERT-PAY" });
            Bind(orderId, "G-CERT-PAY");
            // The 300 is taken from the bound certificate, whose balance then reads 700.
            host.Post("api/v1/pay", new { orderId, sum = 300 });
            var payments = host.Post("api/v1/getPayments", new { orderId });
            Assert.Equal(300m, (decimal)payments["paidSum"]);
            Assert.Equal(Guid.Parse("c2000000-0000-0000-0000-000000000001"), (Guid)payments["payments"][0]["certificateId"]);
            Assert.Equal(700m, (decimal)G("getCertificateInfo", new { certificateNumber = "G-CERT-PAY" })["balance"]);
        }

        [Fact]
        public void AbortAndRefundLetTheCertificateBeBoundAgain()
        {
            // All three orders bind CERT-ACTIVE in turn, so the later binds succeed only because
            // abort and refund released it.
            var aborted = Checkin();
            Bind(aborted, "CERT-ACTIVE");
            host.Post("api/v1/pay", new { orderId = aborted, sum = 150 });
            host.Post("api/v1/abort", new { orderId = aborted });

            var refunded = Checkin();
            Bind(refunded, "CERT-ACTIVE");
            host.Post("api/v1/pay", new { orderId = refunded, sum = 200 });
            host.Post("api/v1/close", new { orderId = refunded });
            host.Post("api/v1/refund", new { orderId = refunded });

            var orderId = Checkin();
            Bind(orderId, "CERT-ACTIVE");
            // The full order sum of 1000 is then paid from the certificate.
            host.Post("api/v1/pay", new { orderId, sum = 1000 });
            Assert.Equal(1000m, (decimal)host.Post("api/v1/getPayments", new { orderId })["paidSum"]);
        }

        [Fact]
        public void CertificatePaymentRefusesEmptyAndShortBalance()
        {
            var op = Text("PayOperationFailed");
            var empty = Checkin();
            Bind(empty, "G-CERT-EMPTY");
            // An empty balance is refused even for a payment of 1.
            Fails("api/v1/pay", new { orderId = empty, sum = 1 }, op, Text("CertificateBalanceIsEmpty"));
            var small = Checkin();
            Bind(small, "G-CERT-SMALL");
            // The message is formatted with the 150 asked for and the 100 available.
            Fails("api/v1/pay", new { orderId = small, sum = 150 }, op, Text("NotEnoughMoneyOnCertificateBalance", 150, 100));
            // Paying on an order with no bound certificate is refused as certificate not found.
            Fails("api/v1/pay", new { orderId = Checkin(), sum = 1 }, op, Text("CertificateNotFound"));
        }

        [Fact]
        public void BindCertificateRefusesEachState()
        {
            var orderId = Checkin();
            // This local function hides the fixture's static Refused, and its operation text is
            // formatted with the certificate number and the order id.
            void Refused(Guid order, string number, string rule) =>
                Fails("api/v1/bindCertificate", new { orderId = order, certificateNumber = number }, Text("CertificateBindToOrderError", number, order), rule);
            Refused(orderId, "none", Text("CertificateNotFound"));
            Refused(orderId, "CERT-DELETED", Text("CertificateIsDeleted"));
            Refused(orderId, "CERT-BLOCKED", Text("CertificateIsBlocked"));
            Refused(orderId, "CERT-BLOCKED-REASON", Text("CertificateIsBlockedWithReason", "Утерян владельцем"));
            Refused(orderId, "CERT-EXPIRED", Text("CertificateIsExpired"));
            Refused(orderId, "CERT-NOT-ACTIVATED", Text("CertificateIsNotActivated"));
            // A certificate that has an owner is refused on an order opened without that guest.
            Refused(orderId, "G-CERT-OWNED", Text("CertificateBelongsToGuestDiffferentFromOrder"));
            Bind(orderId, "G-CERT-A");
            // Once bound to one open order, a certificate cannot be bound to another.
            Refused(Checkin(), "G-CERT-A", Text("CertificateIsAlreadyUsed"));
            // An order that already holds a certificate refuses a second one.
            Refused(orderId, "G-CERT-B", Text("AnotherCertificateIsBindedToOrder"));
            // The owner's own order takes the owner's certificate.
            Bind(Checkin(Auth("2002", "CardNumber")), "G-CERT-OWNED");
        }
    }
}
