// The console host: plays Unity's part for the scripts. It owns the engine stand-in's player loop
// (frames of a fixed length), builds the scene, and carries out the commands of Program (one a line):
// click, drag, key, type, msg, server, wait, show, quit. Tests use it the same way.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Servers;
using UnityEngine;

namespace Play
{
    public class Host
    {
        public const float FrameLength = 1f / 30f;

        // The host that runs now; a new one stops the servers of the one before.
        public static Host Current { get; private set; }

        public WebSettings WebSettings = new WebSettings();
        public WebServer Web { get; private set; }
        public GameObject UIRoot { get; private set; }

        // The account the device stand-in signs in with: the sign-in endpoint's account unless changed.
        public WebSettings Account = new WebSettings();
        public GameServer Game { get; private set; }
        // The SDK bridge, which the device answers with SendMessage, and the sign-in controller ("Login").
        public Recieve Recieve { get; private set; }
        public LoginController Login { get; private set; }
        // The orders of the charges that billing answered unpaid, by cpid.
        public readonly List<string> UnpaidOrders = new List<string>();

        // Keeps the game's files (PlayerPrefs, downloads) in a fresh temp folder unless a folder is given.
        public Host() : this(null) { }

        public Host(string dataPath)
        {
            if (Current != null) Current.Stop();
            Current = this;
            Application.SetDataPath(dataPath ?? Path.Combine(Path.GetTempPath(), "play-" + Guid.NewGuid().ToString("N")));
            EngineLoop.Reset();
            // A new game shows no better-equipment popup nor feature announcement (statics of the game's, left
            // set by an earlier host).
            ChatMessage.isChangItem = false;
            ShortcutBarController.ShowNewFunctionEffect = false;
        }

        public virtual void Stop()
        {
            if (Web != null) Web.Stop();
            if (Game != null) Game.Stop();
            if (Global.mInterClient != null) Global.mInterClient.Close();
            Global.mInterClient = null;
        }

        // Builds the scene and runs its first frame (so the scripts' Start has run).
        public virtual void Start()
        {
            BuildScene();
            Frame();
        }

        // Starts the server stand-ins and points config at them, then builds the scene's root objects:
        // the UI camera, the game world ("Game"), the UI root carrying the message hub, the prefabs (the
        // HUD's refer to the hub and the game world, as in the scene), the sign-in controller and the SDK
        // bridge with the device behind it; then starts the sign-in.
        protected virtual void BuildScene()
        {
            Web = WebServer.Start(WebServer.DefaultDataDir, WebSettings);
            config.serverRes = Web.Url;
            config.APP_Path = Application.persistentDataPath;

            Camera camera = SceneBuilder.Build<Camera>("Camera");
            camera.gameObject.AddComponent<UICamera>();
            SceneBuilder.Build(typeof(XmlDataParse), "Game").AddComponent<GameMsgReceive>();
            UIRoot = SceneBuilder.Build(typeof(UIMsgReceive), "UI Root");
            UIRoot.AddComponent<coordinate>();
            UIRoot.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
            UIRoot.GetComponent<UIMsgReceive>()._dialogController.SetActive(false);
            UIRoot.GetComponent<UIMsgReceive>()._dialogControllerSpecial.SetActive(false);
            Prefabs.RegisterAll();
            Prefabs.ItemTip(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.ChangItemTips(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.Wing(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.Dialog(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.EveryDay(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.ChongZhi(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.JYGift(UIRoot.GetComponent<UIMsgReceive>());
            Prefabs.DialogSpecial(UIRoot.GetComponent<UIMsgReceive>());

            Game = GameServer.Start(GameServer.DefaultDataFile);
            config.serverIP = GameServer.Host;
            config.serverPort = Game.Port;
            Initializer.LoginHosts = new[] { WebServer.Host + ":" + Web.Port };
            Login = SceneBuilder.Build<LoginController>("Login");
            Recieve = SceneBuilder.Build<Recieve>("Recieve");
            AndroidJavaClass.Handler = Device;
            Recieve.Login();
        }

        // The device and SDK stand-in: signing in answers U3D_Login with the account (and opens its session
        // at the sign-in endpoint when it is the endpoint's account); signing out ends that session; a
        // charge is left unpaid.
        object Device(string className, string method, object[] args)
        {
            if (method == "A_Login")
            {
                if (Account.Uid == WebSettings.Uid) WebSettings.Session = Account.Session;
                Recieve.gameObject.SendMessage("U3D_Login", Account.Uid + "\n" + Account.Session);
            }
            if (method == "A_Logout") WebSettings.Session = null;
            // A charge (cpid, zoneId, uid, name, cash, ...): billing answers unpaid; no ingots are credited.
            if (method == "A_ChargeCoin") UnpaidOrders.Add((string)args[0]);
            return null;
        }

        // The sign-in is answered: the creation screen is up, or the account's characters are known.
        public bool SignedIn
        {
            get { return Find("UI Root/Windows/CreateCharacter") != null || Login.mCharacters.Count > 0; }
        }

        // One frame; then the game server's answers to what the frame sent are given the time they need.
        public void Frame()
        {
            EngineLoop.Frame(FrameLength);
            if (Game != null) Game.WaitQuiet();
        }

        // Runs frames until done() holds, for at most `seconds` of real time, since the game server's
        // answers arrive on their own thread; then one more frame, so that what opened has started.
        // Returns done().
        public bool WaitFor(Func<bool> done, float seconds = 20f)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done())
            {
                if (watch.Elapsed.TotalSeconds > seconds) return false;
                Frame();
                Thread.Sleep(1);
            }
            Frame();
            return true;
        }

        public void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameLength);
            if (frames == 0 && seconds > 0f) frames = 1;
            for (int i = 0; i < frames; i++) Frame();
        }

        // NGUI's tap on the object (the finger, the mouse button, goes down and up at its screen
        // position), then one frame; the tap counts as delivered in that frame, the frame of the release,
        // so what it opens is updated from the frame after. An object whose collider is off takes no touch.
        public void Click(GameObject go)
        {
            Collider collider = go.GetComponent<Collider>();
            if (collider == null || collider.enabled) EngineLoop.InNextFrame(() => UICamera.Click(go));
            Input.SetMouse(UICamera.lastTouchPosition, true);
            Input.SetMouse(UICamera.lastTouchPosition, false);
            Frame();
        }

        // NGUI's drag on the object by delta pixels: the finger goes down on it, moves a frame later
        // and is lifted a frame after that.
        public void Drag(GameObject go, Vector2 delta)
        {
            UICamera.Press(go, true);
            Input.SetMouse(UICamera.lastTouchPosition, true);
            Frame();
            UICamera.Move(go, delta);
            Frame();
            UICamera.Press(go, false);
            Input.SetMouse(UICamera.lastTouchPosition, false);
            Frame();
        }

        // Runs one command line; returns the answer to print, or null for quit.
        public string Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0) return "";
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            try
            {
                switch (command)
                {
                    case "quit": return null;
                    case "click": return ClickCommand(rest);
                    case "drag": return DragCommand(rest);
                    case "key": return KeyCommand(rest);
                    case "type": return TypeCommand(rest);
                    case "server": return ServerCommand(rest);
                    case "msg":
                        {
                            int s = rest.IndexOf(' ');
                            return Msg(s < 0 ? rest : rest.Substring(0, s), s < 0 ? null : rest.Substring(s + 1).Trim());
                        }
                    case "wait":
                        if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) return "usage: wait SECONDS";
                        Run(seconds);
                        return "ok";
                    case "show": return rest.Length == 0 ? ShowAll() : Show(rest);
                    default: return "unknown command: " + command;
                }
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
        }

