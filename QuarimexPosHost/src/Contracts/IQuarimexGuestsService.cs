/*
 * WCF REST contract for guest operations. Every operation is a POST with a bare JSON body, so the
 * request object is the whole body with no wrapper. The response is the bare result, or empty for
 * void operations.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Contracts.Data.Guests;

namespace Quarimex.Pos.Contracts
{
    [ServiceContract]
    public interface IQuarimexGuestsService
    {
        /// <summary>
        /// Void operations answer with an empty body when they succeed.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "bindCardToPhone", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void BindCardToPhone(BindCardToPhoneRequest request);

        /// <summary>
        /// Returns the matched guest's id together with the wallets.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "userWallets", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        UserWalletsResult GetUserWallets(UserWalletsRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getCertificateInfo", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        CertificateInfoResult GetCertificateInfo(CertificateInfoRequest request);

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "registerGuest", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void RegisterGuest(RegisterGuestRequest request);

        /// <summary>
        /// Takes AuthData itself as the body, so the JSON is just credential and searchScope.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "tryFindGuest", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        AuthorizeResult TryFindGuest(AuthData authData);

        /// <summary>
        /// The body carries two AuthData values, one for the guest and one for the referrer.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "setReferrer", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        ReferrerInfo SetReferrer(SetReferrerRequest request);

        /// <summary>
        /// Also takes a bare AuthData body and answers with the same ReferrerInfo shape that
        /// setReferrer returns.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "getReferrerInfo", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        ReferrerInfo GetReferrerInfo(AuthData request);

        /// <summary>
        /// Activation is named by certificate number only. getCertificateInfo reports the resulting
        /// IsActivated flag.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "activateCertificate", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void ActivateCertificate(ActivateCertificateRequest request);
    }
}
