/*
 * Exposes the shared guest actions under api/v1/guests and marks the whole controller as allowing
 * anonymous access.
 */
using midaRex.Pos.Common.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    [ApiController]
    [AllowAnonymous]
    [Route("api/v1/guests/[action]")]
    public class QuarimexPosGuestsV1Controller : BaseQuarimexPosGuestsController
    {
        public QuarimexPosGuestsV1Controller(IQuarimexGuestService service) : base(service)
        {
        }
    }
}
