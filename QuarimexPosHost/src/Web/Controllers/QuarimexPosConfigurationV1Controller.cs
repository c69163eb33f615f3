/*
 * Serves the POS configuration API under api/v1/posConfiguration with anonymous access on every
 * action. Settings updates, ping, forced synchronization and forced command fetch go straight to
 * QuarimexPosConfigurationService. Database restart, backup and access grant are handed to static
 * methods of QuarimexPosConfigurationController together with the session manager, the service
 * and, for restart and backup, the vendor-specific factory.
 */
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Common.Services;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.DAL;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    [ApiController]
    [AllowAnonymous]
    [Route("api/v1/posConfiguration/[action]")]
    public class QuarimexPosConfigurationV1Controller : ApiBaseQuarimexController<QuarimexPosConfigurationService>, IQuarimexPosConfigurationService
    {
        /// <summary>
        /// Kept only to be passed into the static database restart and backup calls.
        /// </summary>
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly HibernateSessionManager sessionManager;

        public QuarimexPosConfigurationV1Controller(HibernateSessionManager sessionManager, IVendorSpecificFactory vendorSpecificFactory, QuarimexPosConfigurationService service) : base(service)
        {
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.sessionManager = sessionManager;
        }

        [HttpPost]
        [ActionName("updateSettings")]
        public void UpdateSettings(QuarimexPosSettings settings) => Service.UpdateSettings(settings);

        [HttpGet]
        [ActionName("ping")]
        public PingResult Ping() => Service.Ping();

        [HttpPost]
        [ActionName("forceSynchronize")]
        public void ForceSynchronize() => Service.ForceSynchronize();

        [HttpPost]
        [ActionName("forceGetCommands")]
        public void ForceGetCommands() => Service.ForceGetCommands();

        /// <summary>
        /// With [FromForm], login and password must arrive as form fields, so callers post
        /// form-encoded data rather than JSON.
        /// </summary>
        [HttpPost]
        [ActionName("restartLocalDbInstance")]
        public void RestartLocalDbInstance([FromForm] string login, [FromForm] string password) => QuarimexPosConfigurationController.RestartLocalDbInstance(sessionManager, Service, vendorSpecificFactory, login, password);

        [HttpPost]
        [ActionName("backupLocalDbInstance")]
        public void BackupLocalDbInstance([FromForm] string login, [FromForm] string password) => QuarimexPosConfigurationController.BackupLocalDbInstance(sessionManager, Service, vendorSpecificFactory, login, password);

        /// <summary>
        /// userName has no binding attribute and matches no route value, so as a simple type under
        /// [ApiController] it is read from the query string.
        /// </summary>
        [HttpPost]
        [ActionName("grantAccess")]
        public GrantAccessResult GrantAccess([FromForm] string login, [FromForm] string password, string userName) => QuarimexPosConfigurationController.GrantAccess(sessionManager, Service, login, password, userName);
    }
}
