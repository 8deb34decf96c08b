// Stand-in for the game server's recharge scripts, with the data of data/game/recharge.json: the
// exchange ratio (ingots for an amount of cash), the ring prize and its owner ("@" = none yet), the
// player's cumulative recharge in ingots with the gift tiers (state E claimable, D not yet, O
// claimed) and the JY packs. Each answer is {"method","msg"}: the panel method and the string it parses.
// - IconTalk "chongzhi" (the recharge panel opens): Init "#cash_ingots#", InitRing "id_type:owner".
// - IconTalk "jfdh" "100": Gift "total_n_n_state_amount_[rewards]:m_amount_needed_[rewards]" for the
//   first tier not claimed (else the last) and the tier after it ("0_0" when there is none);
//   code n claims tier n when it is E: its items go to the bag ("Bag"), it becomes O, the answer is SetBT.
// - IconTalk "jyhl" "100": SetDate "name_id_count:...#state_id;..."; code id claims that pack when
//   it is E, answered by ButtonDate with its index.
// Rewards are "name_id_count"; nothing here credits ingots (charges are never paid).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class RechargeService
    {
        public static void Register(GameServer s)
        {
            s.Handlers["IconTalk.chongzhi"] = (session, request) =>
            {
                JsonObject data = Data(s);
                Answer(session, "chongzhi", "Init", "#" + (int)data["ratio"]["cash"] + "_" + (int)data["ratio"]["ingots"] + "#");
                Answer(session, "chongzhi", "InitRing", (int)data["ring"]["id"] + "_" + (int)data["ring"]["type"] + ":" + (string)data["ring"]["owner"]);
            };
            s.Handlers["IconTalk.jfdh"] = (session, request) =>
            {
                JsonArray tiers = Data(s)["tiers"].AsArray();
                string code = (string)request["code"];
                if (code == "100")
                {
                    Answer(session, "jfdh", "Gift", Gift(Data(s)));
                }
                else if (Claim(session, tiers[int.Parse(code) - 1]))
                {
                    Answer(session, "jfdh", "SetBT", code);
                }
            };
            s.Handlers["IconTalk.jyhl"] = (session, request) =>
            {
                JsonArray packs = Data(s)["jy"].AsArray();
                string code = (string)request["code"];
                if (code == "100")
                {
                    Answer(session, "jyhl", "SetDate", string.Join(";", packs.Select(p =>
                        string.Join(":", p["items"].AsArray().Select(Reward)) + "#" + (string)p["state"] + "_" + (string)p["id"])));
                    return;
                }
                JsonNode pack = packs.First(p => (string)p["id"] == code);
                if (Claim(session, pack))
                {
                    Answer(session, "jyhl", "ButtonDate", packs.IndexOf(pack).ToString());
                }
            };
        }

        // The feature's data, loaded on first use (tests change it through this too, under s.Lock).
        public static JsonObject Data(GameServer s)
        {
            return s.Feature("recharge");
        }

        static string Gift(JsonObject data)
        {
            JsonArray tiers = data["tiers"].AsArray();
            int total = (int)data["total"];
            int n = tiers.Select((t, i) => (string)t["state"] != "O" ? i : -1).FirstOrDefault(i => i >= 0, tiers.Count - 1);
            JsonNode tier = tiers[n];
            string claimable = total + "_" + (n + 1) + "_" + (n + 1) + "_" + (string)tier["state"] + "_" + (int)tier["amount"] + Rewards(tier);
            string next = "0_0";
            if (n + 1 < tiers.Count)
            {
                JsonNode after = tiers[n + 1];
                next = (n + 2) + "_" + (int)after["amount"] + "_" + Math.Max((int)after["amount"] - total, 0) + Rewards(after);
            }
            return claimable + ":" + next;
        }

        static string Rewards(JsonNode entry)
        {
            return string.Concat(entry["items"].AsArray().Select(i => "_[" + Reward(i) + "]"));
        }

        static string Reward(JsonNode item)
        {
            return (string)item["name"] + "_" + (int)item["id"] + "_" + (int)item["count"];
        }

        // A claimable (E) tier or pack: its items go into the player's bag (which is sent), and it becomes claimed (O).
        static bool Claim(Session session, JsonNode entry)
        {
            if ((string)entry["state"] != "E")
            {
                return false;
            }
            foreach (JsonNode item in entry["items"].AsArray())
            {
                BagService.Give(session, (int)item["id"], (int)item["count"], 1);
            }
            entry["state"] = "O";
            return true;
        }

        static void Answer(Session session, string window, string method, string msg)
        {
            session.Send(new JsonObject { ["cmd"] = "IconTalk." + window, ["method"] = method, ["msg"] = msg });
        }
    }
}
