/*
 * Middleware whose Invoke passes every request straight to the next delegate without changing it.
 */
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Threading.Tasks;

namespace Quarimex.Pos.Host.Web.Extensions
{
    class UnWrappingMiddleware
    {
        private readonly RequestDelegate next;

        public UnWrappingMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task Invoke(HttpContext context)
        {
            await next(context);
        }

        /// <summary>
        /// A JProperty yields its value as text; any other token yields its first child's text, or
        /// null when it has no children.
        /// </summary>
        private string GetTokenValue(JToken bodyToken)
        {
            if (bodyToken is JProperty tokenProperty)
            {
                return tokenProperty.Value.ToString();
            }

            return bodyToken.First?.ToString();
        }
    }
}
