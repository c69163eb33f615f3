/*
 * Implements the guest operations on the database session that Run and Call pass to each lambda,
 * together with a resource message for the call's failure. Guests are looked up by FindGuest from
 * the request's credentials. Refusals are raised as BusinessProcessException with a technical text
 * and a user text. Cards go through AddCard, which keeps a card number or track from being held by
 * two guests, and certificates go through LoadCertificate. Changes to loaded guests and
 * certificates are made on the entities themselves, with no Save call.
 */
using System.Linq;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using NHibernate;
using NHibernate.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;

namespace Quarimex.Pos.Host
{
    public class QuarimexGuestService : BaseQuarimexPosService, IQuarimexGuestService
    {
        public QuarimexGuestService(IPosApiPipelineBuilder pipeline, ISessionManager sessionManager) : base(pipeline, sessionManager)
        {
        }

        /// <summary>
        /// The guest is saved before AddCard, which reads guest.Id for its ownership checks and for
        /// the new card's GuestId; a card is added only when a number or a track is given.
        /// </summary>
        public void RegisterGuest(RegisterGuestRequest request) => Run(request, (session, r) =>
        {
            var guest = new Guest { Name = r.Name, Phone = r.Phone, Email = r.Email };
            session.Save(guest);
            if (!string.IsNullOrEmpty(r.CardNumber) || !string.IsNullOrEmpty(r.CardTrack))
                AddCard(session, guest, r.CardNumber, r.CardTrack);
        }, Resources.RegisterGuestFailed);

        /// <summary>
        /// Only the phone identifies the guest here: the guest found with SearchScope.Phone gets
        /// the card, under AddCard's rules.
        /// </summary>
        public void BindCardToPhone(BindCardToPhoneRequest request) => Run(request, (session, r) =>
            AddCard(session, FindGuest(session, new AuthData { Credential = r.Phone, SearchScope = SearchScope.Phone }), r.CardNumber, r.CardTrack),
            Resources.BindCardToPhoneFailed);

        public UserWalletsResult GetUserWallets(UserWalletsRequest request) => Call(request, (session, r) =>
        {
            var guest = FindGuest(session, r.AuthData);
            return new UserWalletsResult { GuestId = guest.Id, Wallets = UsableWallets(session, guest.Id) };
        }, Resources.GetUserWalletsFailed);

        public AuthorizeResult TryFindGuest(AuthData authData) =>
            Call(authData, (session, a) => new AuthorizeResult { Guest = ToGuestInfo(session, FindGuest(session, a)) }, Resources.TryGetGuestOperationFailed);

        public ReferrerInfo SetReferrer(SetReferrerRequest request) => Call(request, (session, r) =>
        {
            var guest = FindGuest(session, r.AuthData);
            var referrer = FindGuest(session, r.ReferrerAuthData);
            // Both lookups go through FindGuest, and comparing their Ids refuses a request whose
            // two credentials lead to the same guest.
            if (referrer.Id == guest.Id)
                throw new BusinessProcessException($"Guest {guest.Id} can't be own referrer", Resources.GuestCannotBeOwnReferrer);
            // Any referrer the guest had before is overwritten.
            guest.ReferrerId = referrer.Id;
            return ToReferrerInfo(referrer);
        }, Resources.SetReferrerFailed);

        public ReferrerInfo GetReferrerInfo(AuthData request) => Call(request, (session, a) =>
        {
            var referrerId = FindGuest(session, a).ReferrerId;
            // Returns null when the guest has no referrer set.
            return referrerId.HasValue ? ToReferrerInfo(session.Get<Guest>(referrerId.Value)) : null;
        }, Resources.GetReferrerInfoFailed);

        public CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request) => Call(request, (session, r) =>
        {
            var certificate = LoadCertificate(session, r.CertificateNumber);
            // A certificate with no owner yields GuestId and GuestName both null.
            var owner = certificate.GuestId.HasValue ? session.Get<Guest>(certificate.GuestId.Value) : null;
            return new CertificateInfoResult
            {
                Number = certificate.Number,
                Balance = certificate.Balance,
                IsActivated = certificate.IsActivated,
                IsBlocked = certificate.IsBlocked,
                BlockReason = certificate.BlockReason,
                IsDeleted = certificate.IsDeleted,
                ExpiresOn = certificate.ExpiresOn,
                GuestId = certificate.GuestId,
                GuestName = owner?.Name
            };
        }, Resources.GetCertificateInfoFailed);

        public void ActivateCertificate(ActivateCertificateRequest request) => Run(request, (session, r) =>
        {
            var certificate = LoadCertificate(session, r.CertificateNumber);
            // A second activation is refused with an error rather than ignored.
            if (certificate.IsActivated)
                throw new BusinessProcessException($"Certificate {certificate.Number} is already activated", Resources.CertificateIsAlreadyActivated);
            certificate.IsActivated = true;
        }, Resources.CertificateActivationFailed);

        /// <summary>Gives the guest a card; a card number or track that another guest holds is refused.</summary>
        private static void AddCard(ISession session, Guest guest, string cardNumber, string cardTrack)
        {
            // An empty number skips this check, and cards the guest already holds pass, so only
            // another guest's card is refused. The number is checked before the track, so a card
            // clashing on both reports the number.
            if (!string.IsNullOrEmpty(cardNumber) && session.Query<GuestCard>().Any(c => c.Number == cardNumber && c.GuestId != guest.Id))
                throw new BusinessProcessException($"Card number {cardNumber} belongs to another guest", Resources.BindCardToPhoneFailedCardNumberExists);
            var trackCard = string.IsNullOrEmpty(cardTrack) ? null : session.Query<GuestCard>().FirstOrDefault(c => c.Track == cardTrack && c.GuestId != guest.Id);
            // The holder is loaded so the user message can name them; the name is null if that
            // guest record is missing.
            if (trackCard != null)
                throw new BusinessProcessException($"Card track {cardTrack} belongs to guest {trackCard.GuestId}",
                    string.Format(Resources.BindCardToPhoneFailedCardTrackExists, session.Get<Guest>(trackCard.GuestId)?.Name));
            session.Save(new GuestCard { GuestId = guest.Id, Number = cardNumber, Track = cardTrack });
        }

        /// <summary>
        /// Callers here fail at once with CertificateWithNumberNotFound, whereas BindCertificate
        /// uses FindCertificate directly and maps a missing certificate to its own message.
        /// </summary>
        private static Certificate LoadCertificate(ISession session, string number) =>
            FindCertificate(session, number) ?? throw new BusinessProcessException($"Certificate {number} not found", Resources.CertificateWithNumberNotFound);

        private static ReferrerInfo ToReferrerInfo(Guest referrer) => new ReferrerInfo { Id = referrer.Id, Name = referrer.Name };
    }
}
