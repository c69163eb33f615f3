/*
 * Serves the POS configuration operations. It saves the single settings row with a hashed
 * password, answers pings from shared server state, forces synchronization or server command
 * processing, checks a login and password against stored settings, and raises a restart event for
 * the host. The settings flag in PosServerState is set only after the settings transaction
 * completes, so Ping reports SettingsExist from then on.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Quarimex.Pos.Contracts.Data;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Host.Properties;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using midaRex.Pos.Synchronization.Services;

namespace midaRex.Pos.Common.Services
{
    public class CheckLoginPasswordResult
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }

    public class QuarimexPosConfigurationService
    {
        /// <summary>The protocol version this server implements; a client may not declare a lower one.</summary>
        public const int ProtocolVersion = 1;

        private readonly ISessionManager sessionManager;
        private readonly PosServerState state;
        private readonly UniformSynchronizeService syncService;
        /// <summary>
        /// Lazy, so the commands service is only created when ForceGetCommands first uses it.
        /// </summary>
        private readonly Lazy<ServerCommandsService> commandsService;
        private readonly ILog log;

        public event EventHandler PosRestartRequested;

        public QuarimexPosConfigurationService(ISessionManager sessionManager, PosServerState state, UniformSynchronizeService syncService,
            Lazy<ServerCommandsService> commandsService, ILog log)
        {
            this.sessionManager = sessionManager;
            this.state = state;
            this.syncService = syncService;
            this.commandsService = commandsService;
            this.log = log;
        }

        /// <summary>Creates or replaces the single PosSettings row; its committed change repoints the sync address.</summary>
        public void UpdateSettings(QuarimexPosSettings settings)
        {
            log.InfoFormat("Updating POS settings: login {0}, main server {1}:{2}", settings.Login, settings.MainServerHost, settings.BizPortToSync);
            sessionManager.RunTransacted(session =>
            {
                // An existing row is changed in place inside the session; only a new row is added
                // to the repository.
                var existing = session.TryGetSingleton<PosSettings>();
                var posSettings = existing ?? new PosSettings();
                posSettings.Login = settings.Login;
                // Only the SHA-256 hex of the password is stored, and CheckLoginPassword hashes
                // its input the same way to compare.
                posSettings.PasswordHash = HashPassword(settings.Password);
                posSettings.MainServerHost = settings.MainServerHost;
                posSettings.BizPortToSync = settings.BizPortToSync;
                if (existing == null)
                    Repositories.PosSettings.Add(session, posSettings);
            });
            // Reached only if the transacted call did not throw.
            state.SettingsExist = true;
        }

        public PingResult Ping()
        {
            // Builds a snapshot from PosServerState plus the current UTC server time.
            return new PingResult
            {
                Version = state.Version,
                ServerTime = SystemTime.UtcNow,
                SettingsExist = state.SettingsExist,
                Synchronized = state.Synchronized
            };
        }

        public void ForceSynchronize()
        {
            syncService.Synchronize(true);
        }

        public void ForceGetCommands()
        {
            // Processes pending server commands first, then sends an update response if one is
            // needed, both on the same lazily created service.
            commandsService.Value.ProcessServerCommands();
            commandsService.Value.SendUpdateResponseIfNeeded();
        }

        public CheckLoginPasswordResult CheckLoginPassword(PosSettings settings, string login, string password)
        {
            // The checks run in order: missing settings, then a login that differs (compared
            // case-sensitively), then the password hash. The first failure's message is returned
            // with Success false.
            if (settings == null)
                return new CheckLoginPasswordResult { Message = Resources.PosSettingsDoesNotExist };
            if (settings.Login != login)
                return new CheckLoginPasswordResult { Message = Resources.LoginDiffersFromExisting };
            if (settings.PasswordHash != HashPassword(password))
                return new CheckLoginPasswordResult { Message = "Wrong password" };
            return new CheckLoginPasswordResult { Success = true };
        }

        public static string HashPassword(string password)
        {
            using (var sha = SHA256.Create())
                return string.Concat(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty)).Select(b => b.ToString("x2")));
        }

        /// <summary>Asks the host to restart; BaseQuarimexService ends the process on this event.</summary>
        public void RequestRestart()
        {
            log.Info("POS restart requested");
            PosRestartRequested?.Invoke(this, EventArgs.Empty);
        }
    }
}
