/*
 * Guest-side operations of the POS host: registering guests and binding cards, finding guests,
 * their wallets and referrers, and reading or activating certificates, with QuarimexGuestService
 * implementing each over a database session.
 */
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;

namespace midaRex.Pos.Common.Services
{
    public interface IQuarimexGuestService
    {
        void BindCardToPhone(BindCardToPhoneRequest request);
        UserWalletsResult GetUserWallets(UserWalletsRequest request);
        CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request);
        void RegisterGuest(RegisterGuestRequest request);
        AuthorizeResult TryFindGuest(AuthData authData);
        ReferrerInfo SetReferrer(SetReferrerRequest request);
        ReferrerInfo GetReferrerInfo(AuthData request);
        void ActivateCertificate(ActivateCertificateRequest request);
    }
}
