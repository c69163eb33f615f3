/*
 * Maps the POS HTTP actions onto IQuarimexPosService, forwarding each request object unchanged and
 * returning the service result. Action names become URL segments through the [action] route
 * templates of the V1 and V2 subclasses, which differ only in route and authorization. The sync
 * action calls UniformSynchronizeService instead, and syncOperational returns without doing
 * anything.
 */
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Services;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Quarimex.Pos.Host.Web.Controllers
{
    public class BaseQuarimexPosController : ApiBaseQuarimexController<IQuarimexPosService>, IQuarimexService
    {
        /// <summary>
        /// Used only by the sync action.
        /// </summary>
        private readonly UniformSynchronizeService syncService;

        public BaseQuarimexPosController(UniformSynchronizeService syncService, IQuarimexPosService service) : base(service)
        {
            this.syncService = syncService;
        }

        /// <summary>
        /// The action-level [AllowAnonymous] keeps this reachable on the V2 route, whose controller
        /// requires authorization; query parameters left out of the URL arrive as null.
        /// </summary>
        [HttpGet]
        [ActionName("getAccessToken")]
        [AllowAnonymous]
        public string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null, string clientType = null, string machineName = null, string rmsVersion = null) => Service.GetAccessToken(userName, password, terminalId, clientProtocol, clientType, machineName, rmsVersion);

        /// <summary>
        /// Under the subclasses' [ApiController], complex parameters like this request are bound
        /// from the request body.
        /// </summary>
        [HttpPost]
        [ActionName("checkin")]
        public CheckinResult Checkin(CheckinRequest request) => Service.Checkin(request);

        [HttpPost]
        [ActionName("authorize")]
        public AuthorizeResult Authorize(AuthorizeRequest request) => Service.Authorize(request);

        [HttpPost]
        [ActionName("unbindGuestFromOrder")]
        public void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request) => Service.UnbindGuestFromOrder(request);

        [HttpPost]
        [ActionName("update")]
        public CheckinResult UpdateOrder(UpdateOrderRequest request) => Service.UpdateOrder(request);

        [HttpPost]
        [ActionName("optimalCombos")]
        public OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request) => Service.GetOptimalCombos(request);

        [HttpPost]
        [ActionName("getPayments")]
        public CheckinResult GetPayments(GetPaymentsRequest request) => Service.GetPayments(request);
        
        /// <summary>
        /// Void actions such as this one reply with an empty success response once the service call
        /// returns without throwing.
        /// </summary>
        [HttpPost]
        [ActionName("pay")]
        public void Pay(PayRequest request) => Service.Pay(request);

        [HttpPost]
        [ActionName("cancelPay")]
        public void CancelPay(CancelPayRequest request) => Service.CancelPay(request);

        [HttpPost]
        [ActionName("close")]
        public CloseResult Close(CloseRequest request) => Service.Close(request);

        [HttpPost]
        [ActionName("refund")]
        public RefundResult Refund(RefundRequest request) => Service.Refund(request);

        [HttpPost]
        [ActionName("refundExternal")]
        public RefundResult RefundExternal(RefundExternalRequest request) => Service.RefundExternal(request);

        [HttpPost]
        [ActionName("reset")]
        public void Reset(ResetRequest request) => Service.Reset(request);

        [HttpPost]
        [ActionName("abort")]
        public void Abort (AbortRequest request) => Service.Abort(request);

        /// <summary>
        /// Passes false to Synchronize; what that flag selects is decided inside
        /// UniformSynchronizeService.
        /// </summary>
        [HttpGet]
        [ActionName("sync")]
        public void Synchronize() => syncService.Synchronize(false);

        [HttpGet]
        [ActionName("syncOperational")]
        public void SynchronizeOperational()
        {
            //no-op ради совместимости с плагином
        }

        [HttpPost]
        [ActionName("comboProductPrice")]
        public decimal GetComboProductPrice(GetComboProductPriceRequest request) => Service.GetComboProductPrice(request);

        [HttpPost]
        [ActionName("comboPrice")]
        public decimal GetComboPrice(GetComboPriceRequest request) => Service.GetComboPrice(request);

        /// <summary>
        /// Takes the same request type as comboPrice but returns a CalculateComboPriceResult
        /// instead of a bare decimal.
        /// </summary>
        [HttpPost]
        [ActionName("comboCheckAndPrice")]
        public CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request) => Service.CheckAndGetComboPrice(request);

        [HttpPost]
        [ActionName("bindCertificate")]
        public void BindCertificate(BindCertificateRequest request) => Service.BindCertificate(request);

        // это для операции monitoring
        [HttpPost]
        [ActionName("postFrontMonitoringData")]
        public void PostFrontMonitoringData(PostFrontMonitoringDataRequest request) => Service.PostFrontMonitoringData(request);
    }
}
