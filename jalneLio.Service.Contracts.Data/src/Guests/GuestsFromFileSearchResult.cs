/*
 * Returns the guest ids found by a search from a file, together with a count and the elapsed time
 * as text.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract(Name = "GuestsFromFileSearchResult")]
    public class GuestsFromFileSearchResult
    {
        [DataMember(IsRequired = false)]
        public List<System.Guid> GuestsIds { get; set; }

        /// <summary>
        /// Count is set on its own and is not derived from GuestsIds, which is optional and may be
        /// absent.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Count { get; set; }

        [DataMember(IsRequired = false)]
        public string ElapsedTime { get; set; }
    }
}
