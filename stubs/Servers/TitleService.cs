// Stand-in for the game server's titles: the player's titles (id -> state, bit 1 worn) and the bonus
// of each title, from data/game/title.json. The client gets them as {"cmd":"Titles"} on entering the
// game and before each push to AFEngine.MsgDispatch: TITLEMORE (the worn titles) when the title window
// opens (IconTalk "TitleWindow") or the worn ones change, TITLE {"newtitle": id} for a new title.
using System;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class TitleService
    {
        // CrossPlatform.InterMsgDefine.TITLE / TITLEMORE
        public const int TitlePush = 0x1a00;
        public const int TitleMorePush = 0x1a01;

        public static void Register(GameServer s)
        {
            s.Handlers["IconTalk.TitleWindow"] = (session, request) => Push(session, TitleMorePush, new JsonObject());
        }

        static JsonObject Data(GameServer s)
        {
            return s.Feature("title");
        }

        // {"titles":{"id":{"state":n}},"used":[worn ids],"attrs":{name: the sum over the owned titles}}
        public static void SendTitles(Session session)
        {
            JsonObject data = Data(session.Server);
            JsonObject titles = new JsonObject();
            JsonArray used = new JsonArray();
            JsonObject attrs = new JsonObject();
            foreach (var title in data["owned"].AsObject())
            {
                int state = (int)title.Value;
                titles[title.Key] = new JsonObject { ["state"] = state };
                if ((state & 1) != 0) used.Add(int.Parse(title.Key));
                foreach (var bonus in data["bonus"][title.Key].AsObject())
                {
                    attrs[bonus.Key] = (attrs[bonus.Key] == null ? 0 : (int)attrs[bonus.Key]) + (int)bonus.Value;
                }
            }
            session.Send(new JsonObject { ["cmd"] = "Titles", ["titles"] = titles, ["used"] = used, ["attrs"] = attrs });
        }

        // The player gains a title (the server's scripts do this; tests call it).
        public static void Grant(GameServer s, int id)
        {
            lock (s.Lock)
            {
                Data(s)["owned"][id.ToString()] = 0;
                PushAll(s, TitlePush, new JsonObject { ["newtitle"] = id });
            }
        }

        // The player wears an owned title.
        public static void Wear(GameServer s, int id)
        {
            lock (s.Lock)
            {
                JsonObject owned = Data(s)["owned"].AsObject();
                owned[id.ToString()] = (int)owned[id.ToString()] | 1;
                PushAll(s, TitleMorePush, new JsonObject());
            }
        }

        static void PushAll(GameServer s, int id, JsonObject data)
        {
            lock (s.Sessions)
            {
                foreach (Session session in s.Sessions)
                {
                    Push(session, id, data.DeepClone().AsObject());
                }
            }
        }

        // The titles, then the push.
        static void Push(Session session, int id, JsonObject data)
        {
            SendTitles(session);
            session.Send(new JsonObject { ["cmd"] = "dispatch", ["id"] = id, ["data"] = data });
        }
    }
}
