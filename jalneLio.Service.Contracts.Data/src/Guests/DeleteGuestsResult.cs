/*
 * Reports the outcome of deleting guests as either a deleted count or an error text, each set by
 * its own constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class DeleteGuestsResult
    {

        public DeleteGuestsResult(int count)
        {
            Count = count;
        }

        /// <summary>
        /// Count stays 0 here, so callers tell the two cases apart by whether Exception is null.
        /// </summary>
        public DeleteGuestsResult(string exception)
        {
            Exception = exception;
        }

        [DataMember]
        public int Count { get; private set; }

        [DataMember]
        public string Exception { get; private set; }
    }
}
