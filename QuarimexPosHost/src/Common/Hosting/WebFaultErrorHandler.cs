/*
 * WCF error handling that turns any exception from a service operation into a JSON HTTP reply. The
 * class is both the error handler and a service behavior. When the host opens,
 * ApplyDispatchBehavior registers it on every channel dispatcher, and ProvideFault then builds the
 * reply message.
 */
using System;
using System.Collections.ObjectModel;
using System.Net;
using System.Runtime.Serialization.Json;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using jalneLio.Common.Exceptions;
using jalneLio.Service.Contracts.Api.Data;
using Quarimex.Pos.Contracts.Exceptions;
using Quarimex.Pos.Host;

namespace jalneLio.Common.WcfCommon
{
    /// <summary>
    /// Answers an error over WCF as the ASP.NET mode does: a front fault with its body and status, any other
    /// error as ErrorInfo (ApiException with its status, the rest 500). Mono's web endpoints cannot write the
    /// faults it builds itself.
    /// </summary>
    public class WebFaultErrorHandler : IErrorHandler, IServiceBehavior
    {
        /// <summary>
        /// False lets WCF abort the session and instance context, as it does for errors nobody
        /// handled.
        /// </summary>
        public bool HandleError(Exception error) => false;

        public void ProvideFault(Exception error, MessageVersion version, ref Message fault)
        {
            // Example: an ApiException with status 404 gives 404 and an ErrorInfo carrying its
            // message. An InvalidOperationException gives 500.
            var status = (error as ApiException)?.StatusCode ?? HttpStatusCode.InternalServerError;
            object body = new ErrorInfo { HttpStatusCode = status, Message = error.Message };
            // A front fault overrides both the status and the body, so its Detail object is
            // written as sent instead of being wrapped in ErrorInfo.
            if (error is WebFaultException<QuarimexServiceFault> webFault)
            {
                status = webFault.StatusCode;
                body = webFault.Detail;
            }

            // The serializer is built for the body's runtime type, since the body is either
            // ErrorInfo or the fault detail type.
            fault = Message.CreateMessage(version, null, body, new DataContractJsonSerializer(body.GetType()));
            fault.Properties.Add(WebBodyFormatMessageProperty.Name, new WebBodyFormatMessageProperty(WebContentFormat.Json));
            var response = new HttpResponseMessageProperty { StatusCode = status };
            response.Headers[HttpResponseHeader.ContentType] = "application/json; charset=utf-8";
            fault.Properties.Add(HttpResponseMessageProperty.Name, response);
        }

        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher dispatcher in serviceHostBase.ChannelDispatchers)
                dispatcher.ErrorHandlers.Add(this);
        }

        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase,
            Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }
    }
}
