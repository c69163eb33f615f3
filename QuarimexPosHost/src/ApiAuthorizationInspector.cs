/*
 * Guards incoming WCF requests by reading an access token from the HTTP headers and putting caller
 * details into ThreadLocalCollection for the handling thread. The class is both the endpoint
 * behavior and the message inspector: as a behavior it adds a new inspector, built with a token
 * service from the service locator, to the dispatcher. Token requests store only address and user
 * agent; every other request needs a token that decrypts to an ITerminalAccessToken.
 */
using System;
using System.Net;
using braratroBiz.Auth.Security;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Logging;
using midaRex.Pos.Common;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using CommonServiceLocator;

// ReSharper disable once CheckNamespace
namespace Quarimex.Pos.Host
{
    public class ApiAuthorizationInspector : IDispatchMessageInspector, IEndpointBehavior
    {
        /// <summary>
        /// Used only by inspector instances created in ApplyDispatchBehavior; the behavior instance
        /// made by the configuration element holds null here.
        /// </summary>
        private readonly IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService;

        public ApiAuthorizationInspector(IAccessTokenService<IAccessTokenData, IAccessToken> apiAccessTokenService)
        {
            this.apiAccessTokenService = apiAccessTokenService;
        }

        /// <summary>
        /// The returned value becomes the WCF correlation state handed to BeforeSendReply, which is
        /// the raw token for checked requests.
        /// </summary>
        public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
        {
            //(Std:2018.01.20 Bug #206771530) ERP requests authorization only by header
            var prop = (HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name];

            // Requests whose target path ends in "/getAccessToken" skip the token check. Only
            // the caller's address and user agent are stored for the thread, and the correlation
            // state is an empty string.
            if (request.Headers.To.AbsolutePath.EndsWith("/getAccessToken"))
            {
                //auth
                var remoteEndpointMessageProperty = request.Properties[RemoteEndpointMessageProperty.Name] as RemoteEndpointMessageProperty;
                // A missing remote endpoint property yields "undefined" instead of a null address.
                var clientAddress = remoteEndpointMessageProperty?.Address ?? "undefined";
                var userAgent = prop.Headers[HttpRequestHeader.UserAgent];
                ThreadLocalCollection.SetIfHasValue("clientAddress", clientAddress);
                ThreadLocalCollection.SetIfHasValue("clientUserAgent", userAgent);
                return string.Empty;
            }

            ThroughCorrelationId.GenerateCorrelationIdIfEmpty();
            //NOTE Засовываем токен в наш контекст, чтобы контроллеры могли его куда-то сохранять
            var token = prop.Headers["AccessToken"];
            // Any result that is not an ITerminalAccessToken, a null result included, leaves
            // tokenData null and ends the request with 401.
            var tokenData = apiAccessTokenService.DecryptAndCheck(token) as ITerminalAccessToken;
            if (tokenData == null)
                throw new ApiException("Wrong access token", HttpStatusCode.Unauthorized);

            ThreadLocalCollection.SetValue("terminalId", tokenData.TerminalId);

            // The terminalGroupId header is passed to SetValue as read, without the SetIfHasValue
            // check used for the client details above.
            string terminalGroupId = prop.Headers["terminalGroupId"];
            ThreadLocalCollection.SetValue("terminalGroupId", terminalGroupId);

            return token;
        }

        public void BeforeSendReply(ref Message reply, object correlationState)
        {
        }

        #region IEndpointBehavior Members
        public void Validate(ServiceEndpoint endpoint)
        {
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Runs when the endpoint is built; resolving the token service here lets the configuration
        /// element create the behavior without one.
        /// </summary>
        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            var accessTokenService = ServiceLocator.Current.GetInstance<IAccessTokenService<IAccessTokenData, IAccessToken>>();
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new ApiAuthorizationInspector(accessTokenService));
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
        }
        #endregion IEndpointBehavior Members
    }

    public sealed class ApiAuthorizationHandlingElement : BehaviorExtensionElement
    {
        protected override object CreateBehavior()
        {
            return new ApiAuthorizationInspector(null);
        }

        public override Type BehaviorType
        {
            get { return typeof(ApiAuthorizationInspector); }
        }
    }
}
