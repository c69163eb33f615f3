/*
 * Exposes guest, wallet, referral and certificate operations over WCF by forwarding each request
 * unchanged to the IQuarimexGuestService held by the base class and returning its result.
 */
using System;
using System.ServiceModel;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using midaRex.Pos.Common.Services;

// ReSharper disable once CheckNamespace
namespace Quarimex.Pos.Host
{
    /// <summary>
    /// One instance serves all calls, which may run in parallel on the shared service.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false, ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false)]
    public class QuarimexPosGuestsController : BaseQuarimexController<IQuarimexGuestService>, IQuarimexGuestsService
    {
        public QuarimexPosGuestsController(IQuarimexGuestService service) : base(service) { }

        #region IQuarimexGuestsService Members

        public void BindCardToPhone(BindCardToPhoneRequest request)
        {
            Service.BindCardToPhone(request);
        }

        public UserWalletsResult GetUserWallets(UserWalletsRequest request)
        {
            return Service.GetUserWallets(request);
        }

        public CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request)
        {
            return Service.GetCertificateInfo(request);
        }

        public void RegisterGuest(RegisterGuestRequest request)
        {
            Service.RegisterGuest(request);
        }

        /// <summary>
        /// TryFindGuest and GetReferrerInfo take bare AuthData instead of a request wrapper.
        /// </summary>
        public AuthorizeResult TryFindGuest(AuthData authData)
        {
            return Service.TryFindGuest(authData);
        }

        public ReferrerInfo SetReferrer(SetReferrerRequest request)
        {
            return Service.SetReferrer(request);
        }

        public ReferrerInfo GetReferrerInfo(AuthData request)
        {
            return Service.GetReferrerInfo(request);
        }

        /// <summary>
        /// Activation, card binding and registration return nothing, so failures reach the caller
        /// only as exceptions.
        /// </summary>
        public void ActivateCertificate(ActivateCertificateRequest request)
        {
            Service.ActivateCertificate(request);
        }

        #endregion IQuarimexGuestsService Members
    }
}
