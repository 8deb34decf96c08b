// Stand-in for the game server's side of the in-game HUD: the PK mode (stored on the character), the
// ingot shop list and the features in the order they open, with their levels (data/game/hud.json), the
// next feature to open (on entering the game and after each feature opens), and the pushes of game
// events that have no request in the project (a level-up, which opens the features of its level, a
// feature opening, an instance countdown), which tests and tools start.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class HudService
    {
        public static void Register(GameServer s)
        {
            s.Handlers["ChangeAttackMode"] = (session, request) =>
            {
                session.Character["attackMode"] = (int)request["mode"];
                session.Send(new JsonObject { ["cmd"] = "ChangeAttackMode", ["mode"] = (int)request["mode"] });
            };
            s.Handlers["VcoinShopList"] = (session, request) =>
            {
                session.Send(new JsonObject { ["cmd"] = "VcoinShopList", ["items"] = Hud(s)["shop"].DeepClone() });
            };
        }

        // The character reaches the level: its state changes and the client is told; then, in order, each
        // feature not yet open whose level is reached opens.
        public static void LevelUp(Session session, int level)
        {
            lock (session.Server.Lock)
            {
                session.Character["level"] = level;
                session.Send(new JsonObject { ["cmd"] = "LevelUp", ["level"] = level });
                foreach (JsonNode f in NotOpen(session).Where(f => (int)f["level"] <= level).ToList())
                {
                    OpenFunction(session, (string)f["icon"]);
                }
            }
        }

        // A feature (技能系统, 翅膀系统, ...) opens for the character: it is stored and announced.
        public static void OpenFunction(Session session, string icon)
        {
            lock (session.Server.Lock)
            {
                session.Character["functions"].AsArray().Add(icon);
                session.Send(new JsonObject { ["cmd"] = "NewFunction", ["icon"] = icon });
                SendNextFunction(session);
            }
        }

        // {"icon","msg","detail"} of the first feature the character has not opened; nothing once all are open.
        public static void SendNextFunction(Session session)
        {
            JsonNode next = NotOpen(session).FirstOrDefault();
            if (next != null)
            {
                session.Send(new JsonObject { ["cmd"] = "NextFunction", ["icon"] = (string)next["icon"], ["msg"] = (string)next["msg"], ["detail"] = (string)next["detail"] });
            }
        }

        // An instance's countdown: limittime seconds under the title msg; 0 removes it.
        public static void Countdown(Session session, int limittime, string msg)
        {
            session.Send(new JsonObject { ["cmd"] = "InstanceCountdown", ["limittime"] = limittime, ["msg"] = msg });
        }

        // The features the character has not opened, in the order they open.
        static IEnumerable<JsonNode> NotOpen(Session session)
        {
            JsonArray opened = session.Character["functions"].AsArray();
            return Hud(session.Server)["functions"].AsArray().Where(f => opened.All(o => (string)o != (string)f["icon"]));
        }

        static JsonObject Hud(GameServer s)
        {
            return s.Feature("hud");
        }
    }
}
