// Stand-in for the game server's daily sign-in ("meiriqiandao"): the month's rewards, the number of
// days signed and whether today is signed, from data/game/everyday.json. Code "100" answers the grid
// (EveryDay.SetData); the code of today's cell (100 + day) signs today in once, puts the day's reward
// into the bag at its first free place, sends the bag ("Bag") and answers "day_count" (EveryDay.ButtonState);
// any other code is refused with "0_count". The answers are {"cmd":"IconTalk.meiriqiandao","method","msg"}.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class EveryDayService
    {
        public static void Register(GameServer s)
        {
            s.Handlers["IconTalk.meiriqiandao"] = (session, request) => Talk(session, (string)request["code"]);
        }

        static JsonObject Data(GameServer s)
        {
            return s.Feature("everyday");
        }

        static void Talk(Session session, string code)
        {
            JsonObject data = Data(session.Server);
            int signed = (int)data["signed"];
            if (code == "100")
            {
                Answer(session, "SetData", Grid(data));
                return;
            }
            int day = int.Parse(code) - 100;
            if (day != signed + 1 || (bool)data["signedToday"])
            {
                Answer(session, "ButtonState", "0_" + signed);
                return;
            }
            JsonNode reward = data["rewards"][day - 1];
            data["signed"] = day;
            data["signedToday"] = true;
            BagService.Give(session, (int)reward["item"], (int)reward["num"]);
            Answer(session, "ButtonState", day + "_" + day);
        }

        // "count_count#day_name_item_amount_code_state_vip:...", state y signed, k today, w not yet.
        static string Grid(JsonObject data)
        {
            int signed = (int)data["signed"];
            bool today = (bool)data["signedToday"];
            JsonArray rewards = data["rewards"].AsArray();
            List<string> cells = new List<string>();
            for (int day = 1; day <= rewards.Count; day++)
            {
                JsonNode r = rewards[day - 1];
                string state = day <= signed ? "y" : day == signed + 1 && !today ? "k" : "w";
                cells.Add(day + "_第" + day + "天_" + r["item"] + "_" + r["num"] + "_" + (100 + day) + "_" + state + "_" + r["vip"]);
            }
            return signed + "_" + signed + "#" + string.Join(":", cells);
        }

        static void Answer(Session session, string method, string msg)
        {
            session.Send(new JsonObject { ["cmd"] = "IconTalk.meiriqiandao", ["method"] = method, ["msg"] = msg });
        }
    }
}
