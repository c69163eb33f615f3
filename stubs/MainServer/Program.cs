// Stand-in for the main server that the POS synchronises with: a small HttpListener console.
// Usage: MainServer.exe <port> <data file>
//   GET  /sync             the data file's JSON snapshot
//   GET  /commands         the queued commands as a JSON array; the queue is emptied
//   POST /commands         queues the commands in the body (a JSON array or a single object)
//   POST /update-response  records the body; GET /update-response returns the records
//   GET  /time             the server's UTC time as a JSON string
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MainServer
{
    public static class Program
    {
        private static readonly List<JToken> Commands = new List<JToken>();
        private static readonly List<JToken> UpdateResponses = new List<JToken>();

        public static void Main(string[] args)
        {
            var dataFile = args[1];
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{int.Parse(args[0])}/");
            listener.Start();
            Console.WriteLine($"Main server stand-in listening on {string.Join(", ", listener.Prefixes)}, data {dataFile}");
            while (true)
            {
                var context = listener.GetContext();
                try
                {
                    Handle(context, dataFile);
                }
                catch (Exception e)
                {
                    Console.WriteLine(e);
                    Reply(context, 500, JsonConvert.SerializeObject(e.Message));
                }
            }
        }

        private static void Handle(HttpListenerContext context, string dataFile)
        {
            var request = context.Request;
            var route = request.HttpMethod + " " + request.Url.AbsolutePath.TrimEnd('/');
            Console.WriteLine(route);
            switch (route)
            {
                case "GET /sync":
                    Reply(context, 200, File.ReadAllText(dataFile));
                    break;
                case "GET /commands":
                    lock (Commands)
                    {
                        Reply(context, 200, JsonConvert.SerializeObject(Commands));
                        Commands.Clear();
                    }
                    break;
                case "POST /commands":
                    var body = JToken.Parse(ReadBody(request));
                    lock (Commands)
                        Commands.AddRange(body is JArray array ? (IEnumerable<JToken>)array : new[] { body });
                    Reply(context, 200, "{}");
                    break;
                case "POST /update-response":
                    var response = JToken.Parse(ReadBody(request));
                    lock (UpdateResponses)
                        UpdateResponses.Add(response);
                    Reply(context, 200, "{}");
                    break;
                case "GET /update-response":
                    lock (UpdateResponses)
                        Reply(context, 200, JsonConvert.SerializeObject(UpdateResponses));
                    break;
                case "GET /time":
                    Reply(context, 200, JsonConvert.SerializeObject(DateTime.UtcNow));
                    break;
                default:
                    Reply(context, 404, JsonConvert.SerializeObject("Not found: " + route));
                    break;
            }
        }

        private static string ReadBody(HttpListenerRequest request)
        {
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                return reader.ReadToEnd();
        }

        private static void Reply(HttpListenerContext context, int status, string json)
        {
            var bytes = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
