// Stands in for System.ServiceModel.Web.WebFaultException<T>, which Mono's runtime lacks:
// a fault carrying a detail and the HTTP status to answer with. Declared in the host's namespace
// so that the host binds to it ahead of the framework type.
using System.Net;
using System.ServiceModel;

namespace Quarimex.Pos.Host
{
    public class WebFaultException<T> : FaultException<T>
    {
        public WebFaultException(T detail, HttpStatusCode statusCode)
            : base(detail, new FaultReason(statusCode.ToString()))
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
