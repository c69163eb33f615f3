/*
 * Reports an operation on the guests of a named corporate nutrition program: how many guests were
 * requested and how many were affected.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class CorporateNutritionGuestsOperationResult
    {
        /// <summary>
        /// This constructor is protected and marked obsolete, so outside code has to use the
        /// three-argument constructor.
        /// </summary>
        [System.Obsolete("For serialization only")]
        protected CorporateNutritionGuestsOperationResult()
        {
        }

        /// <summary>
        /// Nothing ties the two counts together. For example, 10 requested and 7 affected are
        /// stored exactly as given.
        /// </summary>
        public CorporateNutritionGuestsOperationResult(int requestedGuestsCount, int affectedGuestsCount, string corporateNutritionProgramName)
        {
            RequestedGuestsCount = requestedGuestsCount;
            AffectedGuestsCount = affectedGuestsCount;
            CorporateNutritionProgramName = corporateNutritionProgramName;
        }

        [DataMember]
        public int RequestedGuestsCount { get; protected set; }

        [DataMember]
        public int AffectedGuestsCount { get; protected set; }

        [DataMember]
        public string CorporateNutritionProgramName { get; protected set; }
    }
}
