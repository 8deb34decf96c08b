/*
 * Runs the Android login bridge: U3D_Login takes a uid and session, posts a CHECK_UID request to
 * each server address in turn, and on a valid reply sends a login message into the UI and asks
 * Android to check for updates. Session checks and coin charging use the same retry pattern: reset
 * the index to -1, let a Sub method step it and build the URL, and on a transport error call that
 * Sub method again. The address that answers is swapped to the front of mIps and saved in
 * PlayerPrefs, so later attempts start there. mClientUrlIndex and mClientUrl are shared by all
 * three flows, so overlapping flows would disturb each other's position.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;
using System;
using InterMsg;
using LitJson;

public class Recieve : MonoBehaviour
{
    /// <summary>
    /// Java class used only by setNotifyEnabled for a static call; other Android calls go through
    /// the current Unity activity.
    /// </summary>
    private const string SDK_JAVA_CLASS = "com.melravan.zsry.mi.MainActivity";

    /// <summary>
    /// PlayerPrefs key holding the Ip of the last address that replied; it is read once, in
    /// SetupIps.
    /// </summary>
    private const string LOGIN_BEST_IP_KEY = "login_best_ip";

    void Update()
    {
        // On Android the back button arrives as Escape, so pressing it asks the activity to show
        // its quit dialog.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            sendToAndroid("A_QuitDialog");
        }
    }

    /// <summary>
    /// uid is the prefixed id handed to the game, while mUid and mSession keep the raw values split
    /// out in U3D_Login.
    /// </summary>
    public string uid = string.Empty;
    private string mUid = string.Empty;
    private string mSession = string.Empty;
    /// <summary>
    /// Cleared to false whenever a session check ends, whatever the outcome.
    /// </summary>
    public bool mIsConnecting = false;

    /// <summary>
    /// Null until SetupIps runs; MoveIpToFirst reorders it in place.
    /// </summary>
    IpAddr[] mIps;

    /// <summary>
    /// Index into mIps of the address being tried, or -1 before the first try.
    /// </summary>
    int mClientUrlIndex;
    string mClientUrl;

    /// <summary>
    /// Reuses the mUid, mSession and mIps left by an earlier U3D_Login and does not call SetupIps;
    /// if mIps is still null, GetClientUrl returns null and false is reported at once.
    /// </summary>
    public void isSessionValid()
    {
        mClientUrlIndex = -1;
        SubIsSessionValid();
    }

    void SubIsSessionValid()
    {
        // After a reset to -1, the first call tries index 0; with three addresses that all fail,
        // index 3 yields null and ends the loop.
        mClientUrlIndex++;
        mClientUrl = GetClientUrl(mIps, mClientUrlIndex);
        if (!string.IsNullOrEmpty(mClientUrl))
        {
            StartCoroutine(checkSession());
        }
        else
        {
            Global.mUIReceive.SendMessage("IsBackToLogin", false);

            mIsConnecting = false;
        }
    }

    IEnumerator checkSession()
    {
        // Without stored credentials no request is sent, and the check reports false.
        if (string.IsNullOrEmpty(mUid) || string.IsNullOrEmpty(mSession))
        {
            Global.mUIReceive.SendMessage("IsBackToLogin", false);
            mIsConnecting = false;

            yield break;
        }

        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("operation", "CHECK_UID");
        sdkForm.AddField("uid", mUid);
        sdkForm.AddField("session", mSession);

        WWW www = new WWW(mClientUrl, sdkForm);
        yield return www;

        // Any reply without a transport error counts as reaching the server, so that address is
        // promoted even when the body turns out to be invalid.
        if (www.error == null)
        {
            log("doCheckuidSession www.text = " + www.text.Trim());
            MoveIpToFirst(mClientUrlIndex);
            bool isSessionOK = false;
            try
            {
                // Parse errors, a missing key or a non-string value all throw here and are
                // swallowed, which leaves the result false.
                string valid = (string)JsonMapper.ToObject(www.text.Trim())["valid"];
                if (valid == "true")
                {
                    isSessionOK = true;
                }
            }
            catch
            {

            }

            Global.mUIReceive.SendMessage("IsBackToLogin", isSessionOK);
            mIsConnecting = false;
        }
        else
        {
            SubIsSessionValid();
        }
    }

    /// <summary>
    /// Expects "uid\nsession"; for example "123\nabc" gives mUid "123" and mSession "abc". Any
    /// other number of parts restarts login through SwitchAccount.
    /// </summary>
    public void U3D_Login(string uid_session)
    {
        SetupIps();

        string[] arr = uid_session.Split(new char[] { '\n' });
        if (arr.Length == 2)
        {
            mUid = arr[0];
            mSession = arr[1];

            mClientUrlIndex = -1;

            SubDoTryLogin();
        }
        else
        {
            SwitchAccount();
        }
    }

    void SubDoTryLogin()
    {
        mClientUrlIndex++;
        mClientUrl = GetClientUrl(mIps, mClientUrlIndex);
        if (!string.IsNullOrEmpty(mClientUrl))
        {
            StartCoroutine(doCheckUidSession());
        }
        else
        {
            // Every address failed, so the user is alerted and login starts over.
            Global.Alert("登录服务器无响应，请检查网络");
            SwitchAccount();
        }
    }

    IEnumerator doCheckUidSession()
    {
        WWWForm sdkForm = new WWWForm();
        sdkForm.AddField("operation", "CHECK_UID");
        sdkForm.AddField("uid", mUid);
        sdkForm.AddField("session", mSession);

        Debug.Log("!!! mUid = " + mUid);

        WWW www = new WWW(mClientUrl, sdkForm);
        yield return www;

        if (www.HasNoError())
        {
            Debug.Log("!!! doCheckUidSession www text = " + www.text);

            // Promotes the answering address before the body is checked.
            MoveIpToFirst(mClientUrlIndex);
            bool isServerOk = false;
            try
            {
                string valid = (string)JsonMapper.ToObject(www.text.Trim())["valid"];
                if (valid == "true")
                {
                    // The flag is set before Enter_Game runs, so an exception inside Enter_Game is
                    // caught without triggering the failure alert.
                    isServerOk = true;

                    // uid must hold the prefixed form before Enter_Game reads it.
                    uid = "xiaomizsry_" + mUid;
                    Enter_Game();
                }
            }
            catch
            {

            }

            if (!isServerOk)
            {
                Global.Alert("认证服务器错误，请重新登录。");
                SwitchAccount();
            }
        }
        else
        {
            SubDoTryLogin();
        }
    }

    void Enter_Game()
    {
        // Login parameters for the UI; pid is always sent empty.
        System.Collections.Generic.Dictionary<string, string> dic = new System.Collections.Generic.Dictionary<string, string>();
        dic["uid"] = uid;
        dic["sessionId"] = mSession;
        dic["pid"] = "";

        InterSource.Msgparam U3Dpar = new InterSource.Msgparam();
        U3Dpar.msgType = (ushort)MsgType.U3D_DOLOGIN;
        U3Dpar.param = dic;
        // Delivered through SendMessage as a U3D_DOLOGIN message, after which Android is asked to
        // check for updates.
        Global.mUIReceive.SendMessage("uiToui", U3Dpar);
        sendToAndroid("A_CheckUpdate");
    }

    public void OpenAccountsManager()
    {
        Global.Alert("小米用户不支持个人中心");
    }

    public void Login()
    {
        sendToAndroid("A_Login");
    }

    void Logout()
    {
        uid = "";
        sendToAndroid("A_Logout");
    }

    /// <summary>
    /// Fallback for every login failure: clears uid, then asks Android to log in again.
    /// </summary>
    public void SwitchAccount()
    {
        Logout();
        Login();
    }

    void log(string message)
    {
        Debug.Log(message);
    }

    /// <summary>
    /// Looks up the current activity on each call, invokes the named Java method with the
    /// arguments, and disposes both references.
    /// </summary>
    void sendToAndroid(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(method, args);  //设置参数
            }
        }
    }

    T getFromAndroid<T>(string method, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return jo.Call<T>(method, args);
            }
        }
    }

    /// <summary>
    /// Depends on mIps from an earlier login and on a loaded main character.
    /// </summary>
    public void ChargeCoin(int coinNum)
    {
        mClientUrlIndex = -1;
        SubChargeCoin(coinNum);
    }

    void SubChargeCoin(int coinNum)
    {
        mClientUrlIndex++;
        mClientUrl = GetClientUrl(mIps, mClientUrlIndex);
        if (!string.IsNullOrEmpty(mClientUrl))
        {
            StartCoroutine(doCharge(coinNum));
        }
        else
        {
            // Every address failed, so the JiaZai object is hidden and an alert is shown.
            Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);
            Global.Alert("充值服务器无响应，请检查网络");
        }
    }

    IEnumerator doCharge(int coinNum)
    {
        var zoneId = DisplayMap.mServerId;
        var username = Global.mInterClient.mMainCharacter.mName;

        WWWForm sdkForm = new WWWForm();
        // Sends the zone, the prefixed uid as paytouser and the character name.
        sdkForm.AddField("operation", "GET_CPID");
        sdkForm.AddField("zoneId", zoneId);
        sdkForm.AddField("paytouser", uid);
        sdkForm.AddField("chrname", username);

        WWW www = new WWW(mClientUrl, sdkForm);
        yield return www;

        if (www.error == null)
        {
            log("doCharge www.text = " + www.text.Trim());
            
            // Hidden as soon as any reply arrives, before the body is parsed.
            Global.mUIReceive.GetComponent<UIMsgReceive>().JiaZai.SetActive(false);

            MoveIpToFirst(mClientUrlIndex);
            bool isServerOk = false;
            try
            {
                string cpid = (string)JsonMapper.ToObject(www.text.Trim())["cpid"];
                // "1" when VIPTIME is positive, otherwise "0".
                string isVip = (UIMsgReceive.VIPTIME > 0) ? "1" : "0";
                string vcoin = Global.mInterClient.mMainCharacter.mVCoin.ToString();
                string level = Global.mInterClient.mMainCharacter.mLevel.ToString();
                string guildName = Global.mInterClient.mMainCharacter.mGuildName;
                // Passes the raw mUid, not the prefixed uid; the argument order must match the
                // Java method.
                sendToAndroid("A_ChargeCoin", cpid, zoneId, mUid, username, coinNum, isVip, vcoin, level, guildName);
                // Set only after the Android call returns, so a parse error or a failed call both
                // lead to the alert.
                isServerOk = true;
            }
            catch
            {

            }

            if (!isServerOk)
            {
                Global.Alert("充值暂不可用，请稍后再试。");
            }
        }
        else
        {
            SubChargeCoin(coinNum);
        }
    }

    public void addNotify(int hour, int minute, string title, string content)
    {
        sendToAndroid("A_AddNotify", hour, minute, title, content);
    }

    public void setNotifyEnabled(bool enabled)
    {
        // Static call on SDK_JAVA_CLASS rather than on the activity instance.
        using (AndroidJavaClass jc = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            jc.CallStatic("A_SetNotifyEnabled", enabled);
        }
    }

    public float getBatteryPercent()
    {
        return getFromAndroid<float>("A_GetBatteryPercent");
    }

    public string getChannel()
    {
        // Fixed string; Android is not asked for it.
        return "Android_xiaomizsry";
    }
    public string getVersion()
    {
        return getFromAndroid<string>("A_GetVersion");
    }

    /// <summary>
    /// Runs only while mIps is null, so later logins keep the current order; the saved address, if
    /// any, is moved to the front.
    /// </summary>
    void SetupIps()
    {
        if (mIps == null)
        {
            mIps = Initializer.GetInstance().GetAllIps();

            if (PlayerPrefs.HasKey(LOGIN_BEST_IP_KEY))
            {
                string ip = PlayerPrefs.GetString(LOGIN_BEST_IP_KEY);
                MoveIpToFirst(ip);
            }
        }
    }

    /// <summary>
    /// Swaps rather than rotates: [A,B,C] with index 2 becomes [C,B,A]. The front Ip is saved even
    /// when index is 0.
    /// </summary>
    void MoveIpToFirst(int index)
    {
        if (mIps == null || index < 0 || index >= mIps.Length)
        {
            return;
        }

        if (index != 0)
        {
            IpAddr currentFirstIp = mIps[0];
            mIps[0] = mIps[index];
            mIps[index] = currentFirstIp;
        }

        PlayerPrefs.SetString(LOGIN_BEST_IP_KEY, mIps[0].Ip);
    }

    void MoveIpToFirst(string ip)
    {
        if (mIps == null)
        {
            return;
        }

        int index = 0;
        // The search starts at 1; if no match is found, index stays 0 and the current first
        // address is simply saved again.
        for (int i = 1; i < mIps.Length; i++)
        {
            if (ip == mIps[i].Ip)
            {
                index = i;
                break;
            }
        }

        if (index < 0 || index >= mIps.Length)
        {
            return;
        }

        MoveIpToFirst(index);
    }

    string GetClientUrl(IpAddr[] allIps, int index)
    {
        if (allIps == null || index < 0 || index >= allIps.Length)
        {
            return null;
        }

        // The IpAddr itself is formatted, so its string form supplies the host text. Out-of-range
        // indexes return null, which callers treat as having run out of addresses.
        return string.Format("http://{0}/xiaomi_zhanshenrongyao/client.php", allIps[index]);
    }
}
