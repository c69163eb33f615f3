/*
 * Main WCF REST contract of the POS host for the order lifecycle: access token, checkin, guest
 * authorisation, updates, payments, close, refunds, reset and abort. It also covers combo pricing,
 * synchronisation triggers and front monitoring. Order operations POST a bare JSON body derived
 * from OrderRequest, so every such call names its order by orderId. getAccessToken, sync and
 * syncOperational are GET, and every other operation is POST.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    [ServiceContract]
    public interface IQuarimexService
    {
        /// <summary>
        /// All seven values come from the query string. UriTemplate binds each placeholder to the
        /// parameter of the same name, so renaming either side breaks binding. The token comes back
        /// as a JSON string.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "getAccessToken?userName={userName}&password={password}&terminalId={terminalId}&clientProtocol={clientProtocol}&clientType={clientType}&machineName={machineName}&rmsVersion={rmsVersion}", ResponseFormat = WebMessageFormat.Json)]
        string GetAccessToken(string userName, string password, string terminalId, string clientProtocol, string clientType, string machineName, string rmsVersion);

        /// <summary>
        /// Returns CheckinResult, the shape shared with update and getPayments.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "checkin", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CheckinResult Checkin(CheckinRequest request);

        /// <summary>
        /// Answers with the guest only, not the order totals.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "authorize", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        AuthorizeResult Authorize(AuthorizeRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "unbindGuestFromOrder", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request);

        /// <summary>
        /// The URI path is update while the method is UpdateOrder. Clients address the path.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "update", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CheckinResult UpdateOrder(UpdateOrderRequest request);

        /// <summary>
        /// Answers with the list of combos, each giving its product codes, price and saving.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "optimalCombos", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request);

        /// <summary>
        /// Answers with a whole CheckinResult, not just the payment list.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getPayments", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CheckinResult GetPayments(GetPaymentsRequest request);

        /// <summary>
        /// Void, so the new payment's id is not returned here. getPayments lists the PaymentInfo
        /// entries whose Id cancelPay takes.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "pay", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void Pay(PayRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "cancelPay", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void CancelPay(CancelPayRequest request);

        /// <summary>
        /// Returns the final Sum, DiscountSum and PaidSum of the order.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "close", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CloseResult Close(CloseRequest request);

        /// <summary>
        /// Names the order by id. refundExternal takes an order number instead.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "refund", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        RefundResult Refund(RefundRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "refundExternal", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        RefundResult RefundExternal(RefundExternalRequest request);

        /// <summary>
        /// Reset and abort both take only the order id and return nothing.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "reset", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void Reset(ResetRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "abort", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void Abort(AbortRequest request);

        /// <summary>
        /// Both sync operations are GET with no parameters and no result.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "sync", ResponseFormat = WebMessageFormat.Json)]
        void Synchronize();

        [OperationContract]
        [WebGet(UriTemplate = "syncOperational", ResponseFormat = WebMessageFormat.Json)]
        void SynchronizeOperational();

        /// <summary>
        /// Returns a bare decimal as the JSON body. The request's cache key covers combo id, items
        /// and product code, so identical requests share a key.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "comboProductPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        decimal GetComboProductPrice(GetComboProductPriceRequest request);

        /// <summary>
        /// Same request type as comboCheckAndPrice, but it returns only the price.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "comboPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        decimal GetComboPrice(GetComboPriceRequest request);

        /// <summary>
        /// The result also carries IsComplete beside the price.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "comboCheckAndPrice", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request);

        /// <summary>
        /// Attaches a certificate to the order, and a later pay call without walletId draws on it.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "bindCertificate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void BindCertificate(BindCertificateRequest request);

        /// <summary>
        /// The monitoring data is an opaque string body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "postFrontMonitoringData", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void PostFrontMonitoringData(PostFrontMonitoringDataRequest request);
    }
}
