// Stand-in for the Microsoft.AspNetCore.HttpOverrides package: its 2.2.0 build is not served, and the served 2.3.x
// builds are compiled against ASP.NET Core 2.3 and Microsoft.Extensions 8.0, which the pinned 2.2 host cannot take.
// Only what the host calls: UseForwardedHeaders with X-Forwarded-For and X-Forwarded-Proto.
using System;
using System.Net;
using Microsoft.AspNetCore.HttpOverrides;

namespace Microsoft.AspNetCore.HttpOverrides
{
    [Flags]
    public enum ForwardedHeaders
    {
        None = 0,
        XForwardedFor = 1,
        XForwardedHost = 2,
        XForwardedProto = 4,
        All = XForwardedFor | XForwardedHost | XForwardedProto
    }

    public class ForwardedHeadersOptions
    {
        public ForwardedHeaders ForwardedHeaders { get; set; }
    }
}

namespace Microsoft.AspNetCore.Builder
{
    public static class ForwardedHeadersExtensions
    {
        /// <summary>
        /// Takes the client address and scheme from the last entry of X-Forwarded-For and X-Forwarded-Proto.
        /// </summary>
        public static IApplicationBuilder UseForwardedHeaders(this IApplicationBuilder app, ForwardedHeadersOptions options)
        {
            return app.Use(async (context, next) =>
            {
                if ((options.ForwardedHeaders & ForwardedHeaders.XForwardedFor) != 0
                    && IPAddress.TryParse(Last(context.Request.Headers["X-Forwarded-For"]), out var address))
                    context.Connection.RemoteIpAddress = address;

                var proto = Last(context.Request.Headers["X-Forwarded-Proto"]);
                if ((options.ForwardedHeaders & ForwardedHeaders.XForwardedProto) != 0 && !string.IsNullOrEmpty(proto))
                    context.Request.Scheme = proto;

                await next();
            });
        }

        private static string Last(string header)
        {
            var values = (header ?? string.Empty).Split(',');
            return values[values.Length - 1].Trim();
        }
    }
}
