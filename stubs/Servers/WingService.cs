// Stand-in for the game server's wing features (window "chibang"): the level-up cost table ("100"), the
// one-click price ("101"), levelling up the worn wing (slot -62) with materials ("1102".."1113") or with
// ingots (the key of the price), crafting feathers ("1001".."1011", all that can be made with "11001"..),
// refining the wing (ReqWingRefine, then the push 6405) and composing refine stones (ReqComposeRefineStone,
// the push 6406). The costs are in data/game/wing.json; the refine levels and stone recipes are the tables
// the web stand-in serves the client. A change sends the bag ("Bag") before the answer.
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class WingService
    {
        const int WingSlot = -62;
        const int YuLing = 19057;
        const int LuckItem = 140071;
        // The one-click key is this plus the target's level.
        const int KeyBase = 1200;
        static readonly Random sRandom = new Random();

        public static void Register(GameServer server)
        {
            server.Handlers["IconTalk.chibang"] = IconTalk;
            server.Handlers["ReqWingRefine"] = Refine;
            server.Handlers["ReqComposeRefineStone"] = Compose;
        }

        // The wing data, loaded into State["wing"] on first use.
        static JsonObject Data(GameServer server)
        {
            if (server.State["wing"] == null)
            {
                JsonObject data = Load(Path.Combine(AppContext.BaseDirectory, "data", "game", "wing.json")).AsObject();
                data["refine"] = Load(Path.Combine(WebServer.DefaultDataDir, "Json", "Wing", "wing_refine.json"));
                data["compose"] = Load(Path.Combine(WebServer.DefaultDataDir, "Json", "Wing", "refine_stone_compose.json"));
                server.State["wing"] = data;
            }
            return server.State["wing"].AsObject();
        }

        static JsonNode Load(string file) { return JsonNode.Parse(File.ReadAllText(file)); }

        static void IconTalk(Session session, JsonObject request)
        {
            JsonObject data = Data(session.Server);
            JsonObject ch = session.Character;
            int code = int.Parse((string)request["code"]);
            // The next wing's costs; null without a wing or at the top.
            JsonObject worn = Worn(ch);
            JsonObject level = worn == null ? null : Level(data, (int)worn["id"] + 1);
            if (code == 100)
            {
                string table = string.Join(";", data["levels"].AsArray().Select(l => (int)l["gold"] + "#" + (int)l["yuling"]));
                Answer(session, 0, table + "?" + (string)data["help"]);
            }
            else if (code == 101 && level != null)
            {
                int wing = (int)level["wing"];
                Answer(session, 3, (int)level["price"] + "#" + (string)session.Server.State["items"][wing.ToString()]["name"] + "#" + (KeyBase + wing - 310000));
            }
            else if (code >= 1102 && code <= 1113)
            {
                LevelUp(session, Level(data, 310000 + code - 1100), false);
            }
            else if (level != null && code == KeyBase + (int)level["wing"] - 310000)
            {
                LevelUp(session, level, true);
            }
            else if (code >= 1001 && code <= 1011 || code >= 11001 && code <= 11011)
            {
                int feather = 10847 + code % 1000 - 1;
                int times = Math.Min(Count(ch, feather - 1) / 3, code > 10000 ? int.MaxValue : 1);
                if (times > 0)
                {
                    Take(ch, feather - 1, 3 * times);
                    Give(ch, feather, times);
                    BagService.SendBag(session);
                    Answer(session, 2, "");
                }
            }
        }

        // Equips the level's wing in place of the one below it, for its materials and gold or for its
        // price in ingots.
        static void LevelUp(Session session, JsonObject level, bool withIngots)
        {
            JsonObject ch = session.Character;
            JsonObject worn = Worn(ch);
            int wing = (int)level["wing"];
            if (worn == null || (int)worn["id"] != wing - 1)
            {
                return;
            }
            if (withIngots)
            {
                if ((int)ch["vcoin"] < (int)level["price"])
                {
                    return;
                }
                ch["vcoin"] = (int)ch["vcoin"] - (int)level["price"];
            }
            else
            {
                if (Count(ch, (int)level["feather"]) < (int)level["feathers"] || Count(ch, YuLing) < (int)level["yuling"] || (int)ch["gold"] < (int)level["gold"])
                {
                    return;
                }
                Take(ch, (int)level["feather"], (int)level["feathers"]);
                Take(ch, YuLing, (int)level["yuling"]);
                ch["gold"] = (int)ch["gold"] - (int)level["gold"];
            }
            worn["id"] = wing;
            worn["icon"] = wing;
            BagService.SendBag(session);
            Answer(session, 1, "");
        }

        // Spends the stones of the next refine level and raises the level (the top level is the table's
        // last); answers the new level and attributes.
        static void Refine(Session session, JsonObject request)
        {
            JsonObject data = Data(session.Server);
            JsonObject ch = session.Character;
            JsonObject refine = ch["wingRefine"].AsObject();
            int next = (int)refine["level"] + 1;
            JsonNode info = data["refine"].AsArray().FirstOrDefault(r => (int)r["mLevel"] == next);
            if (info == null || Enumerable.Range(1, 7).Any(i => Count(ch, (int)info["mItem" + i + "_Id"]) < (int)info["mItem" + i + "_Count"]))
            {
                return;
            }
            for (int i = 1; i <= 7; i++)
            {
                Take(ch, (int)info["mItem" + i + "_Id"], (int)info["mItem" + i + "_Count"]);
            }
            refine["level"] = next;
            foreach (var gain in data["refineGain"].AsObject())
            {
                refine[gain.Key] = (int)gain.Value * next;
            }
            BagService.SendBag(session);
            session.Send(new JsonObject { ["cmd"] = "ReqWingRefine", ["refine"] = refine.DeepClone() });
            session.Send(new JsonObject { ["cmd"] = "dispatch", ["id"] = 6405, ["data"] = new JsonObject { ["level"] = next } });
        }

        // {"id","lucky"}: spends the recipe's costs (and one luck item when used) and makes the stone by the
        // recipe's rate (always with the luck item); pushes 6406 with the result: 1 made, 2 failed, 0 not
        // enough stones.
        static void Compose(Session session, JsonObject request)
        {
            JsonObject ch = session.Character;
            JsonNode recipe = Data(session.Server)["compose"].AsArray().FirstOrDefault(r => (int)r["mTargetItemId"] == (int)request["id"]);
            if (recipe == null)
            {
                return;
            }
            int[] ids = { (int)recipe["mCostItem1"], (int)recipe["mCostItem2"], (int)recipe["mCostItem3"] };
            int[] counts = { (int)recipe["mCostItemCount1"], (int)recipe["mCostItemCount2"], (int)recipe["mCostItemCount3"] };
            bool lucky = (int)request["lucky"] == 1 && Count(ch, LuckItem) > 0;
            int result = 0;
            if (ids.Distinct().All(id => id == 0 || Count(ch, id) >= Enumerable.Range(0, 3).Where(i => ids[i] == id).Sum(i => counts[i])))
            {
                for (int i = 0; i < 3; i++)
                {
                    Take(ch, ids[i], counts[i]);
                }
                if (lucky)
                {
                    Take(ch, LuckItem, 1);
                }
                result = lucky || sRandom.Next(100) < (int)recipe["mRate"] ? 1 : 2;
                if (result == 1)
                {
                    Give(ch, (int)recipe["mTargetItemId"], 1);
                }
                BagService.SendBag(session);
            }
            session.Send(new JsonObject { ["cmd"] = "dispatch", ["id"] = 6406, ["data"] = new JsonObject { ["result"] = result } });
        }

        static void Answer(Session session, int type, string msg)
        {
            session.Send(new JsonObject { ["cmd"] = "IconTalk.chibang", ["type"] = type, ["msg"] = msg });
        }

        // The cost row of a wing, or null past the top.
        static JsonObject Level(JsonObject data, int wing)
        {
            JsonNode level = data["levels"].AsArray().FirstOrDefault(l => (int)l["wing"] == wing);
            return level == null ? null : level.AsObject();
        }

        static JsonObject Worn(JsonObject ch)
        {
            JsonNode worn = ch["bag"].AsArray().FirstOrDefault(e => (int)e["pos"] == WingSlot);
            return worn == null ? null : worn.AsObject();
        }

        // How many of the item the bag (positions 0 and up) holds.
        static int Count(JsonObject ch, int id)
        {
            return ch["bag"].AsArray().Where(e => (int)e["pos"] >= 0 && (int)e["id"] == id).Sum(e => (int)e["count"]);
        }

        static void Take(JsonObject ch, int id, int count)
        {
            JsonArray bag = ch["bag"].AsArray();
            foreach (JsonNode e in bag.Where(e => (int)e["pos"] >= 0 && (int)e["id"] == id).ToList())
            {
                int used = Math.Min(count, (int)e["count"]);
                count -= used;
                e["count"] = (int)e["count"] - used;
                if ((int)e["count"] == 0)
                {
                    bag.Remove(e);
                }
            }
        }

        // Onto the item's stack in the bag, or into the first free bag position.
        internal static void Give(JsonObject ch, int id, int count)
        {
            JsonArray bag = ch["bag"].AsArray();
            JsonNode stack = bag.FirstOrDefault(e => (int)e["pos"] >= 0 && (int)e["id"] == id);
            if (stack != null)
            {
                stack["count"] = (int)stack["count"] + count;
                return;
            }
            int pos = Enumerable.Range(0, 100).First(p => !bag.Any(e => (int)e["pos"] == p));
            bag.Add(new JsonObject { ["pos"] = pos, ["id"] = id, ["icon"] = id, ["count"] = count, ["flags"] = 1 });
        }
    }
}
