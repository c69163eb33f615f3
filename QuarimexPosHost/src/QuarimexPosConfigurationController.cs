/*
 * Exposes configuration operations of a POS host as a service endpoint. Settings updates, ping,
 * forced command fetch and forced synchronization pass straight to the wrapped service. Local
 * database restart, backup and access granting run here instead. Each of those three first reads
 * the stored PosSettings in a transaction and checks the supplied login and password against them,
 * throwing AuthenticationException before doing anything else if the check fails. A shared generic
 * base class holds the service and a check that both settings records exist.
 */
using System;
using System.Security.Authentication;
using System.Text;
using Quarimex.Pos.Contracts;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;
using braratroBiz.LocalDb;
using midaRex.Pos.Common.Services;
using midaRex.Pos.Dal.Hibernate.Mappings.MsSql;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Hibernate.DAL;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Linq;

namespace Quarimex.Pos.Host
{
    /// <summary>
    /// One instance serves all calls and calls may run concurrently, so the controller keeps only
    /// readonly fields set in the constructor; callbacks are not marshalled to a synchronization
    /// context.
    /// </summary>
    [System.ServiceModel.ServiceBehavior(InstanceContextMode = System.ServiceModel.InstanceContextMode.Single, UseSynchronizationContext = false, ConcurrencyMode = System.ServiceModel.ConcurrencyMode.Multiple)]
    [System.ServiceModel.CallbackBehavior(UseSynchronizationContext = false)]
    public class QuarimexPosConfigurationController : BaseQuarimexController<QuarimexPosConfigurationService>, IQuarimexPosConfigurationService
    {
        private readonly IVendorSpecificFactory vendorSpecificFactory;
        private readonly HibernateSessionManager sessionManager;

        /// <summary>
        /// Public operations get the session manager through this virtual method, so a derived
        /// class can change which manager the static workers receive.
        /// </summary>
        protected virtual HibernateSessionManager GetSessionManager()
        {
            return sessionManager;
        }

        public QuarimexPosConfigurationController(HibernateSessionManager sessionManager, IVendorSpecificFactory vendorSpecificFactory, QuarimexPosConfigurationService service)
            : base(service)
        {
            this.vendorSpecificFactory = vendorSpecificFactory;
            this.sessionManager = sessionManager;
        }

        public void UpdateSettings(QuarimexPosSettings settings)
        {
            Service.UpdateSettings(settings);
        }

        public PingResult Ping()
        {
            return Service.Ping();
        }

        public void ForceGetCommands()
        {
            Service.ForceGetCommands();
        }

        public void ForceSynchronize()
        {
            Service.ForceSynchronize();
        }

        public void RestartLocalDbInstance(string login, string password)
        {
            RestartLocalDbInstance(GetSessionManager(), Service, vendorSpecificFactory, login, password);
        }

        /// <summary>
        /// Works only when the vendor factory's connection-string helper is a
        /// LocalDbConnectionStringHelper; any other type makes the cast throw InvalidCastException
        /// after the credentials have already passed.
        /// </summary>
        internal static void RestartLocalDbInstance(HibernateSessionManager sessionManager, QuarimexPosConfigurationService service, IVendorSpecificFactory specificFactory, string login, string password)
        {
            var settings = sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());
            var checkResult = service.CheckLoginPassword(settings, login, password);
            if (!checkResult.Success)
                throw new AuthenticationException(checkResult.Message);

            LocalDbInstanceHelper.RestartInstance(((LocalDbConnectionStringHelper)specificFactory.GetConnectionStringHelper()).GetInstanceName(), true);
        }

        public void BackupLocalDbInstance(string login, string password)
        {
            BackupLocalDbInstance(GetSessionManager(), Service, vendorSpecificFactory, login, password);
        }

        /// <summary>
        /// Logs the request before checking credentials, so refused attempts are logged too. The
        /// vendor's database initializer writes the backup to the app-data location returned for
        /// the given name.
        /// </summary>
        internal static void BackupLocalDbInstance(HibernateSessionManager sessionManager, QuarimexPosConfigurationService service, IVendorSpecificFactory specificFactory, string login, string password)
        {
            Log.Info("Database backup requested " + BaseQuarimexPosService.TerminalIdForLog);

            var settings = sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());
            var checkResult = service.CheckLoginPassword(settings, login, password);
            if (!checkResult.Success)
                throw new AuthenticationException(checkResult.Message);

