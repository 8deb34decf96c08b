// Stand-in for the game server's item definitions: "GetItemDesp" answers the definition of an item from
// the data file's "items", by type id or (id 0) by name; an unknown item gets no answer.
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class ItemService
    {
        public static void Register(GameServer server)
        {
            server.Handlers["GetItemDesp"] = GetItemDesp;
        }

        // {"id","name"} -> {"item":{...}}.
        static void GetItemDesp(Session session, JsonObject request)
        {
            JsonObject items = session.Server.State["items"].AsObject();
            int id = (int)request["id"];
            JsonNode item = id != 0
                ? items[id.ToString()]
                : items.Select(p => p.Value).FirstOrDefault(i => (string)i["name"] == (string)request["name"]);
            if (item != null)
            {
                session.Send(new JsonObject { ["cmd"] = "GetItemDesp", ["item"] = item.DeepClone() });
            }
        }
    }
}
