/*
 * Unit tests of the contract data types that run without starting the host, checking the values
 * and wire shapes those types produce. The stage test shifts the static SystemTime.Offset and
 * restores it in a finally block, so later tests see real time again. RoundTrip writes a value
 * with DataContractSerializer and reads it back from the same stream. It returns both the XML text
 * and the copy, so a test can check element names and restored values together.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.Extensions;
using jalneLio.Service.Contracts.Data.Guests;
using jalneLio.Service.Contracts.Data.Push;
using jalneLio.Service.Contracts.Data.SMS;
using jalneLio.Service.Contracts.Data.ScheduledTask;
using jalneLio.Service.Contracts.Exceptions;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Program.Tests
{
    public class ContractsDataTests
    {
        [Fact]
        public void WalletTypesHaveTheirResourceNames()
        {
            // The expected strings are the resource texts for each wallet type, so editing those
            // resources breaks these asserts.
            Assert.Equal("SMS по подписке", LegalEntityWalletType.SubscriptionSms.GetLocalizedName());
            Assert.Equal("SMS о доставке", LegalEntityWalletType.DeliverySms.GetLocalizedName());
            Assert.Equal("Сервисные SMS", LegalEntityWalletType.ServiceSms.GetLocalizedName());
        }

        [Fact]
        public void UnknownWalletTypeFallsBackToItsNumber()
        {
            // 99 matches no named member of the enum, and GetLocalizedName then returns the
            // numeric value as text.
            Assert.Equal("99", ((LegalEntityWalletType)99).GetLocalizedName());
        }

        [Fact]
        public void BulkFactoriesPutTheCountOnOneSide()
        {
            var ok = BulkOperationResult.Success(5);
            var failed = BulkOperationResult.Fail(3);
            // Each factory sets Total to its count and puts the whole count on one side, the other
            // side staying zero.
            Assert.Equal(new[] { 5, 5, 0 }, new[] { ok.Total, ok.Succeeded, ok.Failed });
            Assert.Equal(new[] { 3, 0, 3 }, new[] { failed.Total, failed.Succeeded, failed.Failed });
        }

        [Fact]
        public void StageSuccessCountsIterationProgressAndSessionTime()
        {
            var stage = new ScheduledTaskStageResult("import");
            try
            {
                stage.StartIteration();
                // Progress reports accumulate, so 40 and then 10 give the 50 checked below.
                stage.ReportProgress(40);
                stage.ReportProgress(10);
                // Moving SystemTime forward by 2.5 seconds makes SetSuccess measure at least 2500
                // since StartIteration, and the upper bound of 3000 leaves room for the real time
                // the test takes.
                SystemTime.Offset = TimeSpan.FromMilliseconds(2500);
                stage.SetSuccess();
            }
            finally
            {
                // The offset is static state, so it is reset even if a step throws; otherwise
                // later tests would run on a shifted clock.
                SystemTime.Offset = TimeSpan.Zero;
            }
            Assert.Equal(1, stage.Iterations);
            Assert.Equal(50, stage.Progress);
            Assert.InRange(stage.ExecutionTime, 2500, 3000);
            Assert.Equal(0, stage.Fails);
        }

        [Fact]
        public void StageErrorCountsFailureAndKeepsMessage()
        {
            var stage = new ScheduledTaskStageResult("import");
            stage.StartIteration();
            // Each SetError that follows a StartIteration counts one more failure.
            stage.SetError("timeout");
            stage.StartIteration();
            stage.SetError("refused");
            Assert.Equal(2, stage.Iterations);
            Assert.Equal(2, stage.Fails);
            // Only the latest message is kept, and the earlier "timeout" is gone.
            Assert.Equal("refused", stage.LastErrorMessage);
        }

        [Fact]
        public void BrokenSmsConfigurationIsRefusedEvenWhenStored()
        {
            var configuration = new SmsServiceConfiguration("c", null, null, null, "gate", 1);
            // With the broken flag false, the wrapper hands back the very instance it was given.
            Assert.Same(configuration, new SmsServiceConfigurationWrapper(false, configuration).Configuration);
            var broken = new SmsServiceConfigurationWrapper(true, configuration);
            // With the flag true, reading Configuration throws even though a configuration object
            // is stored.
            Assert.Throws<SmsProviderConfigurationInvalidException>(() => broken.Configuration);
        }

        [Fact]
        public void GuestLogStringIsNameAndId()
        {
            var id = Guid.NewGuid();
            // The log string is last, first and middle name separated by spaces, then the guest id
            // in parentheses.
            Assert.Equal($"A B C ({id})", new BraratroBizPrivateGuestInfo { LastName = "A", FirstName = "B", MiddleName = "C", GuestId = id }.ToString());
        }

        [Fact]
        public void RequestLogStringsNameTheirParts()
        {
            var activation = new ExternalIdActivationRequest { ExternalId = "P", Track = "T", OrganizationId = Guid.Empty, User = "U", CardNumber = "N" };
            // ExternalId is labelled phone, and CardNumber is set here yet absent from the
            // expected text.
            Assert.Equal($"phone:P,track:T,org:{Guid.Empty},user:U", activation.ToString());
            // The deletion string labels Phone as phone, OrganizationExternalId as org and User as
            // user.
            Assert.Equal("phone:P,org:O,user:U", new ExternalIdDeletionRequest { Phone = "P", OrganizationExternalId = "O", User = "U" }.ToString());
        }

        [Fact]
        public void ImportProcessedSumsAllCounters()
        {
            // Processed is 10 + 3 + 2 = 15, the sum of imported, existing and failed guests.
            Assert.Equal(15, new ScheduledImportGuestsResult { Imported = 10, Exists = 3, Failed = 2 }.Processed);
        }

        [Fact]
        public void PushDataSerializesWithItsIdAndCamelCaseKeys()
        {
            var id = Guid.NewGuid();
            var push = new GuestActionNotificationRequestPushData(id, Guid.NewGuid(), null, Guid.NewGuid(), "S", "+7", "hi",
                "pwd", "2024-01-01", GuestSubscriptionNotificationTypes.GuestActionNotification, "tx");
            // Serializing with default settings and parsing the result back lets the test read the
            // property names exactly as they go on the wire.
            var json = JObject.Parse(JsonConvert.SerializeObject(push));
            Assert.Equal(id, (Guid)json["id"]);
            Assert.Equal("pwd", (string)json["subscriptionPassword"]);
            Assert.Equal("2024-01-01", (string)json["changedOn"]);
            // The notification type is written as its enum name, not its number.
            Assert.Equal("GuestActionNotification", (string)json["notificationType"]);
            Assert.Equal("S", (string)json["sender"]);
        }

        [Fact]
        public void CategoryPushWritesCategoryUnderBothKeys()
        {
            var category = Guid.NewGuid();
            var push = new GuestCategoryBindingChangedSubscriptionNotificationPushData(Guid.NewGuid(), Guid.NewGuid(), null,
                GuestSubscriptionNotificationTypes.GuestCategoryBindingChanged, Guid.NewGuid(), "tx", "pwd", "2024-01-01", category);
            var json = JObject.Parse(JsonConvert.SerializeObject(push));
            Assert.Equal(category, (Guid)json["categoryId"]);
            // The same category id also appears under a second key whose first character is an
            // escaped code point, so a reader of either spelling gets the value.
            Assert.Equal(category, (Guid)json["\u0441ategoryId"]);
        }

        [Fact]
        public void DataContractsKeepWireNamesThroughRoundTrip()
        {
            var card = new GuestCardInfo { Id = Guid.NewGuid(), OrganizationOrNetworkId = Guid.NewGuid(), Number = "1" };
            var (cardXml, cardBack) = RoundTrip(card);
            // The element name is pinned as written, and it differs from the property name, so
            // renaming the data member would break XML already in use.
            Assert.Contains("<organizationOrNetwordId>", cardXml);
            Assert.Equal(card.OrganizationOrNetworkId, cardBack.OrganizationOrNetworkId);
            var (bulkXml, bulkBack) = RoundTrip(BulkOperationResult.Fail(3));
            // Fail(3) writes its failed count under a lower-case element name.
            Assert.Contains("<failed>3</failed>", bulkXml);
            Assert.Equal(3, bulkBack.Total);
        }

        private static (string, T) RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The XML text is taken from the buffer before reading back, so the asserts can
                // look at element names.
                var xml = System.Text.Encoding.UTF8.GetString(stream.ToArray());
                // WriteObject leaves the position at the end of the stream, and without this
                // rewind ReadObject would find no data.
                stream.Position = 0;
                return (xml, (T)serializer.ReadObject(stream));
            }
        }
    }
}
