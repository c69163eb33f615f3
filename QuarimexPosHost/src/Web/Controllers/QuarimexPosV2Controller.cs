/*
 * Exposes the shared POS actions under api/v2 with [Authorize] on the controller; getAccessToken
 * stays open through its own [AllowAnonymous].
 */
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    [ApiController]
    [Authorize]
    [Route("api/v2/[action]")]
    public class QuarimexPosV2Controller : BaseQuarimexPosController
    {
        public QuarimexPosV2Controller(UniformSynchronizeService syncService, IQuarimexPosService service) : base(syncService, service)
        {
        }
    }
}
