// Stand-in for the game server's bag: "BagUseItem" wears a bag item (the worn one of its slot goes to the
// freed bag place) and answers with the bag ({"cmd":"Bag","gold","vcoin","bag"}); Give (an event, or a claim's reward) puts an
// item in the bag, sends the bag and, when it is equipment better (more combat) than the one worn in its slot, pushes
// {"cmd":"ChangItem","id"}.
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class BagService
    {
        public static void Register(GameServer s)
        {
            s.Handlers["BagUseItem"] = BagUseItem;
        }

        // {"pos","id","count"} -> {"cmd":"Bag","bag":[...]}.
        static void BagUseItem(Session session, JsonObject request)
        {
            JsonArray bag = session.Character["bag"].AsArray();
            JsonNode item = bag.FirstOrDefault(i => (int)i["pos"] == (int)request["pos"] && (int)i["id"] == (int)request["id"]);
            int slot = item == null ? 0 : Slot(bag, (int)item["id"]);
            if (slot != 0)
            {
                JsonNode worn = bag.FirstOrDefault(i => (int)i["pos"] == slot);
                if (worn != null) worn["pos"] = (int)item["pos"];
                item["pos"] = slot;
            }
            SendBag(session);
        }

        // count of the item (flags 1: bound) enter the bag at its first free place (the server's scripts and the claims do this).
        public static void Give(Session session, int id, int count = 1, int flags = 0)
        {
            GameServer s = session.Server;
            lock (s.Lock)
            {
                JsonArray bag = session.Character["bag"].AsArray();
                JsonNode def = s.State["items"][id.ToString()];
                int pos = Enumerable.Range(0, 1000).First(p => bag.All(i => (int)i["pos"] != p));
                bag.Add(new JsonObject { ["pos"] = pos, ["id"] = id, ["icon"] = (int)def["icon"], ["count"] = count, ["flags"] = flags });
                SendBag(session);
                int slot = Slot(bag, id);
                JsonNode worn = bag.FirstOrDefault(i => (int)i["pos"] == slot);
                if (slot != 0 && Combat(s, id) > (worn == null ? 0 : Combat(s, (int)worn["id"])))
                {
                    session.Send(new JsonObject { ["cmd"] = "ChangItem", ["id"] = id });
                }
            }
        }

        // The worn place of an item: -(kind * 2) for the character's equipment (kinds 2..12) and wings (31);
        // rings and seals have a second place one below, taken when the first is worn and it is free.
        // 0 for items that are not worn.
        static int Slot(JsonArray bag, int id)
        {
            int kind = id / 10000;
            if ((kind < 2 || kind > 12) && kind != 31) return 0;
            int slot = -kind * 2;
            if ((kind == 5 || kind == 6) && bag.Any(i => (int)i["pos"] == slot) && bag.All(i => (int)i["pos"] != slot - 1)) slot--;
            return slot;
        }

        static int Combat(GameServer s, int id)
        {
            JsonNode combat = s.State["items"][id.ToString()]["stats"]["combat"];
            return combat == null ? 0 : (int)combat;
        }

        // {"cmd":"Bag","gold","vcoin","bag"}: the character's bag, gold and ingots.
        internal static void SendBag(Session session)
        {
            JsonObject ch = session.Character;
            session.Send(new JsonObject { ["cmd"] = "Bag", ["gold"] = (int)ch["gold"], ["vcoin"] = (int)ch["vcoin"], ["bag"] = ch["bag"].DeepClone() });
        }
    }
}
