/*
 * A data contract that carries an API error as an HTTP status code and a message, both serialized
 * as data members.
 */
using System.Net;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    [DataContract]
    public class ErrorInfo
    {
        [DataMember]
        public HttpStatusCode HttpStatusCode { get; set; }

        [DataMember]
        public string Message { get; set; }
    }
}
