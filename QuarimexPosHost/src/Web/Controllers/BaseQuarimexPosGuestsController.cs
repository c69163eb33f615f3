/*
 * Maps the guest HTTP actions onto IQuarimexGuestService, each forwarding its request object
 * unchanged and returning the service result. Routes and authorization come from the V1 and V2
 * subclasses.
 */
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using midaRex.Pos.Common.Services;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    public class BaseQuarimexPosGuestsController : ApiBaseQuarimexController<IQuarimexGuestService>, IQuarimexGuestsService
    {
        public BaseQuarimexPosGuestsController(IQuarimexGuestService service) : base(service)
        {
        }

        [HttpPost]
        [ActionName("bindCardToPhone")]
        public void BindCardToPhone(BindCardToPhoneRequest request) => Service.BindCardToPhone(request);

        [HttpPost]
        [ActionName("userWallets")]
        public UserWalletsResult GetUserWallets(UserWalletsRequest request) => Service.GetUserWallets(request);

        [HttpPost]
        [ActionName("getCertificateInfo")]
        public CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request) => Service.GetCertificateInfo(request);

        [HttpPost]
        [ActionName("registerGuest")]
        public void RegisterGuest(RegisterGuestRequest request) => Service.RegisterGuest(request);

        /// <summary>
        /// tryFindGuest and getReferrerInfo take AuthData directly as the body rather than a
        /// dedicated request type.
        /// </summary>
        [HttpPost]
        [ActionName("tryFindGuest")]
        public AuthorizeResult TryFindGuest(AuthData authData) => Service.TryFindGuest(authData);

        [HttpPost]
        [ActionName("setReferrer")]
        public ReferrerInfo SetReferrer(SetReferrerRequest request) => Service.SetReferrer(request);

        [HttpPost]
        [ActionName("getReferrerInfo")]
        public ReferrerInfo GetReferrerInfo(AuthData request) => Service.GetReferrerInfo(request);

        [HttpPost]
        [ActionName("activateCertificate")]
        public void ActivateCertificate(ActivateCertificateRequest request) => Service.ActivateCertificate(request);
    }
}
