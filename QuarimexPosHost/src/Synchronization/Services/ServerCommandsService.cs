/*
 * Polls the main server for queued commands and reports this POS's assembly version to it. Both
 * public methods first read the PosSettings singleton in their own transaction and stop when it is
 * absent. They reach the server through MainServerClient and log any exception. A Synchronize
 * command calls UniformSynchronizeService.Synchronize(false), and a Restart command calls
 * QuarimexPosConfigurationService.RequestRestart.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using midaRex.Pos.Common.Services;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>Runs the commands the main server has queued for this POS and reports the running version to it.</summary>
    public class ServerCommandsService
    {
        private readonly ISessionManager sessionManager;
        private readonly UniformSynchronizeService syncService;
        private readonly QuarimexPosConfigurationService configurationService;
        private readonly ILog log;

        public ServerCommandsService(ISessionManager sessionManager, UniformSynchronizeService syncService, QuarimexPosConfigurationService configurationService, ILog log)
        {
            this.sessionManager = sessionManager;
            this.syncService = syncService;
            this.configurationService = configurationService;
            this.log = log;
        }

        /// <summary>Failures, an unreachable server included, are logged and never thrown.</summary>
        public void ProcessServerCommands()
        {
            try
            {
                if (GetSettings() == null)
                {
                    log.Info("PosSettings do not exist, server commands are not requested");
                    return;
                }
                // A response that deserializes to null gives an empty list. Because the loop sits
                // inside the try, an exception from one command skips every command after it.
                foreach (var command in JsonConvert.DeserializeObject<List<ServerCommand>>(MainServerClient.Get("commands")) ?? new List<ServerCommand>())
                {
                    log.Info("Server command received: " + command.Type);
                    switch (command.Type)
                    {
                        case "Synchronize":
                            syncService.Synchronize(false);
                            break;
                        case "Restart":
                            configurationService.RequestRestart();
                            break;
                        // Command types are matched case-sensitively; any other type is logged and
                        // skipped.
                        default:
                            log.Warn("Unknown server command: " + command.Type);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                log.Warn("Server commands processing failed", e);
            }
        }

        /// <summary>Reports the running version once, when it differs from the last one reported.</summary>
        public void SendUpdateResponseIfNeeded()
        {
            try
            {
                var version = typeof(ServerCommandsService).Assembly.GetName().Version.ToString();
                var settings = GetSettings();
                if (settings == null || settings.LastReportedVersion == version)
                    return;

                MainServerClient.Post("update-response", new { version }.ToJson());
                // The version is stored only after the Post returns, so a failed report is sent
                // again on the next call.
                sessionManager.RunTransacted(session => session.TryGetSingleton<PosSettings>().LastReportedVersion = version);
                log.Info("Version reported to main server: " + version);
            }
            catch (Exception e)
            {
                log.Warn("Sending update response failed", e);
            }
        }

        /// <summary>
        /// Null means PosSettings hasn't been created yet.
        /// </summary>
        private PosSettings GetSettings() => sessionManager.CallTransacted(session => session.TryGetSingleton<PosSettings>());

        private class ServerCommand
        {
            /// <summary>
            /// Only Type is read; other fields of a command are ignored during deserialization.
            /// </summary>
            public string Type { get; set; }
        }
    }
}
