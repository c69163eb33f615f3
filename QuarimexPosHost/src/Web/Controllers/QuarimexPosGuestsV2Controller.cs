/*
 * Exposes the shared guest actions under api/v2/guests and requires an authenticated user for
 * every action through [Authorize].
 */
using midaRex.Pos.Common.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/v2/guests/[action]")]
    public class QuarimexPosGuestsV2Controller : BaseQuarimexPosGuestsController
    {
        public QuarimexPosGuestsV2Controller(IQuarimexGuestService service) : base(service)
        {
        }
    }
}
