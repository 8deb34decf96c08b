// Stand-in for the game server's achievements: the player's progress per achievement (data/game/achieve.json:
// need, reward items, state bits 1 completed / 2 claimed, exp), completing one when its need is met and
// giving a completed one's reward on ReqAchGift. Each change is pushed as message 6144.
using System.IO;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class AchieveService
    {
        public const int Change = 6144;

        public static void Register(GameServer server)
        {
            server.Handlers["ReqAchGift"] = (session, request) =>
            {
                JsonObject ach = List(server)[(string)request["id"]]?.AsObject();
                int state = ach == null ? 0 : (int)ach["state"];
                if ((state & 3) != 1)
                {
                    return;
                }
                foreach (JsonNode item in ach["items"].AsArray())
                {
                    // TODO bag
                }
                ach["state"] = state | 2;
                Push(server, session, (string)request["id"], 2, 0);
            };
        }

        // The player's achievements by id, loaded on first use.
        public static JsonObject List(GameServer server)
        {
            if (server.State["achieve"] == null)
            {
                server.State["achieve"] = JsonNode.Parse(File.ReadAllText(Path.Combine(Path.GetDirectoryName(GameServer.DefaultDataFile), "achieve.json")));
            }
            return server.State["achieve"].AsObject();
        }

        // The player's progress in an achievement reaches exp (what the game's events would do): it is
        // completed once exp meets its need, which pops up its tip on the client (showflag 1).
        public static void Progress(GameServer server, int id, int exp)
        {
            JsonObject ach = List(server)[id.ToString()].AsObject();
            ach["exp"] = exp;
            int state = (int)ach["state"];
            bool done = (state & 1) == 0 && exp >= (int)ach["need"];
            if (done)
            {
                ach["state"] = state | 1;
            }
            foreach (Session session in server.Sessions.ToArray())
            {
                Push(server, session, id.ToString(), done ? 1 : 0, done ? 1 : 0);
            }
        }

        static void Push(GameServer server, Session session, string id, int flag, int showflag)
        {
            JsonObject ach = List(server)[id].AsObject();
            session.Send(new JsonObject
            {
                ["cmd"] = "dispatch",
                ["id"] = Change,
                ["data"] = new JsonObject { ["id"] = int.Parse(id), ["state"] = (int)ach["state"], ["exp"] = (int)ach["exp"], ["flag"] = flag, ["showflag"] = showflag },
            });
        }
    }
}