            specificFactory.GetDbInitializer().BackupDatabase(CommonConstants.GetAppDataLocation("midaRex"));
        }

        public GrantAccessResult GrantAccess(string login, string password, string userName)
        {
            return GrantAccess(GetSessionManager(), Service, login, password, userName);
        }

        /// <summary>
        /// Runs three SQL steps, each in its own transaction and its own try block, so a failure in
        /// one (such as a login that already exists) is logged and collected but does not stop the
        /// next step. The result counts as successful only if the last step, adding the role,
        /// completes. In that case the message holds just the success line; otherwise it holds each
        /// error message on its own line.
        /// </summary>
        internal static GrantAccessResult GrantAccess(HibernateSessionManager sessionManager, QuarimexPosConfigurationService service, string login, string password, string userName)
        {
            Log.InfoFormat("GrantAccess requested for userName {0}{1}", userName, BaseQuarimexPosService.TerminalIdForLog);

            var settings = sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());
            var checkResult = service.CheckLoginPassword(settings, login, password);
            if (!checkResult.Success)
                throw new AuthenticationException(checkResult.Message);

            var sb = new StringBuilder();
            var success = false;
            // The name is escaped for each quoting style. Inside brackets a closing bracket is
            // doubled, so a]b becomes [a]]b]. Inside a string literal a single quote is doubled,
            // so a'b becomes 'a''b'. A null name stays null.
            var bracketedUserName = userName?.Replace("]", "]]");
            var literalUserName = userName?.Replace("'", "''");

            #region Sql Queries

            try
            {
                sessionManager.RunTransacted(session =>
                {
                    const string sqlQuery = @"CREATE LOGIN [{userName}] FROM WINDOWS";

                    session.CreateSQLQuery(sqlQuery.Replace("{userName}", bracketedUserName)).ExecuteUpdate();
                });
            }
            catch (Exception exception)
            {
                Log.Error("Exception occurred when creating login", exception);
                sb.AppendLine(exception.Message);
            }

            try
            {
                sessionManager.RunTransacted(session =>
                {
                    const string sqlQuery = @"GRANT CONNECT TO [{userName}]";

                    session.CreateSQLQuery(sqlQuery.Replace("{userName}", bracketedUserName)).ExecuteUpdate();
                });
            }
            catch (Exception exception)
            {
                Log.Error("Exception occurred when granting connect", exception);
                sb.AppendLine(exception.Message);
            }

            try
            {
                sessionManager.RunTransacted(session =>
                {
                    // sp_addrolemember takes the name as a string argument, so this step uses the
                    // quote-escaped form rather than the bracketed one. USE switches to the
                    // midaRexPOS database within the same batch before the role is added.
                    const string sqlQuery = @"USE midaRexPOS;
EXEC sp_addrolemember N'db_owner', N'{userName}'";

                    session.CreateSQLQuery(sqlQuery.Replace("{userName}", literalUserName)).ExecuteUpdate();

                    // Reached only when the statement did not throw; clearing the builder drops
                    // any error messages collected from the first two steps.
                    success = true;
                    var successMessage = "GrantAccess successfully completed for userName " + userName;
                    sb.Clear();
                    sb.AppendLine(successMessage);

                    Log.Info(successMessage);
                });
            }
            catch (Exception exception)
            {
                Log.Error("Exception occurred when giving role to the user", exception);
                sb.AppendLine(exception.Message);
            }

            #endregion

            return new GrantAccessResult(success, sb.ToString());
        }
    }

    public abstract class BaseQuarimexController<T>
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so controllers with the
        /// same T share this logger.
        /// </summary>
        protected static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(BaseQuarimexController<T>));

        public T Service { get; protected set; }

        protected BaseQuarimexController(T service)
        {
            this.Service = service;
        }

        /// <summary>
        /// Checks PosSettings first, then organization settings, and throws
        /// BusinessProcessException (a plain message plus localized resource text) for the first
        /// one that is missing. It returns normally only when both exist in the given session.
        /// </summary>
        protected void ValidateSettings(ISession session)
        {
            var settings = session.TryGetSingleton<PosSettings>();
            if (settings == null)
            {
                throw new BusinessProcessException("PosSettings does not exist. Check your connection settings with POS.", Resources.PosSettingsDoesNotExist);
            }
        
            var organizationSetting = OrganizationSettingsManager.TryGetSettings(session);
            if (organizationSetting == null)
            {
                throw new BusinessProcessException("OrganizationSettings does not exist. You need to run POS synchronization at first.", Resources.SynchronizationIsRequired);
            }
        }
    }
}
