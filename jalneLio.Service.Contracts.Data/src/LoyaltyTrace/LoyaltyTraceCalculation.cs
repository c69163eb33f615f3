/*
 * Serves as the root of a loyalty trace: program traces hold marketing campaign traces, which in
 * turn hold binding traces.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.LoyaltyTrace
{
    [DataContract]
    public sealed class LoyaltyTraceCalculation
    {
        /// <summary>
        /// Starts with an empty list so that Programs is not null by default. The other constructor
        /// stores whatever list it is given.
        /// </summary>
        public LoyaltyTraceCalculation()
        {
            Programs = new List<ProgramTrace>();
        }

        public LoyaltyTraceCalculation(IList<ProgramTrace> programs)
        {
            Programs = programs;
        }

        [DataMember(Name = "programs")]
        public IList<ProgramTrace> Programs { get; set; }
    }
}
