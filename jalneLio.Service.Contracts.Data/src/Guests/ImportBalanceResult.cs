/*
 * Adds two counts to the base import result: guests included in the program and guests whose
 * balance was updated.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data.Guests;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ImportBalanceResult : BaseImportResult
    {
        [DataMember(IsRequired = true)]
        public int AmountOfGuestsIncludedInProgram { get; set; }

        [DataMember(IsRequired = true)]
        public int AmountOfGuestsWithUpdatedBalance { get; set; }

    }
}
