/*
 * Base class for the POS API services: it routes each operation through the request pipeline and
 * shares guest, wallet and certificate lookups. Call and CallCached wrap a session-and-request
 * delegate into an inner handler, ask the pipeline builder for a wrapped handler named after the
 * calling method, and run it on the request. Run does the same for operations with no result. The
 * pipeline supplies the CallContext whose session the delegate receives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Front;
using jalneLio.Service.Contracts.Front.Exceptions;
using midaRex.Pos.Common;
using midaRex.Pos.Common.RequestPipeline;
using NHibernate;
using NHibernate.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;

namespace Quarimex.Pos.Host
{
    public abstract class BaseQuarimexPosService
    {
        protected readonly IPosApiPipelineBuilder Pipeline;
        protected readonly ISessionManager SessionManager;

        protected BaseQuarimexPosService(IPosApiPipelineBuilder pipeline, ISessionManager sessionManager)
        {
            Pipeline = pipeline;
            SessionManager = sessionManager;
        }

        /// <summary>
        /// Yields ' terminalId=X', with a leading space, when the current thread holds a terminal
        /// id, and otherwise an empty string, so it can be appended to log messages directly.
        /// </summary>
        public static string TerminalIdForLog
        {
            get
            {
                var terminalId = ThreadLocalCollection.GetValue("terminalId");
                return terminalId == null ? string.Empty : " terminalId=" + terminalId;
            }
        }

        /// <summary>
        /// The wrapped handler is built anew on every call, and CallerMemberName makes the public
        /// API method's name the pipeline's method name.
        /// </summary>
        protected TResponse Call<TRequest, TResponse>(TRequest request, Func<ISession, TRequest, TResponse> func, string frontMessage, [CallerMemberName] string methodName = null) =>
            Pipeline.WrapHandler(Handler(func), methodName, frontMessage).Handle(request);

        protected TResponse CallCached<TRequest, TResponse>(TRequest request, Func<ISession, TRequest, TResponse> func, string frontMessage, [CallerMemberName] string methodName = null)
            where TRequest : IPosCachedRequest =>
            Pipeline.WrapHandlerCached(Handler(func), methodName, frontMessage).Handle(request);

        /// <summary>
        /// Returns null from the adapted delegate so the void action fits the pipeline's response
        /// type.
        /// </summary>
        protected void Run<TRequest>(TRequest request, Action<ISession, TRequest> action, string frontMessage, [CallerMemberName] string methodName = null) =>
            Call<TRequest, object>(request, (session, r) => { action(session, r); return null; }, frontMessage, methodName);

        /// <summary>
        /// Only the session is taken from the call context; the terminal id it also holds is not
        /// passed to the delegate.
        /// </summary>
        private static IPosApiHandler<Tuple<CallContext, TRequest>, TResponse> Handler<TRequest, TResponse>(Func<ISession, TRequest, TResponse> func) =>
            new FuncPosApiHandler<Tuple<CallContext, TRequest>, TResponse>(t => func(t.Item1.Session, t.Item2));

        /// <summary>The one guest lookup by credential and search scope.</summary>
        protected static Guest FindGuest(ISession session, AuthData authData)
        {
            var credential = authData.Credential;
            List<Guid> guestIds;
            string scopeText;
            switch (authData.SearchScope)
            {
                case SearchScope.CardNumber:
                    // Distinct collapses several cards belonging to one guest; two or more guests
                    // sharing the number raise an ambiguity error.
                    guestIds = session.Query<GuestCard>().Where(c => c.Number == credential).Select(c => c.GuestId).Distinct().ToList();
                    if (guestIds.Count > 1)
                        throw new BusinessProcessException($"Several guests have card number {credential}", Resources.AmbiguousGuestByCardNumber);
                    scopeText = Resources.ByCardNumber;
                    break;
                case SearchScope.CardTrack:
                    // Matches the credential against either the track or the card number, with no
                    // ambiguity check, so the first guest found is used.
                    guestIds = session.Query<GuestCard>().Where(c => c.Track == credential || c.Number == credential).Select(c => c.GuestId).ToList();
                    scopeText = Resources.ByCardTrack;
                    break;
                case SearchScope.Phone:
                    guestIds = session.Query<Guest>().Where(g => g.Phone == credential).Select(g => g.Id).ToList();
                    scopeText = Resources.ByUserPhoneNumber;
                    break;
                case SearchScope.Email:
                    guestIds = session.Query<Guest>().Where(g => g.Email == credential).Select(g => g.Id).ToList();
                    scopeText = Resources.ByEmail;
                    break;
                case SearchScope.CertificateNumber:
                    // Certificates with no owning guest are skipped.
                    guestIds = session.Query<Certificate>().Where(c => c.Number == credential && c.GuestId != null).Select(c => c.GuestId.Value).ToList();
                    scopeText = Resources.ByCertificateNumber;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(authData), authData.SearchScope, "Unknown search scope");
            }

            // Ids that no longer load a guest are skipped, and the first one that does is used. An
            // empty list, or ids that all fail to load, raise a not-found error carrying
            // FaultReason.GuestNotFound.
            var guest = guestIds.Select(id => session.Get<Guest>(id)).FirstOrDefault(g => g != null);
            if (guest == null)
                throw new JalneLioException($"Guest not found by {authData.SearchScope} '{credential}'", string.Format(Resources.GuestWithCardNotFound, scopeText),
                    FaultReason.GuestNotFound);
            // A deleted guest is still found but is rejected with a business error rather than a
            // not-found error.
            if (guest.IsDeleted)
                throw new BusinessProcessException($"Guest {guest.Id} is deleted", Resources.GuestIsDeleted);
            return guest;
        }

        /// <summary>
        /// Only active, non-deleted wallets of the guest, projected into WalletInfo after the query
        /// has run.
        /// </summary>
        protected static List<WalletInfo> UsableWallets(ISession session, Guid guestId) =>
            session.Query<Wallet>().Where(w => w.GuestId == guestId && !w.IsDeleted && w.IsActive).ToList()
                .Select(w => new WalletInfo { Id = w.Id, Name = w.Name, Balance = w.Balance }).ToList();

        protected static GuestInfo ToGuestInfo(ISession session, Guest guest) => new GuestInfo
        {
            Id = guest.Id,
            Name = guest.Name,
            Phone = guest.Phone,
            Email = guest.Email,
            DiscountPercent = guest.DiscountPercent,
            Wallets = UsableWallets(session, guest.Id)
        };

        /// <summary>
        /// Returns the first certificate with exactly this number, or null when none exists.
        /// </summary>
        protected static Certificate FindCertificate(ISession session, string number) =>
            session.Query<Certificate>().FirstOrDefault(c => c.Number == number);
    }
}
