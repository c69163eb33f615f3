/*
 * Compresses old log files in the folder set by BraratroBizLogManager.SetLogsPath. If that call
 * never happened, or the folder no longer exists, nothing is done.
 */
using System;
using System.IO;
using System.IO.Compression;
using jalneLio.Common.Logging;

namespace braratroBiz.Common.Logging
{
    public static class LogsCompressor
    {
        private static readonly ILog Log = BraratroBizLogManager.GetLogger(typeof(LogsCompressor));

        /// <summary>
        /// Gzips the log files last written before today and removes the originals.
        /// </summary>
        public static void CompressLogs()
        {
            var folder = BraratroBizLogManager.LogsPath;
            if (folder == null || !Directory.Exists(folder))
                return;

            foreach (var file in new DirectoryInfo(folder).GetFiles("*.log"))
            {
                // Local times are compared. A file last written at 23:59 yesterday is compressed,
                // but one written at 00:01 today is not.
                if (file.LastWriteTime >= DateTime.Today)
                    continue;

                using (var source = file.OpenRead())
                using (var target = File.Create(file.FullName + ".gz"))
                using (var gzip = new GZipStream(target, CompressionMode.Compress))
                    source.CopyTo(gzip);
                // Deleted only after the using blocks have closed both streams. An existing .gz
                // with the same name is overwritten by File.Create.
                file.Delete();
                Log.Debug($"Log file {file.Name} compressed");
            }
        }
    }
}
