/*
 * Turns an SMS wallet type into its display name, taken from the project's string resources.
 */
using jalneLio.Service.Contracts.Data.SMS;
using jalneLio.Service.Contracts.Properties;

namespace jalneLio.Service.Contracts.Data.Extensions
{
    public static class EnumLocalizationExtensions
    {
        public static string GetLocalizedName(this LegalEntityWalletType walletType)
        {
            switch (walletType) {
                case LegalEntityWalletType.SubscriptionSms:
                    return Resources.LegalEntityWalletTypeSubscriptionSms;
                case LegalEntityWalletType.DeliverySms:
                    return Resources.LegalEntityWalletTypeDeliverySms;
                case LegalEntityWalletType.ServiceSms:
                    return Resources.LegalEntityWalletTypeServiceSms;
                default:
                    // Any value without a resource entry, including an undefined number cast to
                    // the enum, falls back to ToString, which gives the member name or the bare
                    // number.
                    return walletType.ToString();
            }
        }
    }
}
