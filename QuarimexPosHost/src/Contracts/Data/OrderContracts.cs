/*
 * JSON bodies for order operations. Each per-order request derives from OrderRequest, so each
 * carries the OrderId that ties it to one order. The empty subclasses exist only to give every
 * operation its own body type. CheckinResult is the common answer shape for checkin, update and
 * getPayments, combining the guest, the totals and the payment list.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quarimex.Pos.Contracts.Data.Guests;

namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>One order line; Price is the unit price.</summary>
    [DataContract]
    public class OrderItem
    {
        [DataMember(Name = "productCode")] public string ProductCode { get; set; }
        [DataMember(Name = "price")] public decimal Price { get; set; }
        /// <summary>
        /// Decimal, so a fractional quantity such as 0.5 can be sent.
        /// </summary>
        [DataMember(Name = "amount")] public decimal Amount { get; set; }
    }

    [DataContract]
    public class OrderRequest
    {
        /// <summary>
        /// Sent as orderId by every derived request. It is the only member the empty request types
        /// carry.
        /// </summary>
        [DataMember(Name = "orderId")] public Guid OrderId { get; set; }
    }

    [DataContract]
    public class CheckinRequest : OrderRequest
    {
        [DataMember(Name = "number")] public string Number { get; set; }
        /// <summary>
        /// Checkin sends the full item list and total, as update does, so a checkin can open an
        /// order that already has lines.
        /// </summary>
        [DataMember(Name = "items")] public List<OrderItem> Items { get; set; }
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
        /// <summary>
        /// Lets checkin identify the guest in the same call. AuthorizeRequest carries the same
        /// AuthData for an order that already exists.
        /// </summary>
        [DataMember(Name = "authData")] public AuthData AuthData { get; set; }
    }

    [DataContract]
    public class UpdateOrderRequest : OrderRequest
    {
        [DataMember(Name = "items")] public List<OrderItem> Items { get; set; }
        /// <summary>
        /// Update resends the whole item list and sum rather than a change set.
        /// </summary>
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
    }

    [DataContract]
    public class AuthorizeRequest : OrderRequest
    {
        [DataMember(Name = "authData")] public AuthData AuthData { get; set; }
    }

    /// <summary>
    /// This request and the six after it need nothing beyond the order id. Separate types keep each
    /// operation's body distinct in the contract.
    /// </summary>
    [DataContract] public class UnbindGuestFromOrderRequest : OrderRequest { }
    [DataContract] public class GetPaymentsRequest : OrderRequest { }
    [DataContract] public class GetOptimalCombosRequest : OrderRequest { }
    [DataContract] public class CloseRequest : OrderRequest { }
    [DataContract] public class RefundRequest : OrderRequest { }
    [DataContract] public class ResetRequest : OrderRequest { }
    [DataContract] public class AbortRequest : OrderRequest { }

    /// <summary>Without WalletId the sum is paid from the certificate bound to the order.</summary>
    [DataContract]
    public class PayRequest : OrderRequest
    {
        /// <summary>
        /// Null is the case that draws the sum from the order's bound certificate, which the
        /// bindCertificate operation attaches.
        /// </summary>
        [DataMember(Name = "walletId")] public Guid? WalletId { get; set; }
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
    }

    [DataContract]
    public class CancelPayRequest : OrderRequest
    {
        /// <summary>
        /// Names one payment by the Id that PaymentInfo reports in the payments list.
        /// </summary>
        [DataMember(Name = "paymentId")] public Guid PaymentId { get; set; }
    }

    /// <summary>
    /// Unlike RefundRequest, it has no OrderId and names the order only by Number.
    /// </summary>
    [DataContract]
    public class RefundExternalRequest
    {
        [DataMember(Name = "number")] public string Number { get; set; }
    }

    [DataContract]
    public class BindCertificateRequest : OrderRequest
    {
        [DataMember(Name = "certificateNumber")] public string CertificateNumber { get; set; }
    }

    [DataContract]
    public class PostFrontMonitoringDataRequest
    {
        /// <summary>
        /// A single string, so the front must serialise any structured monitoring payload itself
        /// before sending it.
        /// </summary>
        [DataMember(Name = "data")] public string Data { get; set; }
    }

    [DataContract]
    public class WalletInfo
    {
        [DataMember(Name = "id")] public Guid Id { get; set; }
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "balance")] public decimal Balance { get; set; }
    }

    [DataContract]
    public class GuestInfo
    {
        [DataMember(Name = "id")] public Guid Id { get; set; }
        [DataMember(Name = "name")] public string Name { get; set; }
        [DataMember(Name = "phone")] public string Phone { get; set; }
        [DataMember(Name = "email")] public string Email { get; set; }
        /// <summary>
        /// Decimal percent travelling with the guest, alongside that guest's wallets.
        /// </summary>
        [DataMember(Name = "discountPercent")] public decimal DiscountPercent { get; set; }
        [DataMember(Name = "wallets")] public List<WalletInfo> Wallets { get; set; }
    }

    [DataContract]
    public class PaymentInfo
    {
        [DataMember(Name = "id")] public Guid Id { get; set; }
        /// <summary>
        /// Both ids are nullable, mirroring the two PayRequest cases: a payment from a wallet or
        /// one from the bound certificate.
        /// </summary>
        [DataMember(Name = "walletId")] public Guid? WalletId { get; set; }
        [DataMember(Name = "certificateId")] public Guid? CertificateId { get; set; }
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
        /// <summary>
        /// Status travels as free text, not as an enum.
        /// </summary>
        [DataMember(Name = "status")] public string Status { get; set; }
    }

    [DataContract]
    public class CheckinResult
    {
        [DataMember(Name = "orderId")] public Guid OrderId { get; set; }
        [DataMember(Name = "guest")] public GuestInfo Guest { get; set; }
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
        /// <summary>
        /// Sum, DiscountSum and PaidSum are reported separately, and CloseResult repeats the same
        /// three totals.
        /// </summary>
        [DataMember(Name = "discountSum")] public decimal DiscountSum { get; set; }
        [DataMember(Name = "paidSum")] public decimal PaidSum { get; set; }
        [DataMember(Name = "payments")] public List<PaymentInfo> Payments { get; set; }
    }

    [DataContract]
    public class AuthorizeResult
    {
        [DataMember(Name = "guest")] public GuestInfo Guest { get; set; }
    }

    [DataContract]
    public class CloseResult
    {
        [DataMember(Name = "sum")] public decimal Sum { get; set; }
        [DataMember(Name = "discountSum")] public decimal DiscountSum { get; set; }
        [DataMember(Name = "paidSum")] public decimal PaidSum { get; set; }
    }

    [DataContract]
    public class RefundResult
    {
        /// <summary>
        /// Only the refunded total comes back, whether the refund named the order by id or by
        /// number.
        /// </summary>
        [DataMember(Name = "refundedSum")] public decimal RefundedSum { get; set; }
    }
}
