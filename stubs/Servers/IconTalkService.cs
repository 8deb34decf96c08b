// Stand-in for the game server's feature commands: "IconTalk" {"window","param","code"} is handed to the
// handler registered as "IconTalk." + window (by the service of that feature), which answers with the cmd
// "IconTalk." + window or with a push; a window without a handler gets no answer.
using System;
using System.Text.Json.Nodes;

namespace Servers
{
    public static class IconTalkService
    {
        public static void Register(GameServer server)
        {
            server.Handlers["IconTalk"] = (session, request) =>
            {
                Action<Session, JsonObject> handler;
                if (server.Handlers.TryGetValue("IconTalk." + (string)request["window"], out handler))
                {
                    handler(session, request);
                }
            };
        }
    }
}
