/*
 * Exposes the POS order, authorization, monitoring and sync operations of IQuarimexService as a
 * WCF service. Almost every method passes its request unchanged to the IQuarimexPosService held by
 * the base class and returns its result; synchronisation goes to the UniformSynchronizeService
 * instead.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Exceptions;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Synchronization.Services;

// ReSharper disable once CheckNamespace
namespace Quarimex.Pos.Host
{
	/// <summary>
	/// One controller instance serves every call and calls may run in parallel, so anything it
	/// holds is shared across threads.
	/// </summary>
	[ServiceBehavior(
        Name = "QuarimexService", 
        InstanceContextMode = InstanceContextMode.Single, 
		UseSynchronizationContext = false, 
		ConcurrencyMode = ConcurrencyMode.Multiple)]
    [CallbackBehavior(UseSynchronizationContext = false)]
    public sealed class QuarimexPosController : BaseQuarimexController<IQuarimexPosService> , IQuarimexService
    {
        private readonly UniformSynchronizeService syncService;
       
        /// <summary>
        /// Terminal id fallback visible to other code in this assembly.
        /// </summary>
        internal const string DefaultTerminalId = "unknown";

		public QuarimexPosController(UniformSynchronizeService syncService, IQuarimexPosService service) : base(service)
		{
            this.syncService = syncService;
		}

		#region Implementation of IQuarimexService

        #region Authorization

        /// <summary>
        /// All optional arguments default to null and reach the service unchanged.
        /// </summary>
        public string GetAccessToken(string userName, string password, string terminalId = null, string clientProtocol = null,
            string clientType = null, string machineName = null, string rmsVersion = null)
        {
            return Service.GetAccessToken(userName, password, terminalId, clientProtocol, clientType, machineName, rmsVersion);
        }
        
        public CheckinResult Checkin(CheckinRequest request)
        {
            return Service.Checkin(request);
        }

        public AuthorizeResult Authorize(AuthorizeRequest request)
        {
            return Service.Authorize(request);
        }

        public void UnbindGuestFromOrder(UnbindGuestFromOrderRequest request)
        {
            // The only method here that rejects a null request itself; the others leave null
            // handling to the service.
            if (request == null) throw new ArgumentNullException(nameof(request));

            Service.UnbindGuestFromOrder(request);
        }

        public CheckinResult UpdateOrder(UpdateOrderRequest request)
        {
            return Service.UpdateOrder(request);
        }

        #endregion

        #region Order processing

        public OptimalCombosResult GetOptimalCombos(GetOptimalCombosRequest request)
        {
            return Service.GetOptimalCombos(request);
        }

        /// <summary>
        /// Pay, CancelPay, Reset and Abort return nothing, so the caller learns of a failure only
        /// through an exception.
        /// </summary>
        public void Pay(PayRequest request)
        {
            Service.Pay(request);
        }

        public CloseResult Close(CloseRequest request)
        {
            return Service.Close(request);
        }

        public void CancelPay(CancelPayRequest request)
        {
            Service.CancelPay(request);
        }

        public RefundResult Refund(RefundRequest request)
        {
            return Service.Refund(request);
        }

        public RefundResult RefundExternal(RefundExternalRequest request)
        {
            return Service.RefundExternal(request);
        }

        public void Reset(ResetRequest request)
        {
            Service.Reset(request);
        }

        public void Abort(AbortRequest request)
        {
            Service.Abort(request);
        }

        /// <summary>
        /// GetComboPrice and CheckAndGetComboPrice take the same request type but return a bare
        /// price and a result object respectively.
        /// </summary>
        public decimal GetComboProductPrice(GetComboProductPriceRequest request)
        {
            return Service.GetComboProductPrice(request);
        }

        public decimal GetComboPrice(GetComboPriceRequest request)
        {
            return Service.GetComboPrice(request);
        }

        public CalculateComboPriceResult CheckAndGetComboPrice(GetComboPriceRequest request)
        {
            return Service.CheckAndGetComboPrice(request);
        }

        /// <summary>
        /// Payments come back as a CheckinResult, the same type that Checkin and UpdateOrder
        /// return.
        /// </summary>
        public CheckinResult GetPayments(GetPaymentsRequest request)
        {
            return Service.GetPayments(request);
        }

        public void BindCertificate(BindCertificateRequest request)
        {
            Service.BindCertificate(request);
        }

        #endregion

        #region Monitoring

        /// <summary>
        /// Monitoring data from the front is forwarded as is and no response body is returned.
        /// </summary>
        public void PostFrontMonitoringData(PostFrontMonitoringDataRequest request)
        {
            Service.PostFrontMonitoringData(request);
        }

        #endregion

        #region Sync

        public void Synchronize()
        {
            // Delegates to the synchronisation service with the argument false rather than to the
            // POS service.
            syncService.Synchronize(false);
        }

        public void SynchronizeOperational()
        {
        }

        #endregion

        #endregion Implementation of IQuarimexService
    }
}
