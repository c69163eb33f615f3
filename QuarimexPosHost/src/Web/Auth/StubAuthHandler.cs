/*
 * Authentication handler for the "Stub" scheme that succeeds on every request without reading
 * anything from it. The ticket holds one NameIdentifier claim with an empty value, an identity
 * whose authentication type is the handler's name, and the current scheme's name.
 * StubAuthSchemeOptions adds nothing to the base options.
 */
using System.Collections.Generic;
using System.Security.Claims;
using System.Security.Principal;
using System.Text.Encodings.Web;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authentication;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Quarimex.Pos.Host.Web.Auth
{
    public class StubAuthSchemeOptions : AuthenticationSchemeOptions
    {

    }

    public class StubAuthHandler : AuthenticationHandler<StubAuthSchemeOptions>
    {
        public static readonly string Token = "Stub (?<token>.*)";

        public const string StubAuthScheme = "Stub";

        public StubAuthHandler(IOptionsMonitor<StubAuthSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, ISystemClock clock)
            : base(options, logger, encoder, clock)
        {
        }

        protected override Task<AuthenticateResult> HandleAuthenticateAsync()
        {
            // A ClaimsIdentity built with a non-empty authentication type reports IsAuthenticated
            // as true, so [Authorize] endpoints accept the request.
            var authenticateResult = AuthenticateResult.Success(new AuthenticationTicket(
                new ClaimsPrincipal(
                    new ClaimsIdentity(
                        new List<Claim>
                        {
                            new Claim(ClaimTypes.NameIdentifier, ""),
                        }, 
                        nameof(StubAuthHandler))), 
                Scheme.Name));

            return Task.FromResult(authenticateResult);
        }
    }
}
