// Stand-in for the game's resource web server (the files the client downloads) and for the
// sign-in/billing endpoint the client posts to (".../client.php": operation=CHECK_UID or GET_CPID).
// Missing images answer a blank placeholder PNG; billing only hands out order ids, nothing is ever paid.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public class WebServer
    {
        public const string Host = "127.0.0.1";
        public int Port { get; private set; }
        public string Url { get { return "http://" + Host + ":" + Port + "/"; } }
        public string DataDir { get; private set; }
        public WebSettings Settings;

        // Every request, as path and query ("/data/i/1.jpg"); a POST has its form body appended as the query.
        public readonly List<string> Requests = new List<string>();
        // Paths (with or without the leading "/", without query) that answer 500 on purpose.
        public readonly HashSet<string> FailPaths = new HashSet<string>();

        // The folder copied next to the assembly (stubs/Servers/data/web).
        public static string DefaultDataDir { get { return Path.Combine(AppContext.BaseDirectory, "data", "web"); } }

        HttpListener mListener;
        int mOrderCount;
        static byte[] sPlaceholder;

        public static WebServer Start(string dataDir, WebSettings settings)
        {
            WebServer server = new WebServer();
            server.DataDir = dataDir;
            server.Settings = settings;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            server.Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            server.mListener = new HttpListener();
            server.mListener.Prefixes.Add(server.Url);
            server.mListener.Start();
            Thread thread = new Thread(server.Loop);
            thread.IsBackground = true;
            thread.Start();
            return server;
        }

        public void Stop()
        {
            mListener.Close();
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                try
                {
                    Handle(context);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("WebServer: " + e.Message);
                }
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            string form = "";
            if (request.HttpMethod == "POST")
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = reader.ReadToEnd();
                }
            }
            lock (Requests)
            {
                Requests.Add(form.Length > 0 ? path + "?" + form : request.Url.PathAndQuery);
            }

            string relative = path.TrimStart('/');
            if (FailPaths.Contains(relative) || FailPaths.Contains("/" + relative))
            {
                Answer(context, 500, "text/plain", Encoding.UTF8.GetBytes("failed on purpose"));
                return;
            }
            if (relative.EndsWith("client.php"))
            {
                Dictionary<string, string> fields = ParseForm(request.Url.Query.TrimStart('?'));
                foreach (var pair in ParseForm(form))
                {
                    fields[pair.Key] = pair.Value;
                }
                Answer(context, 200, "application/json", Encoding.UTF8.GetBytes(SignIn(fields)));
                return;
            }

            string file = Path.Combine(DataDir, relative);
            string ext = Path.GetExtension(relative).ToLowerInvariant();
            if (File.Exists(file))
            {
                Answer(context, 200, ContentType(ext), File.ReadAllBytes(file));
            }
            else if (ext == ".png" || ext == ".jpg")
            {
                Answer(context, 200, "image/png", Placeholder());
            }
            else
            {
                Answer(context, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
        }

        // The sign-in/billing endpoint.
        string SignIn(Dictionary<string, string> fields)
        {
            string operation;
            fields.TryGetValue("operation", out operation);
            if (operation == "CHECK_UID")
            {
                string uid, session;
                fields.TryGetValue("uid", out uid);
                fields.TryGetValue("session", out session);
                if (uid == Settings.Uid && session == Settings.Session)
                {
                    return "{\"valid\":\"true\",\"uid\":\"" + uid + "\"}";
                }
                return "{\"valid\":\"false\"}";
            }
            if (operation == "GET_CPID")
            {
                // An order id only; the payment itself is never made, so nothing is credited.
                int order = Interlocked.Increment(ref mOrderCount);
                return "{\"cpid\":\"order-" + order + "\"}";
            }
            return "{\"error\":\"unknown operation\"}";
        }

        static Dictionary<string, string> ParseForm(string text)
        {
            Dictionary<string, string> fields = new Dictionary<string, string>();
            foreach (string part in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split('=', 2);
                fields[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
            }
            return fields;
        }

        static string ContentType(string ext)
        {
            switch (ext)
            {
                case ".png": return "image/png";
                case ".jpg": return "image/jpeg";
                case ".json": return "application/json";
                case ".txt": return "text/plain; charset=utf-8";
                default: return "application/octet-stream";
            }
        }

        static void Answer(HttpListenerContext context, int status, string type, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        // A 64x64 fully transparent RGBA PNG.
        public static byte[] Placeholder()
        {
            if (sPlaceholder == null)
            {
                sPlaceholder = Png.Blank(64, 64);
            }
            return sPlaceholder;
        }
    }
}
