// Stand-in for the game server's sign-in and characters: "Login" checks the account's uid and session,
// "CreateCharacter" checks a new character's name and stores the character (from the data file's
// "newCharacter" template), "EnterGame" answers the character's state, bag, map and unread mail count, then
// its titles, achievements, the NPCs around, its tasks and the next feature to open.
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Servers
{
    public static class LoginService
    {
        public const int NameInvalid = 101;
        public const int NameTaken = 103;

        public static void Register(GameServer server)
        {
            server.Handlers["Login"] = Login;
            server.Handlers["CreateCharacter"] = CreateCharacter;
            server.Handlers["EnterGame"] = EnterGame;
        }

        // {"uid":"<channel>_<account uid>","session"} -> {"ok":true,"characters":[names]} or {"ok":false}.
        static void Login(Session session, JsonObject request)
        {
            JsonObject state = session.Server.State;
            string uid = (string)request["uid"];
            bool ok = uid.Substring(uid.IndexOf('_') + 1) == (string)state["account"]["uid"]
                && (string)request["session"] == (string)state["account"]["session"];
            JsonObject reply = new JsonObject { ["cmd"] = "Login", ["ok"] = ok };
            if (ok)
            {
                reply["characters"] = new JsonArray(Characters(state).Select(c => (JsonNode)(string)c["name"]).ToArray());
            }
            session.Send(reply);
        }

        // {"name","job","sex","extra"} -> {"result":0} (created), 103 (name taken, by the account or by the other
        // players' characters of "otherNames") or 101 (illegal characters).
        static void CreateCharacter(Session session, JsonObject request)
        {
            JsonObject state = session.Server.State;
            string name = (string)request["name"];
            int result = 0;
            if (Characters(state).Any(c => (string)c["name"] == name) || state["otherNames"].AsArray().Any(n => (string)n == name))
            {
                result = NameTaken;
            }
            else if (!IsLegal(name))
            {
                result = NameInvalid;
            }
            else
            {
                JsonObject character = state["newCharacter"].DeepClone().AsObject();
                character["name"] = name;
                character["job"] = (int)request["job"];
                character["sex"] = (int)request["sex"];
                state["characters"].AsArray().Add(character);
            }
            session.Send(new JsonObject { ["cmd"] = "CreateCharacter", ["result"] = result });
        }

        // {"name"} -> {"character":{...},"unreadMail":n}.
        static void EnterGame(Session session, JsonObject request)
        {
            string name = (string)request["name"];
            JsonNode character = Characters(session.Server.State).First(c => (string)c["name"] == name);
            session.Character = character.AsObject();
            int unread = MailService.Mails(session.Server).Count(m => (int)m["istate"] == MailService.Unread);
            session.Send(new JsonObject { ["cmd"] = "EnterGame", ["character"] = character.DeepClone(), ["unreadMail"] = unread });
            TitleService.SendTitles(session);
            AchieveService.SendList(session);
            TaskService.SendWorld(session);
            HudService.SendNextFunction(session);
        }

        static JsonNode[] Characters(JsonObject state)
        {
            return state["characters"].AsArray().ToArray();
        }

        // The name after its area prefix "【N区】" is not empty and holds only letters, digits and CJK characters.
        static bool IsLegal(string name)
        {
            string rest = Regex.Replace(name, @"^【\d+区】", "");
            return rest.Length > 0 && rest.EnumerateRunes().All(Rune.IsLetterOrDigit);
        }
    }
}
