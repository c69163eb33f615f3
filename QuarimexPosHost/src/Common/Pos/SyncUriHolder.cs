using System;

namespace midaRex.Pos.Synchronization.Helpers
{
    /// <summary>
    /// Address of the main server; null until the POS settings name it.
    /// </summary>
    public class SyncUriHolder
    {
        public static SyncUriHolder Instance { get; } = new SyncUriHolder();

        private SyncUriHolder()
        {
        }

        public Uri BaseUri { get; private set; }

        public void UpdateBaseUri(string host, int port)
        {
            BaseUri = string.IsNullOrEmpty(host) ? null : new UriBuilder(Uri.UriSchemeHttp, host, port, "/").Uri;
        }
    }
}
