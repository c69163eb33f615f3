/*
 * Exposes the shared POS actions under api/v1 with the whole controller allowing anonymous access.
 */
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    [ApiController]
    [AllowAnonymous]
    [Route("api/v1/[action]")]
    public class QuarimexPosV1Controller : BaseQuarimexPosController
    {
        public QuarimexPosV1Controller(UniformSynchronizeService syncService, IQuarimexPosService service) : base(syncService, service)
        {
        }
    }
}
