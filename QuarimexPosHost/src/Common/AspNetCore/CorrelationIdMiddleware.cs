using System.Threading.Tasks;
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Http;

namespace jalneLio.Common.AspNetCore.Middleware
{
    /// <summary>
    /// Takes the request's correlation id (or makes one) for the rest of the request and returns
    /// it in the response.
    /// </summary>
    public class CorrelationIdMiddleware
    {
        public const string HeaderName = "X-Correlation-Id";

        private readonly RequestDelegate next;

        public CorrelationIdMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            ThroughCorrelationId.CorrelationId = context.Request.Headers[HeaderName];
            ThroughCorrelationId.GenerateCorrelationIdIfEmpty();
            context.Response.Headers[HeaderName] = ThroughCorrelationId.CorrelationId;
            await next(context);
        }
    }
}
