/*
 * Authorizes each MVC request by decrypting the AccessToken header and putting the terminal id and
 * terminal group id into thread-local values for later code. Requests with an anonymous filter
 * pass untouched, and requests whose path contains getAccessToken only record the client address
 * and user agent. Any other request whose token does not yield an ITerminalAccessToken fails with
 * an ApiException carrying 401.
 */
using braratroBiz.Auth.Security;
using midaRex.Pos.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.Exceptions;
using Microsoft.AspNetCore.Mvc.Authorization;
using Microsoft.AspNetCore.Mvc.Filters;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

namespace Quarimex.Pos.Host.Web.Auth
{
    public class AccessTokenAuthorizationFilter : IAsyncAuthorizationFilter
    {
        public Task OnAuthorizationAsync(AuthorizationFilterContext context)
        {
            if (context.Filters.FirstOrDefault(f => f is IAllowAnonymousFilter) != null)
                return Task.CompletedTask;

            var request = context.HttpContext.Request;
            // This is a substring match, so any path containing getAccessToken anywhere is exempt
            // from the token check.
            if (request.Path.Value.Contains("getAccessToken"))
            {
                // The connection's remote address wins; X-Forwarded-For is read only when that
                // address is null, and "undefined" is used when neither is present.
                var ip = request.HttpContext.Connection.RemoteIpAddress?.ToString() ??
                         (request.Headers.Keys.Contains("X-Forwarded-For")
                             ? request.Headers["X-Forwarded-For"].ToString()
                             : "undefined");
                var ua = request.Headers["User-Agent"];

                ThreadLocalCollection.SetIfHasValue("clientAddress", ip);
                ThreadLocalCollection.SetIfHasValue("clientUserAgent", ua);
                return Task.CompletedTask;
            }

            var accessTokenService = CommonServiceLocator.ServiceLocator.Current.GetInstance<IAccessTokenService<IAccessTokenData, IAccessToken>>();

            // A correlation id is created only when none is set yet, and this happens before the
            // token check can throw.
            ThroughCorrelationId.GenerateCorrelationIdIfEmpty();

            var accessToken = request.Headers["AccessToken"];
            var terminalAccessToken = accessTokenService.DecryptAndCheck(accessToken);
            // A null result also fails this type pattern, so an undecodable token and a token of
            // another kind both end in the 401 exception.
            if (!(terminalAccessToken is ITerminalAccessToken token))
                throw new ApiException("Wrong access token", HttpStatusCode.Unauthorized);
            ThreadLocalCollection.SetValue("terminalId", token.TerminalId);

            ThreadLocalCollection.SetValue("terminalGroupId", request.Headers["terminalGroupId"]);
            return Task.CompletedTask;
        }
    }
}
