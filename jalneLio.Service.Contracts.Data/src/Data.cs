/*
 * Contract namespaces holding data-free placeholder classes, the enums that callers exchange as
 * numbers or flags, and the exception for a broken SMS provider configuration.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// The DataContract classes here declare no data members, so they serialize with no content.
    /// </summary>
    [DataContract]
    public class OrganizationShort
    {
    }

    [DataContract]
    public class Network
    {
    }

    /// <summary>
    /// Unlike the classes around it, this one carries no DataContract attribute.
    /// </summary>
    public class CorporateNutritionOrganization
    {
    }
}

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Each value is a power of two, so values combine: Read | Write is 3 and Read | Manage is 5.
    /// None is 0, so HasFlag(None) is true for any value.
    /// </summary>
    [Flags]
    public enum BraratroBizPermissions
    {
        None = 0,
        Read = 1,
        Write = 2,
        Manage = 4
    }
}

namespace jalneLio.Service.Contracts.Data.Editors
{
    public enum EditorType
    {
        String = 0,
        Text = 1,
        Integer = 2,
        Decimal = 3,
        Boolean = 4,
        DateTime = 5,
        Button = 6
    }
}

namespace jalneLio.Service.Contracts.Data.Guests
{
    public enum MagnetCardType
    {
        Physical = 0,
        Virtual = 1
    }
}

namespace jalneLio.Service.Contracts.Data.License
{
    [DataContract]
    public class LicenseModule
    {
    }
}

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
    /// <summary>
    /// The campaign itself, held by MarketingCampaignWithBindings and MarketingCampaignWithCno.
    /// </summary>
    public class MarketingCampaign
    {
    }

    /// <summary>
    /// Stage of the calculation in which a binding or action runs.
    /// </summary>
    public enum ActionConditionSection
    {
        Calculation = 0,
        Payment = 1,
        OrderClose = 2
    }
}

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    [DataContract]
    public class MigrateToNetworkConflicts
    {
    }
}

namespace jalneLio.Service.Contracts.Data.SMS
{
    /// <summary>
    /// The contracts' Resources class has one string per value, keyed as LegalEntityWalletType
    /// followed by the value name.
    /// </summary>
    public enum LegalEntityWalletType
    {
        SubscriptionSms = 0,
        DeliverySms = 1,
        ServiceSms = 2
    }

    public enum SmsProviders
    {
        Default = 0,
        Smpp = 1,
        Http = 2
    }
}

namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
    public interface ITransactionInfo
    {
    }
}

namespace jalneLio.Service.Contracts.Exceptions
{
    public class SmsProviderConfigurationInvalidException : Exception
    {
        /// <summary>
        /// The message is fixed and does not name which setting is invalid.
        /// </summary>
        public SmsProviderConfigurationInvalidException()
            : base("SMS provider configuration is invalid")
        {
        }
    }
}