        string ClickCommand(string path)
        {
            GameObject go = Find(path);
            if (go == null) return NoObject(path);
            if (!go.activeInHierarchy) return "not active: " + path;
            Click(go);
            return "ok";
        }

        string DragCommand(string args)
        {
            string[] parts = args.Split(' ');
            if (parts.Length < 3) return "usage: drag PATH DX DY";
            string path = string.Join(" ", parts, 0, parts.Length - 2);
            if (!float.TryParse(parts[parts.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out float dx)
                || !float.TryParse(parts[parts.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out float dy))
                return "usage: drag PATH DX DY";
            GameObject go = Find(path);
            if (go == null) return NoObject(path);
            if (!go.activeInHierarchy) return "not active: " + path;
            Drag(go, new Vector2(dx, dy));
            return "ok";
        }

        string KeyCommand(string name)
        {
            if (!Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) return "unknown key: " + name;
            Input.SetKey(key, true);
            Frame();
            Input.SetKey(key, false);
            return "ok";
        }

        // Typing into a name field: TEXT (after the first PATH that names an object with a label) becomes the label's text;
        // with no TEXT the text is cleared.
        string TypeCommand(string args)
        {
            for (int space = args.IndexOf(' '); ; space = args.IndexOf(' ', space + 1))
            {
                GameObject go = Find(space < 0 ? args : args.Substring(0, space));
                if (go != null && go.GetComponent<UILabel>() != null)
                {
                    go.GetComponent<UILabel>().text = space < 0 ? string.Empty : args.Substring(space + 1);
                    return "ok";
                }
                if (space < 0) return "usage: type PATH [TEXT] (PATH an object with a label)";
            }
        }

        // A game event that no request starts: the game server stand-in does it for the player in the game.
        string ServerCommand(string args)
        {
            string[] a = args.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length < 2) return "usage: server EVENT ARGS";
            Session player;
            lock (Game.Sessions) player = Game.Sessions.FirstOrDefault(s => s.Character != null);
            if (player == null) return "no player in the game";
            string rest = a.Length > 2 ? a[2] : "";
            switch (a[0])
            {
                case "levelup": HudService.LevelUp(player, int.Parse(a[1])); break;
                case "function": HudService.OpenFunction(player, a[1]); break;
                case "countdown": HudService.Countdown(player, int.Parse(a[1]), rest); break;
                case "mail":
                    MailService.Send(player, new JsonObject { ["strTitle"] = a[1], ["strContent"] = rest, ["content_type"] = 0, ["items"] = new JsonArray() });
                    break;
                case "deletemail": MailService.Delete(player, int.Parse(a[1])); break;
                case "achieve": AchieveService.Progress(Game, int.Parse(a[1]), int.Parse(rest)); break;
                case "title": TitleService.Grant(Game, int.Parse(a[1])); break;
                case "wear": TitleService.Wear(Game, int.Parse(a[1])); break;
                case "give": BagService.Give(player, int.Parse(a[1])); break;
                default: return "unknown event: " + a[0];
            }
            Frame();
            return "ok";
        }

        // Sends uiToui to the UI's message hub: CODE is a number (0x.. too) or a UIMsgType name.
        protected virtual string Msg(string code, string param)
        {
            if (Global.mUIReceive == null) return "no receiver in the scene";
            FieldInfo named = typeof(UIMsgType).GetField(code);
            int type;
            if (named != null) type = (int)named.GetValue(null);
            else if (code.StartsWith("0x")) type = int.Parse(code.Substring(2), NumberStyles.HexNumber);
            else if (!int.TryParse(code, out type)) return "unknown code: " + code;
            InterSource.Msgparam msg = new InterSource.Msgparam();
            msg.msgType = type;
            msg.param = param;
            Global.mUIReceive.SendMessage("uiToui", msg);
            Frame();
            return "ok";
        }

        static string NoObject(string path) { return "no object at " + path; }

        // ---- objects ----

        // An object by its '/'-separated path of names from a root object; inactive objects too. A name that
        // ends in #N is the Nth object of that name under its parent (#1 the first).
        public GameObject Find(string path)
        {
            string[] parts = path.Trim().Trim('/').Split('/');
            if (parts[0].Length == 0) return null;
            Transform found = Descend(EngineLoop.Roots.Select(r => r.transform), parts, 0);
            return found == null ? null : found.gameObject;
        }

        static Transform Descend(IEnumerable<Transform> children, string[] parts, int i)
        {
            Match nth = Regex.Match(parts[i], @"^(.*)#(\d+)$");
            string name = nth.Success ? nth.Groups[1].Value : parts[i];
            int n = 0;
            foreach (Transform child in children)
            {
                if (child.name != name || nth.Success && ++n != int.Parse(nth.Groups[2].Value)) continue;
                Transform found = i + 1 == parts.Length ? child : Descend(child.Cast<Transform>(), parts, i + 1);
                if (found != null || nth.Success) return found;
            }
            return null;
        }

        // ---- show ----

        string ShowAll()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineLoop.Roots) ShowTree(sb, root, 0);
            return sb.Length == 0 ? "(no objects)" : sb.ToString().TrimEnd('\n');
        }

