// Stand-in for the game server's special NPCs (data/game/specialnpc.json), whose dialogs the client lays
// onto fixed buttons and panels: a "Talk" link whose key (the part after its first '_', up to the next
// '_' or "||") is one of the file's pages, such as talk_<npc id> or the links of those NPCs' dialogs, is
// answered with that page as its NPC's dialog, marked "special" and carrying the NPC's tips. Other links
// go on to the tasks' Talk.
using System;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class SpecialNpcService
    {
        public static void Register(GameServer s)
        {
            Action<Session, JsonObject> talk = s.Handlers["Talk"];
            s.Handlers["Talk"] = (session, request) =>
            {
                JsonObject d = Data(s);
                string[] key = ((string)request["link"]).Split('_', '|');
                JsonNode page = key.Length > 1 ? d["pages"][key[1]] : null;
                if (page == null)
                {
                    talk(session, request);
                    return;
                }
                JsonNode npc = d["npcs"][page["npc"].ToString()];
                session.Send(new JsonObject
                {
                    ["cmd"] = "Dialog", ["npc"] = (int)page["npc"], ["name"] = (string)npc["name"], ["html"] = (string)page["html"],
                    ["button"] = "", ["link"] = "", ["rewards"] = new JsonArray(), ["special"] = true,
                    ["tips"] = npc["tips"] != null ? npc["tips"].DeepClone() : new JsonArray()
                });
            };
        }

        static JsonObject Data(GameServer s)
        {
            return s.Feature("specialnpc");
        }
    }
}
