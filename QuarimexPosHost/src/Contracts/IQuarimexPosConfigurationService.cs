/*
 * WCF REST contract for host configuration and maintenance: settings update, ping, forced
 * synchronisation and command fetch, and local database operations. Ping and the three
 * database-instance operations are GET with their values in the query string. The other three are
 * POST.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    [ServiceContract]
    public interface IQuarimexPosConfigurationService
    {
        /// <summary>
        /// Takes the whole QuarimexPosSettings object as a bare JSON body.
        /// </summary>
        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "updateSettings", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void UpdateSettings(QuarimexPosSettings settings);

        [OperationContract]
        [WebGet(UriTemplate = "ping", ResponseFormat = WebMessageFormat.Json)]
        PingResult Ping();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "forceSynchronize", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void ForceSynchronize();

        [OperationContract]
        [WebInvoke(Method = "POST", UriTemplate = "forceGetCommands", RequestFormat = WebMessageFormat.Json, ResponseFormat = WebMessageFormat.Json, BodyStyle = WebMessageBodyStyle.Bare)]
        void ForceGetCommands();

        /// <summary>
        /// Login and password are bound from the query string by placeholder name, so the URL names
        /// and parameter names must stay identical.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "restartLocalDbInstance?login={login}&password={password}", ResponseFormat = WebMessageFormat.Json)]
        void RestartLocalDbInstance(string login, string password);

        /// <summary>
        /// Same query-string binding as restartLocalDbInstance.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "backupLocalDbInstance?login={login}&password={password}", ResponseFormat = WebMessageFormat.Json)]
        void BackupLocalDbInstance(string login, string password);

        /// <summary>
        /// Adds userName to the same two values and answers with a GrantAccessResult holding a
        /// success flag and a message.
        /// </summary>
        [OperationContract]
        [WebGet(UriTemplate = "grantAccess?login={login}&password={password}&userName={userName}", ResponseFormat = WebMessageFormat.Json)]
        GrantAccessResult GrantAccess(string login, string password, string userName);
    }
}