        string Show(string path)
        {
            GameObject go = Find(path);
            if (go == null) return NoObject(path);
            StringBuilder sb = new StringBuilder();
            ShowTree(sb, go, 0);
            return sb.ToString().TrimEnd('\n');
        }

        // One line per object: name, " (inactive)" when it is switched off, then what its components show.
        static void ShowTree(StringBuilder sb, GameObject go, int depth)
        {
            sb.Append(' ', depth * 2).Append(go.name);
            if (!go.activeSelf) sb.Append(" (inactive)");
            foreach (Component c in go.GetComponents<Component>()) Describe(sb, c);
            sb.Append('\n');
            foreach (Transform child in go.transform) ShowTree(sb, child.gameObject, depth + 1);
        }

        // Read by property name, so the host needs no NGUI types: a label's text, a sprite's name, and
        // the texture (its name and size) of a component that has neither; an alpha below 1.
        static void Describe(StringBuilder sb, Component c)
        {
            Type t = c.GetType();
            PropertyInfo text = Property(t, "text", typeof(string));
            PropertyInfo sprite = Property(t, "spriteName", typeof(string));
            PropertyInfo alpha = Property(t, "alpha", typeof(float));
            if (text != null) sb.Append(" text=\"").Append(Escape(Read(text, c) as string)).Append('"');
            if (sprite != null) sb.Append(" sprite=").Append(Read(sprite, c) as string ?? "none");
            PropertyInfo texture = Property(t, "mainTexture", typeof(Texture)) ?? Property(t, "texture", typeof(Texture));
            if (text == null && sprite == null && texture != null)
            {
                Texture tex = Read(texture, c) as Texture;
                sb.Append(" texture=").Append(tex == null ? "none" : (string.IsNullOrEmpty(tex.name) ? "" : tex.name + " ") + tex.width + "x" + tex.height);
            }
            if (alpha != null && Read(alpha, c) is float a && a < 1f) sb.Append(" alpha=").Append(a.ToString("0.##", CultureInfo.InvariantCulture));
        }

        static PropertyInfo Property(Type t, string name, Type type)
        {
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.Name == name && p.CanRead && p.GetIndexParameters().Length == 0 && type.IsAssignableFrom(p.PropertyType)) return p;
            return null;
        }

        static object Read(PropertyInfo p, Component c)
        {
            try { return p.GetValue(c); }
            catch (Exception) { return null; }
        }

        static string Escape(string s)
        {
            return (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\n", "\\n").Replace("\r", "");
        }
    }
}
