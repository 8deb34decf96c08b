// Stand-in for the game server's NPCs and tasks (data/game/tasks.json). On entering the game the client
// gets the NPCs around ("Map") and the task list ("TaskList"). "Talk" runs an "event:" link:
// talk_<npc id> answers the NPC's dialog (its task to accept or hand in, or its own text), talk_<page>
// a further page, talk_/itemtalk_<place> moves the character there ("Move"),
// acpt_/done_<task id> take or hand in the task (its state 0 -> 1 -> 2) and answer the task list.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class TaskService
    {
        public static void Register(GameServer s)
        {
            s.Handlers["Talk"] = (session, request) =>
            {
                JsonObject d = Data(s);
                string[] link = ((string)request["link"]).Split('_', 2);
                string key = link.Length > 1 ? link[1] : "";
                JsonNode npc = d["npcs"].AsArray().FirstOrDefault(n => n["id"].ToString() == key);
                JsonNode page = d["pages"][key];
                JsonNode place = d["places"][key];
                if (link[0] == "event:acpt" || link[0] == "event:done")
                {
                    d["tasks"].AsArray().First(t => t["id"].ToString() == key)["state"] = link[0] == "event:acpt" ? 1 : 2;
                    session.Send(TaskList(d));
                }
                else if (npc != null)
                {
                    session.Send(NpcDialog(d, npc));
                }
                else if (page != null)
                {
                    session.Send(Dialog(d["npcs"].AsArray().First(n => n["id"].ToString() == page["npc"].ToString()), (string)page["html"]));
                }
                else if (place != null)
                {
                    session.Character["x"] = (int)place[0];
                    session.Character["y"] = (int)place[1];
                    session.Send(new JsonObject { ["cmd"] = "Move", ["x"] = (int)place[0], ["y"] = (int)place[1] });
                }
            };
        }

        public static void SendWorld(Session session)
        {
            session.Send(new JsonObject { ["cmd"] = "Map", ["npcs"] = Data(session.Server)["npcs"].DeepClone() });
            session.Send(TaskList(Data(session.Server)));
        }

        static JsonObject Data(GameServer s)
        {
            return s.Feature("tasks");
        }

        // The tasks not yet handed in, each with the description of its state.
        static JsonObject TaskList(JsonObject d)
        {
            JsonArray tasks = new JsonArray();
            foreach (JsonNode t in d["tasks"].AsArray().Where(t => (int)t["state"] < 2))
            {
                tasks.Add(new JsonObject { ["id"] = (int)t["id"], ["name"] = (string)t["name"], ["state"] = (int)t["state"], ["desp"] = (string)t["desp"][(int)t["state"]] });
            }
            return new JsonObject { ["cmd"] = "TaskList", ["tasks"] = tasks };
        }

        static JsonObject Dialog(JsonNode npc, string html)
        {
            return new JsonObject { ["cmd"] = "Dialog", ["npc"] = (int)npc["id"], ["name"] = (string)npc["name"], ["html"] = html, ["button"] = "", ["link"] = "", ["rewards"] = new JsonArray() };
        }

        // The NPC's task to accept (button "acpt"), else its task to hand in ("done"), else its own text.
        static JsonObject NpcDialog(JsonObject d, JsonNode npc)
        {
            JsonArray tasks = d["tasks"].AsArray();
            JsonNode task = tasks.FirstOrDefault(t => t["giver"].ToString() == npc["id"].ToString() && (int)t["state"] == 0)
                ?? tasks.FirstOrDefault(t => t["receiver"].ToString() == npc["id"].ToString() && (int)t["state"] == 1);
            if (task == null)
            {
                return Dialog(npc, (string)npc["html"]);
            }
            int state = (int)task["state"];
            JsonObject dialog = Dialog(npc, (string)task["talk"][state]);
            dialog["button"] = state == 0 ? "acpt" : "done";
            dialog["link"] = (state == 0 ? "event:acpt_" : "event:done_") + task["id"];
            dialog["rewards"] = task["rewards"].DeepClone();
            return dialog;
        }
    }
}
