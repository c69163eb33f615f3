/*
 * Middleware that replaces each "//" in the request path with "/" before passing the request on.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Threading.Tasks;

namespace Quarimex.Pos.Host.Web.Extensions
{
    class FixDoubleSlashesMiddleware
    {
        private readonly RequestDelegate next;

        public FixDoubleSlashesMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            if (context.Request.Path.Value?.Contains("//") ?? false)
            {
                // Replace makes one pass over non-overlapping matches, so "/a///b" becomes
                // "/a//b", not "/a/b".
                context.Request.Path = context.Request.Path.Value.Replace("//", "/");
            }

            await next.Invoke(context);
        }
    }
}
