/*
 * Base controller holding a logger created for the concrete subclass type and the injected service
 * T that derived controllers forward their actions to.
 */
using jalneLio.Common.Logging;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    public abstract class ApiBaseQuarimexController<T> : ControllerBase
    {
        protected readonly ILog Log;

        public T Service { get; protected set; }

        protected ApiBaseQuarimexController(T service)
        {
            Log = BraratroBizLogManager.GetLogger(GetType());
            Service = service;
        }
    }
}
