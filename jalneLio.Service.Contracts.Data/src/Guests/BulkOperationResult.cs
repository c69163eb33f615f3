/*
 * Holds the counts from a bulk operation over a batch. The two factories build all-or-nothing
 * results in which every item either succeeded or failed.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class BulkOperationResult
    {
        [DataMember(IsRequired = true, Name = "total")]
        public int Total { get; set; }

        [DataMember(IsRequired = true, Name = "succeeded")]
        public int Succeeded { get; set; }

        [DataMember(IsRequired = true, Name = "failed")]
        public int Failed { get; set; }


        /// <summary>
        /// For example, Fail(3) gives Total 3, Failed 3 and Succeeded 0. A mixed outcome has to be
        /// built with the setters.
        /// </summary>
        public static BulkOperationResult Fail(int count)
        {
            return new BulkOperationResult { Total = count, Failed = count };
        }

        public static BulkOperationResult Success(int count)
        {
            return new BulkOperationResult { Total = count, Succeeded = count };
        }
    }
}
