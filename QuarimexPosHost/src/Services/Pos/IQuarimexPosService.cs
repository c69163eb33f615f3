/*
 * Order operations a POS terminal calls: it gets an access token, checks an order in, binds a
 * guest or certificate, takes and returns payments, closes, refunds or aborts the order, and
 * prices combos. QuarimexPosService implements them, and most order changes require the order to
 * still be Open.
 */
using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.Services
{
    public interface IQuarimexPosService
    {
        string GetAccessToken(string userName, string password, string terminalId, string clientProtocol, string clientType, string machineName, string rmsVersion);
        CheckinResult Checkin(CheckinRequest request);
        AuthorizeResult Authorize(AuthorizeRequest request);
        void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request);
        CheckinResult UpdateOrder(UpdateOrderRequest request);
        OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request);
        CheckinResult GetPayments(GetPaymentsRequest request);
        void Pay(PayRequest request);
        void CancelPay(CancelPayRequest request);
        CloseResult Close(CloseRequest request);
        RefundResult Refund(RefundRequest request);
        RefundResult RefundExternal(RefundExternalRequest request);
        void Reset(ResetRequest request);
        void Abort(AbortRequest request);
        decimal GetComboProductPrice(GetComboProductPriceRequest request);
        decimal GetComboPrice(GetComboPriceRequest request);
        /// <summary>
        /// Unlike GetComboPrice, an incomplete item set is reported through IsComplete instead of
        /// raising an error.
        /// </summary>
        CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request);
        void BindCertificate(BindCertificateRequest request);
        void PostFrontMonitoringData(PostFrontMonitoringDataRequest request);
    }
}
