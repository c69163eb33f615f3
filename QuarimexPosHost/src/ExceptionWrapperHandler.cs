/*
 * Wraps a POS API handler so that an exception it throws reaches the front as a WebFaultException
 * carrying a QuarimexServiceFault. Handle calls the inner handler and on failure WrapException
 * logs the error, chooses the end-user text by exception type and builds the fault with an HTTP
 * status; each built fault is also stored as a monitoring event in its own transaction.
 * Communication and API exceptions pass through unchanged.
 */
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.BO.Monitoring;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Converters;
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using jalneLio.Common.Exceptions;
using midaRex.Pos.Common.RequestPipeline;
using jalneLio.Service.Contracts.Front;
using jalneLio.Service.Contracts.Front.Exceptions;
using QuarimexFaultReason = Quarimex.Pos.Contracts.Exceptions.QuarimexFaultReason;

namespace Quarimex.Pos.Host
{
    //Converts exceptions to FaultException in terms of front protocol (jalneLio.Core braratroBizExceptionToWebFaultExceptionInterceptor)
    public class ExceptionWrapperHandler<TRequest, TResponse> : IPosApiHandler<TRequest, TResponse>
    {
	    private readonly IPosApiHandler<TRequest, TResponse> innerHandler;
	    private readonly ILog log;
        private readonly string frontErrorMessage;
        private readonly ISessionManager sessionManager;

        public ExceptionWrapperHandler(
            IPosApiHandler<TRequest, TResponse> innerHandler, 
            ISessionManager sessionManager,
            ILog log,
            string frontErrorMessage)
        {
	        this.innerHandler = innerHandler;
            this.sessionManager = sessionManager;
            this.log = log;
            this.frontErrorMessage = frontErrorMessage;
        }

        /// <summary>
        /// The extra arguments are not given to the inner handler; they go only to Util.GetMessage
        /// together with the front error message.
        /// </summary>
        public TResponse Handle(TRequest request, params object[] p)
        {
            try
            {
                return innerHandler.Handle(request);
            }
            catch (Exception e)
            {
                throw WrapException(e, frontErrorMessage, p);
            }
        }

        private Exception WrapException(Exception e, string frontErrorMessage, params object[] p)
        {
            string mainFrontMessage = Util.GetMessage(frontErrorMessage, p);
            // Every exception is logged as a warning first; data-access and unexpected ones are
            // logged again as errors.
            log.Warn(e.Message, e);

            switch (e)
            {
                case DataAccessException dataAccessException:
                    log.Error("DataAccessException while calling to POS API", e);
                    return CreateFaultException(e.Message, mainFrontMessage, dataAccessException.EndUserMessage, e);

                case BusinessProcessException businessProcessException:
                    return CreateFaultException(e.Message, mainFrontMessage, businessProcessException.EndUserMessage, e);

                // WebFaultException derives from CommunicationException, so a fault already built
                // by an inner layer is rethrown as it is rather than wrapped twice.
                case CommunicationException _:
                case ApiException _:
                    return e;

                // Unexpected exceptions get an empty end-user part, so the front sees only the
                // main message.
                default:
                    log.Error("Unexpected exception while calling to POS API", e);
                    return CreateFaultException(
                        "Unexpected exception. " + e.Message,
                        mainFrontMessage,
                        "",
                        e);
            }
        }

        private WebFaultException<QuarimexServiceFault> CreateFaultExceptionDefault(
            string errorMessage,
            string mainFrontMessage,
            string frontMessage,
            Exception exception)
        {
            // Puts a line break before a non-empty end-user text: main "Save failed" with "Card
            // blocked" gives "Save failed", a newline, then "Card blocked", while null or empty
            // gives just "Save failed".
            var unionFrontMessage = string.Format("{0}{1}",
                string.IsNullOrEmpty(frontMessage) ? string.Empty : Environment.NewLine,
                frontMessage ?? string.Empty);
            // Drops a whitespace-only result, e.g. a front message of two spaces, so no stray line
            // break is appended.
            unionFrontMessage = string.IsNullOrWhiteSpace(unionFrontMessage) ? string.Empty : unionFrontMessage;

            var fault = new QuarimexServiceFault(
                errorMessage,
                mainFrontMessage + unionFrontMessage);

            // The fault reason comes from a JalneLioException and is 0 when its reason is null;
            // other exceptions keep the fault's own default.
            if (exception is JalneLioException jalneLioException)
                fault.FaultReason = jalneLioException.FaultReason?.ToDto() ?? 0;

            // An HttpException keeps its own HTTP code; everything else becomes 400.
            var httpCode = exception is HttpException httpException
                ? (HttpStatusCode)httpException.GetHttpCode()
                : HttpStatusCode.BadRequest;

            AddQuarimexFaultMonitoringEvent(fault);
            return new WebFaultException<QuarimexServiceFault>(fault, httpCode);
        }

        private Exception CreateFaultException(
            string errorMessage,
            string mainFrontMessage,
            string frontMessage,
            Exception exception)
        {
            return CreateFaultExceptionDefault(errorMessage, mainFrontMessage, frontMessage, exception);
        }

        private void AddQuarimexFaultMonitoringEvent(QuarimexServiceFault fault)
        {
            // Storing the event may fail; the error is logged and swallowed so the original fault
            // is still thrown.
            try
            {
                sessionManager.RunTransacted(session =>
                {
                    var faultEvent = new QuarimexFaultEvent
                    {
                        Type = EnumUtils.Convert<QuarimexFaultReason, Quarimex.Pos.Domain.BO.Monitoring.QuarimexFaultReason>(fault.FaultReason),
                        ErrorMessage = fault.ErrorMessage
                    };

                    Repositories.MonitoringEvent.Add(session,
                        new MonitoringEvent(EventType.QuarimexFault, faultEvent.ToJson()));
                });
            }
            catch (Exception e)
            {
                log.Error($"Can't add new monitoring event: {e}");
            }
        }
    }
}
