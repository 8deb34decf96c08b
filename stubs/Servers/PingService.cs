// Stand-in for the game server's liveness check: "ping" answers "pong".
using System.Text.Json.Nodes;

namespace Servers
{
    public static class PingService
    {
        public static void Register(GameServer server)
        {
            server.Handlers["ping"] = (session, request) => session.Send(new JsonObject { ["cmd"] = "pong" });
        }
    }
}
