/*
 * A console example that builds contract objects and prints what their helpers return. It covers
 * wallet type names, bulk results, a scheduled task stage driven through two iterations, an SMS
 * configuration wrapper, guest and external id requests, an import result and a push serialized
 * with Json.NET.
 */
using System;
using System.Threading;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.Extensions;
using jalneLio.Service.Contracts.Data.Guests;
using jalneLio.Service.Contracts.Data.Push;
using jalneLio.Service.Contracts.Data.SMS;
using jalneLio.Service.Contracts.Data.ScheduledTask;
using jalneLio.Service.Contracts.Exceptions;
using Newtonsoft.Json;

namespace ContractsExample
{
    public static class Program
    {
        public static void Main()
        {
            // Enum.GetValues yields the three LegalEntityWalletType values, so three lines are
            // printed.
            foreach (LegalEntityWalletType type in Enum.GetValues(typeof(LegalEntityWalletType)))
                Console.WriteLine($"Wallet {type}: {type.GetLocalizedName()}");

            var ok = BulkOperationResult.Success(5);
            var failed = BulkOperationResult.Fail(3);
            Console.WriteLine($"Bulk success: total {ok.Total}, succeeded {ok.Succeeded}, failed {ok.Failed}");
            Console.WriteLine($"Bulk fail: total {failed.Total}, succeeded {failed.Succeeded}, failed {failed.Failed}");

            // Two iterations are driven. The first reports 40 and then 10 and succeeds after a 20
            // ms pause; the second ends with the error "Timeout". The next statement prints what
            // the stage has accumulated.
            var stage = new ScheduledTaskStageResult("ImportGuests");
            stage.StartIteration();
            stage.ReportProgress(40);
            stage.ReportProgress(10);
            Thread.Sleep(20);
            stage.SetSuccess();
            stage.StartIteration();
            stage.SetError("Timeout");
            Console.WriteLine($"Stage {stage.Stage}: iterations {stage.Iterations}, progress {stage.Progress}, " +
                $"fails {stage.Fails}, last error '{stage.LastErrorMessage}', time {stage.ExecutionTime} ms");

            var wrapper = new SmsServiceConfigurationWrapper(true, new SmsServiceConfiguration("Co", null, null, null, "gate", 2775));
            // Only SmsProviderConfigurationInvalidException is caught while Configuration is read,
            // so any other exception ends Main.
            try
            {
                Console.WriteLine(wrapper.Configuration.Gate);
            }
            catch (SmsProviderConfigurationInvalidException e)
            {
                Console.WriteLine($"Broken SMS configuration refused: {e.Message}");
            }

            var guest = new BraratroBizPrivateGuestInfo { LastName = "Ivanov", FirstName = "Ivan", MiddleName = "Ivanovich", GuestId = Guid.NewGuid() };
            Console.WriteLine($"Guest: {guest}");
            // The request is turned into a string by ToString when it is concatenated, and its
            // OrganizationId is Guid.Empty.
            Console.WriteLine("Activation: " + new ExternalIdActivationRequest { ExternalId = "+79000000000", Track = "T1", OrganizationId = Guid.Empty, User = "admin" });
            Console.WriteLine("Deletion: " + new ExternalIdDeletionRequest { Phone = "+79000000000", OrganizationExternalId = "ORG1", User = "admin" });

            var import = new ScheduledImportGuestsResult { Imported = 10, Exists = 3, Failed = 2 };
            Console.WriteLine($"Import processed: {import.Processed}");

            var push = new GuestMagnetCardChangedNotificationPushData(Guid.NewGuid(), Guid.NewGuid(), null,
                GuestSubscriptionNotificationTypes.GuestMagnetCardChanged, Guid.NewGuid(), "CardChanged", "secret",
                "2024-01-01T00:00:00Z", Guid.NewGuid(), "1001", "track1001", false);
            Console.WriteLine("Push JSON: " + JsonConvert.SerializeObject(push));
        }
    }
}
