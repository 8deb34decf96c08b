// Stand-in for one client connection to the game server: reads request lines, sends JSON lines (replies or pushes).
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
    public class Session
    {
        public readonly GameServer Server;
        public readonly StreamReader Reader;
        // The character that entered the game on this connection (in the server's State).
        public JsonObject Character;
        // Plain UTF-8 text (Chinese names are not \u-escaped).
        static readonly JsonSerializerOptions sJson = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        readonly TcpClient mClient;
        readonly StreamWriter mWriter;

        public Session(GameServer server, TcpClient client)
        {
            Server = server;
            mClient = client;
            // Each line goes out at once (no Nagle delay), so the host's frames see the answers.
            client.NoDelay = true;
            NetworkStream stream = client.GetStream();
            Reader = new StreamReader(stream, new UTF8Encoding(false));
            mWriter = new StreamWriter(stream, new UTF8Encoding(false));
            mWriter.NewLine = "\n";
        }

        // Sends one JSON object as one line; may be called from any thread at any time.
        public void Send(JsonObject message)
        {
            lock (mWriter)
            {
                mWriter.WriteLine(message.ToJsonString(sJson));
                mWriter.Flush();
            }
            Interlocked.Exchange(ref Server.mLastSend, Stopwatch.GetTimestamp());
        }

        // Request bytes that have arrived and are not read yet.
        public bool DataAvailable { get { return mClient.Available > 0; } }

        public void Close()
        {
            mClient.Close();
        }
    }
}
