/*
 * Fills the server state at startup: the version, whether organization settings exist, and whether
 * POS settings exist. When POS settings are present, it also points the synchronization base URI
 * at the main server's host and port.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;
using midaRex.Pos.Common;
using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO;

namespace midaRex.Pos.Synchronization.Helpers
{
    public static class StartupHelper
    {
        public static void InitPosState(ISessionManager sessionManager, PosServerState state, Version version, ILog log)
        {
            state.Version = version.ToString();
            // Both reads share one transaction; Synchronized is set inside the callback, while
            // SettingsExist comes from the returned row.
            var settings = sessionManager.CallTransacted(session =>
            {
                // Organization settings are stored by a synchronization only.
                state.Synchronized = OrganizationSettingsManager.TryGetSettings(session) != null;
                return session.TryGetSingleton<PosSettings>();
            });
            state.SettingsExist = settings != null;

            // Without settings the sync URI is left unchanged.
            if (settings == null)
            {
                log.Info("PosSettings do not exist yet; synchronization waits for updateSettings.");
                return;
            }
            SyncUriHolder.Instance.UpdateBaseUri(settings.MainServerHost, settings.BizPortToSync);
            log.InfoFormat("Main server for synchronization: {0}:{1}", settings.MainServerHost, settings.BizPortToSync);
        }
    }
}
