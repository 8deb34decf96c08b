// Stand-in for the game server's mail: the player's mailbox (data/game/mail.json, loaded into State["mail"] on first
// use). "OpenMail" lists it, "GetMailTitle" answers a title, "GetMailData" answers the text and the attachments and
// marks the mail read, "GetMailItem" moves an attachment mail's items into the character's bag once (the bag, "Bag",
// goes before the answer); a mail that is not there answers istate 100. Send and Delete push a new mail and deleted mail to the client (tests and tools
// start them).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class MailService
    {
        // istate: unread, read, attachment claimed; the answer for a mail that is not there.
        public const int Unread = 0;
        public const int Read = 1;
        public const int Claimed = 2;
        public const int Missing = 100;

        public static void Register(GameServer s)
        {
            s.Handlers["OpenMail"] = (session, request) =>
            {
                JsonArray list = new JsonArray(Mails(s).Select(m => (JsonNode)new JsonObject
                {
                    ["index"] = (int)m["index"], ["mailtime"] = (int)m["mailtime"], ["content_type"] = (int)m["content_type"], ["istate"] = (int)m["istate"]
                }).ToArray());
                session.Send(new JsonObject { ["cmd"] = "OpenMail", ["mails"] = list });
            };
            s.Handlers["GetMailTitle"] = (session, request) =>
            {
                JsonNode mail = Find(s, (int)request["index"]);
                session.Send(new JsonObject
                {
                    ["cmd"] = "GetMailTitle", ["index"] = (int)request["index"], ["istate"] = mail == null ? Missing : (int)mail["istate"],
                    ["strTitle"] = mail == null ? "" : (string)mail["strTitle"]
                });
            };
            s.Handlers["GetMailData"] = (session, request) =>
            {
                JsonNode mail = Find(s, (int)request["index"]);
                if (mail != null && (int)mail["istate"] == Unread) mail["istate"] = Read;
                session.Send(new JsonObject
                {
                    ["cmd"] = "GetMailData", ["index"] = (int)request["index"], ["istate"] = mail == null ? Missing : (int)mail["istate"],
                    ["strContent"] = mail == null ? "" : (string)mail["strContent"], ["items"] = mail == null ? new JsonArray() : mail["items"].DeepClone()
                });
            };
            s.Handlers["GetMailItem"] = (session, request) =>
            {
                JsonNode mail = Find(s, (int)request["index"]);
                bool claim = mail != null && (int)mail["content_type"] == 1 && (int)mail["istate"] != Claimed;
                if (claim)
                {
                    foreach (JsonNode item in mail["items"].AsArray()) BagService.Give(session, (int)item["type_id"], (int)item["num"], 1);
                    mail["istate"] = Claimed;
                }
                session.Send(new JsonObject
                {
                    ["cmd"] = "GetMailItem", ["openstate"] = claim ? 100 : 0, ["index"] = (int)request["index"],
                    ["mailnewstate"] = mail == null ? Missing : (int)mail["istate"]
                });
            };
        }

        // A new unread mail {"strTitle","strContent","content_type","items"} reaches the player: it is stored, with the
        // next index and the current time, and pushed.
        public static void Send(Session session, JsonObject mail)
        {
            lock (session.Server.Lock)
            {
                JsonArray mails = Mails(session.Server);
                mail["index"] = mails.Select(m => (int)m["index"]).DefaultIfEmpty(0).Max() + 1;
                mail["mailtime"] = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                mail["istate"] = Unread;
                mails.Add(mail);
                session.Send(new JsonObject
                {
                    ["cmd"] = "AddEmail", ["index"] = (int)mail["index"], ["content_type"] = (int)mail["content_type"], ["strTitle"] = (string)mail["strTitle"]
                });
            }
        }

        // The mails of these indexes are removed and the client is told.
        public static void Delete(Session session, params int[] indexes)
        {
            lock (session.Server.Lock)
            {
                JsonArray mails = Mails(session.Server);
                foreach (JsonNode mail in mails.Where(m => indexes.Contains((int)m["index"])).ToArray()) mails.Remove(mail);
                session.Send(new JsonObject { ["cmd"] = "DeleteEmail", ["index"] = new JsonArray(indexes.Select(i => (JsonNode)i).ToArray()) });
            }
        }

        public static JsonArray Mails(GameServer s)
        {
            return s.Feature("mail")["mails"].AsArray();
        }

        static JsonNode Find(GameServer s, int index)
        {
            return Mails(s).FirstOrDefault(m => (int)m["index"] == index);
        }
    }
}
