// Stand-in for the game server: TCP on 127.0.0.1, one JSON object per line each way (UTF-8).
// It holds the player's data (State, loaded from a JSON data file, changed in memory only) and
// dispatches each request {"cmd":"Name",...} to the handler registered under that name.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Threading;

namespace Servers
{
    public class GameServer
    {
        public const string Host = "127.0.0.1";
        public int Port { get; private set; }
        public JsonObject State { get; private set; }
        // Handlers by command name; one service class per feature adds its commands (see RegisterServices).
        public readonly Dictionary<string, Action<Session, JsonObject>> Handlers = new Dictionary<string, Action<Session, JsonObject>>();
        // Every request line received, as sent.
        public readonly List<string> Received = new List<string>();
        public readonly List<Session> Sessions = new List<Session>();
        // Held around every handler call (and by tests reading State).
        public readonly object Lock = new object();

        // The data file copied next to the assembly (stubs/Servers/data/game/player.json).
        public static string DefaultDataFile { get { return Path.Combine(AppContext.BaseDirectory, "data", "game", "player.json"); } }

        TcpListener mListener;
        // Lines read and not yet handled, and when the last line was sent (Stopwatch timestamp), for WaitQuiet.
        int mHandling;
        internal long mLastSend;

        // A feature's data: State[name], loaded from data/game/<name>.json beside the player's file on first use.
        public JsonObject Feature(string name)
        {
            if (State[name] == null)
            {
                State[name] = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(DefaultDataFile), name + ".json")));
            }
            return State[name].AsObject();
        }

        public GameServer()
        {
            RegisterServices();
        }

        void RegisterServices()
        {
            PingService.Register(this);
            LoginService.Register(this);
            ItemService.Register(this);
            IconTalkService.Register(this);
            WingService.Register(this);
            TitleService.Register(this);
            BagService.Register(this);
            HudService.Register(this);
            TaskService.Register(this);
            EveryDayService.Register(this);
            AchieveService.Register(this);
            RechargeService.Register(this);
            MailService.Register(this);
            SpecialNpcService.Register(this);
        }

        public static GameServer Start(string dataFile)
        {
            GameServer server = new GameServer();
            server.State = JsonNode.Parse(File.ReadAllText(dataFile)).AsObject();
            server.mListener = new TcpListener(IPAddress.Loopback, 0);
            server.mListener.Start();
            server.Port = ((IPEndPoint)server.mListener.LocalEndpoint).Port;
            Thread thread = new Thread(server.AcceptLoop);
            thread.IsBackground = true;
            thread.Start();
            return server;
        }

        public void Stop()
        {
            mListener.Stop();
            lock (Sessions)
            {
                foreach (Session session in Sessions)
                {
                    session.Close();
                }
            }
        }

        // For the host between frames, as on a fast network: waits (at most a second) until no request is
        // waiting or being handled and the last line sent is a few milliseconds old, so that the client has read it.
        public void WaitQuiet()
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!Quiet() && watch.ElapsedMilliseconds < 1000)
            {
                Thread.Sleep(1);
            }
        }

        bool Quiet()
        {
            if (Volatile.Read(ref mHandling) > 0 || mListener.Pending())
            {
                return false;
            }
            lock (Sessions)
            {
                foreach (Session session in Sessions)
                {
                    if (session.DataAvailable)
                    {
                        return false;
                    }
                }
            }
            return Stopwatch.GetElapsedTime(Interlocked.Read(ref mLastSend)).TotalMilliseconds >= 5;
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = mListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                Session session = new Session(this, client);
                lock (Sessions)
                {
                    Sessions.Add(session);
                }
                Thread thread = new Thread(() => ReadLoop(session));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        void ReadLoop(Session session)
        {
            try
            {
                string line;
                while ((line = session.Reader.ReadLine()) != null)
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Interlocked.Increment(ref mHandling);
                    try
                    {
                        lock (Received)
                        {
                            Received.Add(line);
                        }
                        Dispatch(session, line);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref mHandling);
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            lock (Sessions)
            {
                Sessions.Remove(session);
            }
            session.Close();
        }

        void Dispatch(Session session, string line)
        {
            try
            {
                JsonObject request = JsonNode.Parse(line).AsObject();
                string cmd = (string)request["cmd"];
                Action<Session, JsonObject> handler;
                if (cmd == null || !Handlers.TryGetValue(cmd, out handler))
                {
                    session.Send(new JsonObject { ["cmd"] = "error", ["msg"] = "unknown command " + cmd });
                    return;
                }
                lock (Lock)
                {
                    handler(session, request);
                }
            }
            catch (Exception e) when (!(e is IOException) && !(e is ObjectDisposedException))
            {
                // A stand-in's slip must not end the process: report it to the client and the console.
                Console.Error.WriteLine("GameServer: " + e);
                session.Send(new JsonObject { ["cmd"] = "error", ["msg"] = e.Message });
            }
        }
    }
}
