/*
 * Sends GET or POST requests to the main server and returns the response body as a string. Get and
 * Post share Send, which resolves the path against SyncUriHolder's BaseUri and writes a JSON body
 * only when one is given.
 */
using System;
using System.IO;
using System.Net;
using midaRex.Pos.Synchronization.Helpers;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>Plain JSON calls to the main server at SyncUriHolder's address, with a timeout so no caller hangs.</summary>
    internal static class MainServerClient
    {
        private const int TimeoutMs = 15000;

        public static string Get(string path) => Send("GET", path, null);

        public static string Post(string path, string json) => Send("POST", path, json);

        private static string Send(string method, string path, string json)
        {
            // Relative resolution: a base ending in a slash has the path appended, while a base
            // without one loses its last segment.
            var request = (HttpWebRequest)WebRequest.Create(new Uri(SyncUriHolder.Instance.BaseUri, path));
            request.Method = method;
            request.Timeout = TimeoutMs;
            request.ReadWriteTimeout = TimeoutMs;
            if (json != null)
            {
                request.ContentType = "application/json";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(json);
            }
            // GetResponse throws a WebException on an error status or a timeout, and that
            // exception reaches the caller.
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }
    }
}
