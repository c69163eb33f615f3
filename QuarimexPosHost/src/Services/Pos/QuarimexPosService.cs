/*
 * Runs the order lifecycle of a POS terminal on the database session that Run, Call and CallCached
 * pass to each lambda. Checkin creates or refreshes an order, storing its items as JSON and
 * recomputing the guest discount. While the order is Open, Pay takes money from a guest wallet or
 * the bound certificate, deducting the balance at once and recording a Hold payment. Cancel, Reset
 * and Abort return held payments to their source; Close leaves them held, and only a Closed order
 * can be refunded, which returns them as Refunded. Combo pricing expands order items into units
 * and matches them by product code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using braratroBiz.Auth.Security;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Front;
using jalneLio.Service.Contracts.Front.Exceptions;
using jalneLio.Common.Hibernate;
using midaRex.Pos.Common.RequestPipeline;
using midaRex.Pos.Common.Services;
using Newtonsoft.Json;
using NHibernate;
using NHibernate.Linq;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Monitoring;
using Quarimex.Pos.Host.Properties;

namespace Quarimex.Pos.Host
{
    public class QuarimexPosService : BaseQuarimexPosService, IQuarimexPosService
    {
        private readonly QuarimexPosConfigurationService configurationService;
        private readonly IAccessTokenService<IAccessTokenData, IAccessToken> accessTokenService;

        public QuarimexPosService(IPosApiPipelineBuilder pipeline, ISessionManager sessionManager, QuarimexPosConfigurationService configurationService,
            IAccessTokenService<IAccessTokenData, IAccessToken> accessTokenService)
            : base(pipeline, sessionManager)
        {
            this.configurationService = configurationService;
            this.accessTokenService = accessTokenService;
        }

        /// <summary>
        /// userName goes to Call as the request and comes back to the lambda as login.
        /// </summary>
        public string GetAccessToken(string userName, string password, string terminalId, string clientProtocol, string clientType, string machineName, string rmsVersion) =>
            Call(userName, (session, login) =>
            {
                var check = configurationService.CheckLoginPassword(session.TryGetSingleton<PosSettings>(), login, password);
                if (!check.Success)
                    throw new BusinessProcessException("Login or password check failed: " + check.Message, check.Message);
                // An empty or null clientProtocol skips this check; otherwise it must be at least
                // ProtocolVersion, and text int.Parse can't read makes it throw.
                if (!string.IsNullOrEmpty(clientProtocol) && int.Parse(clientProtocol) < QuarimexPosConfigurationService.ProtocolVersion)
                    throw new BusinessProcessException($"Client protocol {clientProtocol} is lower than {QuarimexPosConfigurationService.ProtocolVersion}",
                        Resources.PosClientProtocolVersionCantBeLower);
                // A null terminalId falls back to QuarimexPosController.DefaultTerminalId.
                return accessTokenService.Encrypt(new TerminalAccessTokenData(terminalId ?? QuarimexPosController.DefaultTerminalId));
            }, Resources.GetAccessTokenFailed);

        public CheckinResult Checkin(CheckinRequest request) => Call(request, (session, r) =>
        {
            // Checkin works as an upsert keyed by OrderId: an existing order is reopened and
            // overwritten, and a new one is saved only at the end.
            var existing = session.Get<Order>(r.OrderId);
            var order = existing ?? new Order { Id = r.OrderId };
            order.Number = r.Number;
            order.Status = OrderStatus.Open;
            // Without AuthData the order keeps any guest it had. The guest is bound before
            // SetItems because ApplyDiscount, called there, reads order.GuestId.
            if (r.AuthData != null)
                order.GuestId = FindGuest(session, r.AuthData).Id;
            SetItems(session, order, r.Items, r.Sum);
            if (existing == null)
                session.Save(order);
            return ToResult(session, order);
        }, Resources.CheckinOperationFailed);

        public AuthorizeResult Authorize(AuthorizeRequest request) => Call(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId);
            var guest = FindGuest(session, r.AuthData);
            order.GuestId = guest.Id;
            // Recomputes DiscountSum from the newly bound guest's DiscountPercent.
            ApplyDiscount(session, order);
            return new AuthorizeResult { Guest = ToGuestInfo(session, guest) };
        }, Resources.AuthorizeOperationFailed);

        public void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request) => Run(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId);
            // Refused when the order isn't Open or has a held payment, since Pay matched any
            // wallet payment against this guest. With no guest, ApplyDiscount then sets
            // DiscountSum to 0.
            if (order.Status != OrderStatus.Open || HeldPayments(session, order).Any())
                throw new BusinessProcessException($"Guest can't be unbound from order {order.Id}", Resources.CannotUnbindGuestFromOrder);
            order.GuestId = null;
            ApplyDiscount(session, order);
        }, Resources.UpdateOrderOperationFailed);

        public CheckinResult UpdateOrder(UpdateOrderRequest request) => Call(request, (session, r) =>
        {
            // Unlike Pay or Close, no status is required here: the items of an order in any status
            // can be replaced, and the discount is recomputed.
            var order = LoadOrder(session, r.OrderId);
            SetItems(session, order, r.Items, r.Sum);
            return ToResult(session, order);
        }, Resources.UpdateOrderOperationFailed);

        public CheckinResult GetPayments(GetPaymentsRequest request) =>
            Call(request, (session, r) => ToResult(session, LoadOrder(session, r.OrderId)), Resources.GetPaymentsOperationFailed);

        public void Pay(PayRequest request) => Run(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId, OrderStatus.Open);
            // The payment starts as Hold and the balance is deducted at once; ReturnPayment adds
            // it back on cancel, reset, abort or refund.
            var payment = new Payment { OrderId = order.Id, Sum = r.Sum, Status = PaymentStatus.Hold, CreatedOn = SystemTime.UtcNow };
            if (r.WalletId.HasValue)
            {
                var wallet = session.Get<Wallet>(r.WalletId.Value);
                // A wallet of another guest is reported as not found, and an order without a guest
                // can't pay from a wallet that has one.
                if (wallet == null || wallet.GuestId != order.GuestId)
                    throw new BusinessProcessException($"Wallet {r.WalletId} of the guest of order {order.Id} not found", null);
                if (wallet.IsDeleted)
                    throw new BusinessProcessException($"Wallet {wallet.Id} is deleted", Resources.UserWalletIsDeleted);
                if (!wallet.IsActive)
                    throw new BusinessProcessException($"Wallet {wallet.Id} is not active", Resources.UserWalletIsNotActive);
                // Example: balance 300 and sum 500 fail with NotEnoughMoney, naming both amounts;
                // a balance equal to the sum passes and drops to 0.
                if (wallet.Balance < r.Sum)
                    throw new JalneLioException($"Wallet {wallet.Id} balance {wallet.Balance} is less than {r.Sum}",
                        string.Format(Resources.NotEnoughMoneyOnUserWalletBalance, r.Sum, wallet.Balance), FaultReason.NotEnoughMoney);
                wallet.Balance -= r.Sum;
                payment.WalletId = wallet.Id;
            }
            else
            {
                var certificate = order.CertificateId.HasValue ? session.Get<Certificate>(order.CertificateId.Value) : null;
                if (certificate == null)
                    throw new BusinessProcessException($"No certificate is bound to order {order.Id}", Resources.CertificateNotFound);
                // An empty or negative balance gets its own message before the shortfall check:
                // balance 0 reports empty, while balance 200 for a sum of 250 reports both
                // amounts.
                if (certificate.Balance <= 0)
                    throw new JalneLioException($"Certificate {certificate.Number} balance is empty", Resources.CertificateBalanceIsEmpty, FaultReason.NotEnoughMoney);
                if (certificate.Balance < r.Sum)
                    throw new JalneLioException($"Certificate {certificate.Number} balance {certificate.Balance} is less than {r.Sum}",
                        string.Format(Resources.NotEnoughMoneyOnCertificateBalance, r.Sum, certificate.Balance), FaultReason.NotEnoughMoney);
                certificate.Balance -= r.Sum;
                payment.CertificateId = certificate.Id;
            }
            // Every check comes before the deduction and this Save, so a refused payment changes
            // neither a balance nor the payment records.
            session.Save(payment);
        }, Resources.PayOperationFailed);

        public void CancelPay(CancelPayRequest request) => Run(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId, OrderStatus.Open);
            // Only a held payment of this order can be cancelled; an unknown, foreign or already
            // returned id is reported as not found.
            var payment = HeldPayments(session, order).FirstOrDefault(p => p.Id == r.PaymentId)
                ?? throw new BusinessProcessException($"Held payment {r.PaymentId} of order {order.Id} not found", null);
            ReturnPayment(session, payment, PaymentStatus.Cancelled);
        }, Resources.CancelPayOperationFailed);

        /// <summary>
        /// Returns every held payment to its source as Cancelled, leaving the order Open with its
        /// certificate bound.
        /// </summary>
        public void Reset(ResetRequest request) =>
            Run(request, (session, r) => ReturnPayments(session, LoadOrder(session, r.OrderId, OrderStatus.Open), PaymentStatus.Cancelled), Resources.ResetOperationFailed);

        public void Abort(AbortRequest request) => Run(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId, OrderStatus.Open);
            ReturnPayments(session, order, PaymentStatus.Cancelled);
            // Unlike Reset, the certificate is released and the order moves from Open to Aborted,
            // so later Pay, Close or Reset calls are refused.
            ReleaseCertificate(session, order);
            order.Status = OrderStatus.Aborted;
        }, Resources.AbortOperationFailed);

        public CloseResult Close(CloseRequest request) => Call(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId, OrderStatus.Open);
            // Held payments stay Hold after closing; PaidSum is their sum, and DoRefund later
            // returns exactly these.
            order.Status = OrderStatus.Closed;
            return new CloseResult { Sum = order.Sum, DiscountSum = order.DiscountSum, PaidSum = HeldPayments(session, order).Sum(p => p.Sum) };
        }, Resources.CloseOperationFailed);

        public RefundResult Refund(RefundRequest request) =>
            Call(request, (session, r) => DoRefund(session, LoadOrder(session, r.OrderId)), Resources.RefundOperationFailed);

        /// <summary>
        /// Looks the order up by Number instead of Id; if several orders share a number, the first
        /// the query returns is refunded.
        /// </summary>
        public RefundResult RefundExternal(RefundExternalRequest request) => Call(request, (session, r) => DoRefund(session,
            session.Query<Order>().FirstOrDefault(o => o.Number == r.Number)
            ?? throw new BusinessProcessException($"Order with number {r.Number} not found", Resources.OrderNotFound)), Resources.RefundOperationFailed);

        /// <summary>
        /// The failure message is formatted before Run is called, with empty parts when request is
        /// null.
        /// </summary>
        public void BindCertificate(BindCertificateRequest request) => Run(request, (session, r) =>
        {
            var order = LoadOrder(session, r.OrderId);
            var certificate = FindCertificate(session, r.CertificateNumber);
            string error = null;
            // The first failing check decides the message, in this order: missing, deleted,
            // blocked, expired, not activated, used by another order, order holding another
            // certificate, owned by another guest. For example, a deleted and expired certificate
            // reports deleted.
            if (certificate == null) error = Resources.CertificateNotFound;
            else if (certificate.IsDeleted) error = Resources.CertificateIsDeleted;
            else if (certificate.IsBlocked)
                error = string.IsNullOrEmpty(certificate.BlockReason) ? Resources.CertificateIsBlocked : string.Format(Resources.CertificateIsBlockedWithReason, certificate.BlockReason);
            else if (certificate.ExpiresOn < SystemTime.UtcNow) error = Resources.CertificateIsExpired;
            else if (!certificate.IsActivated) error = Resources.CertificateIsNotActivated;
            else if (certificate.OrderId.HasValue && certificate.OrderId != order.Id) error = Resources.CertificateIsAlreadyUsed;
            else if (order.CertificateId.HasValue && order.CertificateId != certificate.Id) error = Resources.AnotherCertificateIsBindedToOrder;
            else if (certificate.GuestId.HasValue && certificate.GuestId != order.GuestId) error = Resources.CertificateBelongsToGuestDiffferentFromOrder;
            // Binding a certificate already linked to this same order passes every check, so a
            // repeated call changes nothing. A certificate with an owner can't go to an order
            // without a guest, since null differs from its GuestId.
            if (error != null)
                throw new BusinessProcessException($"Certificate {r.CertificateNumber} can't be bound to order {order.Id}", error);
            // Both sides of the link are set: the certificate counts as used by this order, and
            // Pay finds it through order.CertificateId.
            certificate.OrderId = order.Id;
            order.CertificateId = certificate.Id;
        }, string.Format(Resources.CertificateBindToOrderError, request?.CertificateNumber, request?.OrderId));

        public OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request) => Call(request, (session, r) =>
        {
            var items = Items(LoadOrder(session, r.OrderId));
            var combos = session.Query<Combo>().ToList();
            var result = new List<ComboInfo>();
            // Greedy search: each round picks the combo with the largest positive saving, which is
            // the regular price of the units it takes minus the combo price, and consumes those
            // units. For example, A at 100 ×2 and B at 50 ×1 with combo A+B at 120: round one
            // saves 30 and leaves A ×1 and B ×0; round two finds no complete combo and returns.
            while (true)
            {
                var best = combos
                    .Select(c => new { Combo = c, Taken = TakeComboItems(items, c) })
                    .Where(x => x.Taken != null)
                    .Select(x => new { x.Combo, x.Taken, Saving = x.Taken.Sum(i => i.Price) - x.Combo.Price })
                    .Where(x => x.Saving > 0)
                    .OrderByDescending(x => x.Saving)
                    .FirstOrDefault();
                if (best == null)
                    return new OptimalCombosResult { Combos = result };
                // Decrementing the shared OrderItem amounts removes the taken units from the next
                // round's expansion, and an item taken twice loses two.
                best.Taken.ForEach(i => i.Amount--);
                result.Add(new ComboInfo { ComboId = best.Combo.Id, Name = best.Combo.Name, Price = best.Combo.Price, ProductCodes = ProductCodes(best.Combo), Saving = best.Saving });
            }
        }, Resources.PickOptimalCombosOperationFailed);

        public decimal GetComboPrice(GetComboPriceRequest request) => CallCached(request, (session, r) =>
        {
            var combo = LoadCombo(session, r.ComboId);
            // CompleteCombo only validates here: the combo's own Price is returned, and an
            // incomplete item set raises an error.
            CompleteCombo(combo, r.Items);
            return combo.Price;
        }, Resources.GetComboPriceOperationFailed);

        public CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request) => CallCached(request, (session, r) =>
        {
            var combo = LoadCombo(session, r.ComboId);
            // Null items count as an empty list, and Price is returned whether or not the combo is
            // complete.
            return new CalculateComboPriceResult { IsComplete = TakeComboItems(r.Items ?? new List<OrderItem>(), combo) != null, Price = combo.Price };
        }, Resources.CheckAndGetComboPriceOperationFailed);

        public decimal GetComboProductPrice(GetComboProductPriceRequest request) => CallCached(request, (session, r) =>
        {
            var combo = LoadCombo(session, r.ComboId);
            var taken = CompleteCombo(combo, r.Items);
            // taken follows the order of the combo's product codes, and FindIndex picks the first
            // unit with the code when the combo lists it more than once.
            var index = taken.FindIndex(i => i.ProductCode == r.ProductCode);
            if (index < 0)
                throw new BusinessProcessException($"Product {r.ProductCode} is not part of combo {combo.Id}", null);
            var regularPrice = taken.Sum(i => i.Price);
            // Each share splits the combo price in proportion to regular prices, rounded to cents,
            // and a zero regular total gives 0. For example, combo 10 over three units at 1 gives
            // 3.33 and 3.33, and the last unit gets 10 − 6.66 = 3.34.
            Func<OrderItem, decimal> share = i => regularPrice == 0 ? 0 : Math.Round(combo.Price * i.Price / regularPrice, 2);
            // The last product takes the rounding remainder, so that the shares sum to the combo price.
            return index < taken.Count - 1 ? share(taken[index]) : combo.Price - taken.Take(index).Sum(share);
        }, Resources.GetComboProductPriceOperationFailed);

        // Stored in the call's own session: a second transaction beside it would wait on the database lock.
        public void PostFrontMonitoringData(PostFrontMonitoringDataRequest request) =>
            Run(request, (session, r) => Repositories.MonitoringEvent.Add(session, new MonitoringEvent(EventType.FrontMonitoring, r.Data)), string.Empty);

        /// <summary>
        /// With no requiredStatus the status isn't checked; a missing order fails with
        /// OrderNotFound before any status check.
        /// </summary>
        private static Order LoadOrder(ISession session, Guid orderId, OrderStatus? requiredStatus = null) =>
            CheckStatus(session.Get<Order>(orderId) ?? throw new BusinessProcessException($"Order {orderId} not found", Resources.OrderNotFound), requiredStatus);

        private static Order CheckStatus(Order order, OrderStatus? requiredStatus)
        {
            // The wrong-status error has no user message, only the technical text.
            if (requiredStatus.HasValue && order.Status != requiredStatus)
                throw new BusinessProcessException($"Order {order.Id} is {order.Status}, {requiredStatus} expected", null);
            return order;
        }

        private static void SetItems(ISession session, Order order, List<OrderItem> items, decimal sum)
        {
            // Null items are stored as an empty array. Sum comes from the request, not from the
            // items, and the discount is recomputed on it.
            order.ItemsJson = JsonConvert.SerializeObject(items ?? new List<OrderItem>());
            order.Sum = sum;
            ApplyDiscount(session, order);
        }

        /// <summary>
        /// A null ItemsJson and JSON that reads as null both give an empty list.
        /// </summary>
        private static List<OrderItem> Items(Order order) =>
            JsonConvert.DeserializeObject<List<OrderItem>>(order.ItemsJson ?? "[]") ?? new List<OrderItem>();

        private static void ApplyDiscount(ISession session, Order order)
        {
            var guest = order.GuestId.HasValue ? session.Get<Guest>(order.GuestId.Value) : null;
            // The discount is a percent of the order sum, rounded to cents with Math.Round's
            // default to-even rule: 1000 at 5% gives 50, and 99.99 at 7% gives 7.00 (from 6.9993).
            // No guest, or a missing guest record, gives 0.
            order.DiscountSum = guest == null ? 0 : Math.Round(order.Sum * guest.DiscountPercent / 100, 2);
        }

        /// <summary>
        /// ToList materializes the query, so callers can change payment statuses while walking the
        /// list.
        /// </summary>
        private static List<Payment> HeldPayments(ISession session, Order order) =>
            session.Query<Payment>().Where(p => p.OrderId == order.Id && p.Status == PaymentStatus.Hold).ToList();

        private static decimal ReturnPayments(ISession session, Order order, PaymentStatus status)
        {
            var payments = HeldPayments(session, order);
            payments.ForEach(p => ReturnPayment(session, p, status));
            // DoRefund reports this total as RefundedSum.
            return payments.Sum(p => p.Sum);
        }

        private static void ReturnPayment(ISession session, Payment payment, PaymentStatus status)
        {
            // The sum goes back where Pay took it from: the wallet when WalletId is set, otherwise
            // the certificate.
            if (payment.WalletId.HasValue)
                session.Get<Wallet>(payment.WalletId.Value).Balance += payment.Sum;
            else
                session.Get<Certificate>(payment.CertificateId.Value).Balance += payment.Sum;
            payment.Status = status;
        }

        /// <summary>An aborted or refunded order lets go of its certificate, so that another order can take it.</summary>
        private static void ReleaseCertificate(ISession session, Order order)
        {
            // Only the certificate's side of the link is cleared; the order keeps its
            // CertificateId.
            if (order.CertificateId.HasValue)
                session.Get<Certificate>(order.CertificateId.Value).OrderId = null;
        }

        private static RefundResult DoRefund(ISession session, Order order)
        {
            // Only a Closed order can be refunded, and its still-held payments are returned as
            // Refunded.
            CheckStatus(order, OrderStatus.Closed);
            var refundedSum = ReturnPayments(session, order, PaymentStatus.Refunded);
            ReleaseCertificate(session, order);
            order.Status = OrderStatus.Refunded;
            return new RefundResult { RefundedSum = refundedSum };
        }

        private static CheckinResult ToResult(ISession session, Order order)
        {
            var guest = order.GuestId.HasValue ? session.Get<Guest>(order.GuestId.Value) : null;
            // All payments of the order are listed oldest first, including cancelled and refunded
            // ones; PaidSum counts only those still held.
            var payments = session.Query<Payment>().Where(p => p.OrderId == order.Id).OrderBy(p => p.CreatedOn).ToList();
            return new CheckinResult
            {
                OrderId = order.Id,
                Guest = guest == null ? null : ToGuestInfo(session, guest),
                Sum = order.Sum,
                DiscountSum = order.DiscountSum,
                PaidSum = payments.Where(p => p.Status == PaymentStatus.Hold).Sum(p => p.Sum),
                Payments = payments.Select(p => new PaymentInfo { Id = p.Id, WalletId = p.WalletId, CertificateId = p.CertificateId, Sum = p.Sum, Status = p.Status.ToString() }).ToList()
            };
        }

        private static Combo LoadCombo(ISession session, Guid comboId) =>
            session.Get<Combo>(comboId) ?? throw new BusinessProcessException($"Combo {comboId} not found", null);

        /// <summary>
        /// Splits on commas, drops empty entries and trims, so "A, B,,C" gives A, B and C; a code
        /// listed twice needs two units.
        /// </summary>
        private static List<string> ProductCodes(Combo combo) =>
            combo.ProductCodes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToList();

        /// <summary>One unit of an order line per product code of the combo, the dearest first; null when the items don't complete it.</summary>
        private static List<OrderItem> TakeComboItems(List<OrderItem> items, Combo combo)
        {
            // Each order line becomes Amount copies of itself, with the amount cast to int and
            // negatives treated as 0, sorted dearest first. For example, A×2 at 100 and B×1 at 50
            // against codes A,A,B give A, A, B; against A,B,B the second B is missing and null is
            // returned.
            var left = items.SelectMany(i => Enumerable.Repeat(i, Math.Max(0, (int)i.Amount))).OrderByDescending(i => i.Price).ToList();
            var taken = new List<OrderItem>();
            foreach (var code in ProductCodes(combo))
            {
                var item = left.FirstOrDefault(i => i.ProductCode == code);
                if (item == null)
                    return null;
                // Removing the matched unit keeps one unit from serving two codes.
                left.Remove(item);
                taken.Add(item);
            }
            return taken;
        }

        /// <summary>
        /// Null items count as an empty list, and an incomplete set raises an error instead of
        /// returning null.
        /// </summary>
        private static List<OrderItem> CompleteCombo(Combo combo, List<OrderItem> items) =>
            TakeComboItems(items ?? new List<OrderItem>(), combo) ?? throw new BusinessProcessException($"Items don't complete combo {combo.Id}", null);
    }
}
