// Stand-in settings for the sign-in service: the one account whose session the sign-in/billing endpoint accepts.
namespace Servers
{
    public class WebSettings
    {
        // The raw account id the device SDK signs in with (the client prefixes it with its channel before the game server sees it).
        public string Uid = "1001";
        public string Session = "session-1001";
    }
}
