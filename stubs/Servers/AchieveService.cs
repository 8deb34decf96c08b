// Stand-in for the game server's achievements (data/game/achieve.json): per achievement its need, its
// reward items and the player's progress, the state bits (1 completed, 2 claimed) and exp. The client gets
// the progress as {"cmd":"AchList"} on entering the game and, for each changed achievement, before its push
// 6144 {"id","state","flag","showflag"}; "ReqAchGift" {"id"} gives a completed achievement's reward.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class AchieveService
    {
        // MSG_ROLE_INFO.GATE_ACHIEVEMENT_CHANGE
        public const int ChangePush = 6144;

        public static void Register(GameServer s)
        {
            s.Handlers["ReqAchGift"] = ReqAchGift;
        }

        // The achievements by id, loaded on first use.
        public static JsonObject Data(GameServer s)
        {
            return s.Feature("achieve");
        }

        // {"list":{"id":{"state","exp"}}} of all achievements, or of the one id.
        public static void SendList(Session session, string id = null)
        {
            JsonObject list = new JsonObject();
            foreach (var ach in Data(session.Server))
            {
                if (id == null || ach.Key == id)
                {
                    list[ach.Key] = new JsonObject { ["state"] = (int)ach.Value["state"], ["exp"] = (int)ach.Value["exp"] };
                }
            }
            session.Send(new JsonObject { ["cmd"] = "AchList", ["list"] = list });
        }

        // A completed, unclaimed achievement: its items go into the character's bag (which is sent), it is marked
        // claimed and the change is pushed. Any other id is not answered.
        static void ReqAchGift(Session session, JsonObject request)
        {
            GameServer s = session.Server;
            JsonNode ach = Data(s)[request["id"].ToString()];
            if (ach == null || ((int)ach["state"] & 3) != 1)
            {
                return;
            }
            foreach (JsonNode item in ach["items"].AsArray())
            {
                BagService.Give(session, (int)item["id"], (int)item["count"], 1);
            }
            ach["state"] = (int)ach["state"] | 2;
            Push(session, (int)request["id"], 2, 0);
        }

        // The player's progress in an achievement reaches exp (the server's scripts do this; tests call it). In a
        // group that is not special ("group" in the data) the progress is the group's, as the client reads it
        // from the last of the group's achievements it holds: each of them gets it. Meeting its need completes
        // an achievement, and the client pops up its tip (showflag 1).
        public static void Progress(GameServer s, int id, int exp)
        {
            lock (s.Lock)
            {
                int? group = (int?)Data(s)[id.ToString()]["group"];
                foreach (var a in Data(s).Where(a => a.Key == id.ToString() || group != null && (int?)a.Value["group"] == group).ToList())
                {
                    JsonNode ach = a.Value;
                    ach["exp"] = exp;
                    bool completed = ((int)ach["state"] & 1) == 0 && exp >= (int)ach["need"];
                    if (completed)
                    {
                        ach["state"] = (int)ach["state"] | 1;
                    }
                    lock (s.Sessions)
                    {
                        foreach (Session session in s.Sessions)
                        {
                            Push(session, int.Parse(a.Key), completed ? 1 : 0, completed ? 1 : 0);
                        }
                    }
                }
            }
        }

        // The progress, then the push; flag is the bit that changed (1 completed, 2 claimed; 0 progress only).
        static void Push(Session session, int id, int flag, int showflag)
        {
            SendList(session, id.ToString());
            JsonObject data = new JsonObject { ["id"] = id, ["state"] = (int)Data(session.Server)[id.ToString()]["state"], ["flag"] = flag, ["showflag"] = showflag };
            session.Send(new JsonObject { ["cmd"] = "dispatch", ["id"] = ChangePush, ["data"] = data });
        }
    }
}
