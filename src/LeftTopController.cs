/*
 * Drives the top-left status panel for the main character: name, level, portrait, VIP frame,
 * currency labels, attack-mode buttons and a flashing warning when the current mode blocks an
 * attack. start() is the entry point: it launches the five-second currency loop, and half a second
 * later wait() fills the fields that depend on the character. Update checks the VIP timer once a
 * second and closes the attack-mode panel that ShowModePanel builds, sliding BuffButton and the
 * task panel back. Buttons on that panel send their messages to this object through LeftTopOther
 * and LeftTopSendMsg. Panel slides use iTween, which calls StopBuffButton and StopRolePanel by
 * name when a slide completes.
 */
using UnityEngine;
using System.Collections;
public class LeftTopController : MonoBehaviour {
    public UIMsgReceive _UIMsgReceive;
    public UILabel Name;
    public UILabel Level;
    public UISprite PeaceMode;
    public UISprite PeaceModeBg;//安全模式变灰背景 开启
    public UISprite PeaceModeBg2;//安全模式变灰背景 关闭
    public UISprite Portrait;//人物图片
    public UISprite VipButtonBg;//VIP按钮背景
    public UISprite mLeftTopBG;//状态框背景
    public UISprite mLeftTopBG2;//状态框背景-转
    //VIP特效
    public UISprite VipButtonEffect;
    public GameObject VipButtonEffecObj;
    public GameObject VipButtonEffectT;
    private int VipButtonEffectStatus = 1;
    private float VipButtonEffectTime = 0f;
    private GameObject ModePanel;//模式界面
    //货币值
    public UILabel Label_Coin;
    public UILabel Label_GameMoney;
    /// <summary>
    /// Seconds since the last VIP refresh in Update; it is reset to 0 once it passes 1.
    /// </summary>
    private float mUpdateTime = 0;
    /// <summary>
    /// Either 0 or 1, set from UIMsgReceive.VIPTIME in Update; VipStatusChange picks the VIP button
    /// sprite from it.
    /// </summary>
    private int VipStatus = 0;
    /// <summary>
    /// The first mouse release seen while ModePanel exists sets this; the next release then closes
    /// the panel.
    /// </summary>
    private bool ModePanelOver = false;	//鼠标是否移动到按钮上
    public GameObject TsakButton;
    public GameObject BuffButton;
    public GameObject RolePanel;

    private bool isShowMovies;
    private bool RolePanelHide=false;//人物面板是否隐藏
    /// <summary>
    /// AttackModePrompt sets this to 3, and AttackModePromptUpdate counts it down each frame.
    /// </summary>
    private float AttackModePromptTime = 0;//模式不正确提示特效计时

    void Start()
    {
        isShowMovies = true;
    }
    #region 定时更新
    /// <summary>
    /// Loops forever, refreshing both currency labels every five seconds; while there is no main
    /// character it only waits and tries again.
    /// </summary>
    IEnumerator UpdateMoney() {
        while (true) {
            if (Global.mInterClient.mMainCharacter == null) {
                yield return new WaitForSeconds(5);
                continue;
            }
            //单位，货币
            int money = Global.mInterClient.mMainCharacter.mGameMoney;
            // Amounts over 99,999,999 show hundred-millions with "e" plus the remaining
            // ten-thousands with "w". Amounts from 10,000 to 99,999,999 show ten-thousands with
            // "w", and smaller ones show in full. Remainders below 10,000 are dropped. For
            // 123456789: e = 1, money = 23456789, w = 2345, giving "1e2345w"; 56789 gives "5w".
            int e = 0;
            int w = 0;
            if (money > 99999999) {
                e = money / 100000000;
                money = money - e * 100000000;
                w = money / 10000;
                Label_GameMoney.text = e + "e" + w + "w";
            } else if (money > 9999) {
                w = money / 10000;
                Label_GameMoney.text = w + "w";
            } else {
                Label_GameMoney.text = money.ToString();
            }

            //单位，元宝
            money = Global.mInterClient.mMainCharacter.mVCoin;
            if (money > 99999999) {
                e = money / 100000000;
                money = money - e * 100000000;
                w = money / 10000;
                Label_Coin.text = e + "e" + w + "w";
            } else if (money > 9999) {
                w = money / 10000;
                Label_Coin.text = w + "w";
            } else {
                Label_Coin.text = money.ToString();
            }
            yield return new WaitForSeconds(5);
        }
    }
    #endregion
    #region 初始化界面内容
    public void start() {
        // The loop is stopped and then started by name, so calling start() again leaves one money
        // loop instead of two. Unity's string form of StopCoroutine stops only coroutines that
        // were started by that string.
        StopCoroutine("UpdateMoney");
        StartCoroutine("UpdateMoney");

        StartCoroutine(wait());
        // Cancels any running mode-warning flash and returns both peace-mode backgrounds to rest:
        // the first fully shown, the second hidden.
        StopCoroutine("AttackModePromptUpdate");
        AttackModePromptTime = 0;
        PeaceModeBg.alpha = 1;
        PeaceModeBg2.alpha = 0;
    }
    IEnumerator wait() {
        // Waits half a second before reading the main character. These reads use it without a
        // null check.
        yield return new WaitForSeconds(0.5f);

        // Reborn characters get the second status-frame background and others get the first; the
        // two are swapped by alpha, not by turning objects on or off.
        if (Global.mInterClient.mMainCharacter.mRebornLevel > 0) {

            mLeftTopBG.alpha = 0;
            mLeftTopBG2.alpha = 1;


        } else {

            mLeftTopBG.alpha = 1;
            mLeftTopBG2.alpha = 0;

        }
        VipStatusChange();
        SetPortrait();
        modeButton("PeaceButton");
        Level.text = Global.mInterClient.mMainCharacter.mLevel.ToString();
        SetMainPlayerName();
    }
    #endregion
    /*设置主角名字*/
    public void SetMainPlayerName() {
        string name = Global.mInterClient.mMainCharacter.mName;
        if (name != null && name != string.Empty) {
            // Strips the first non-greedy 【…区】 tag, so "【12区】Hero" becomes "Hero"; Replace removes
            // every copy of that exact matched text.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("【(.*?)区】");
            System.Text.RegularExpressions.Match match = regex.Match(name);
            if (regex != null && !string.IsNullOrEmpty(match.Value)) {
                name = name.Replace(match.Value, string.Empty);
            }
            // Appends the reborn level in NGUI colour markup: mRebornLevel 2 gives
            // "Hero[f1cc00][2转][-]". A null or empty name leaves the label as it was.
            if (Global.mInterClient.mMainCharacter.mRebornLevel > 0) {
                Name.text = name + "[f1cc00][" + Global.mInterClient.mMainCharacter.mRebornLevel + "转][-]"; //绘制转生等级
            } else {
                Name.text = name;
            }
            
        }
    }
    /*2014.6.6 新加Update*/
    void Update() {
        // Nothing here runs until both the client and the main character exist.
        if (Global.mInterClient == null || Global.mInterClient.mMainCharacter == null) return;
        ///状态栏刷新数据
        mUpdateTime += Time.deltaTime;
        if (mUpdateTime > 1) {
            mUpdateTime = 0;
            // Any positive VIPTIME counts as VIP. The sprite is checked once a second, not every
            // frame.
            VipStatus = UIMsgReceive.VIPTIME > 0 ? 1 : 0;
            VipStatusChange();
        }
        //如果出现了攻击模式面板
        if (ModePanel != null) {
            //如果鼠标点到某一处之后，攻击模式面板就小时
            if (Input.GetMouseButtonUp(0) && ModePanelOver) {
                // Closes the panel and undoes ShowModePanel: BuffButton slides back to x 64, and
                // the task panel and its button return.
                Destroy(ModePanel);
                iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z),
                "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "StopBuffButton"));
                _UIMsgReceive._xmlDataParse.mLeftTaskPanel.SetActive(true);
                _UIMsgReceive._xmlDataParse.mTaskShoufangButton.SetActive(true);
                ModePanelOver = false;
            }
            //鼠标没有移动到攻击面板上时，ModePanelOver为false;如果鼠标点了攻击模式面板里某一项之后，会正常隐藏攻击模式面板
            else if (ModePanelOver == false) {
                // This only arms the close. The release seen here is not acted on, so the panel
                // shuts on a later release.
                ModePanelOver = Input.GetMouseButtonUp(0) ? true : false;
            }
        }
    }
    /*VIP状态*/
    private void VipStatusChange() {
        // The sprite is written only when it differs; VipStatus values other than 0 and 1 leave it
        // unchanged.
        switch (VipStatus) {
            case 0:
                if (VipButtonBg.spriteName != "VIP_c") {
                    VipButtonBg.spriteName = "VIP_c";
                }
                break;
            case 1:
                if (VipButtonBg.spriteName != "VIP_b") {
                    VipButtonBg.spriteName = "VIP_b";
                }
                break;
        }
    }
    #region 点击VIP
    private void Vip_Click() {
        // Asks the UI receiver, through its uiToui handler, to open the VIP panel; ChongZhi_Click
        // does the same with OPENCHONGZHIPANEL.
        InterSource.Msgparam msgparam = new InterSource.Msgparam();
        msgparam.msgType = UIMsgType.OPENVIPPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    #endregion
    #region 点击充值
    private void ChongZhi_Click() {
        InterSource.Msgparam msgparam = new InterSource.Msgparam();
        msgparam.msgType = UIMsgType.OPENCHONGZHIPANEL;
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
    #endregion
    #region 模式右移
    /*点击攻击模式小面板右移*/
    private void ShowModePanel() {
        // The panel prefab is loaded and wired only once. Later calls reuse the existing ModePanel
        // and only replay the slide.
        if (ModePanel == null) {
            ModePanel = (GameObject)Instantiate(Resources.Load("GameController/Prefab/LeftTop/Prefab/OtherPanel"));
            ModePanel.transform.parent = this.transform;
            ModePanel.transform.localPosition = new Vector3(15, -170, -40);
            ModePanel.transform.localScale = Vector3.one;
            LeftTopOther leftTopOther = ModePanel.GetComponent<LeftTopOther>();
            // LeftTopOther points each mode button's LeftTopSendMsg at this object, so Init has to
            // come after leftTop_Panel is set.
            leftTopOther.leftTop_Panel = this.gameObject;
            leftTopOther.Init();
        }
        // Slides BuffButton to x -64 and hides the left task panel while the mode panel is open;
        // Update and HideRolePanel slide it back to 64.
        iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(-64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z),
            "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "StopBuffButton"));
        _UIMsgReceive._xmlDataParse.mLeftTaskPanel.SetActive(false);
        _UIMsgReceive._xmlDataParse.mTaskShoufangButton.SetActive(false);
    }
    #endregion
    #region 停止buffButton的iTween
    /// <summary>
    /// iTween calls this by name when a BuffButton slide completes; it stops any tween still on the
    /// button. StopRolePanel does the same for RolePanel.
    /// </summary>
    private void StopBuffButton() {
        if (BuffButton != null) {
            iTween.Stop(BuffButton);
        }
    }
    #endregion
    #region 停止RolePanel的iTween
    private void StopRolePanel() {
        
        if (RolePanel != null) {
            iTween.Stop(RolePanel);
        }
    }
    #endregion
    #region 设置模式
    /// <summary>
    /// Maps a button name to the code passed to ChangeAttackMode; strings not listed are ignored.
    /// </summary>
    public void modeButton(string str) {
        switch (str) {
            case "0.AllButton":
				Global.mInterClient.ChangeAttackMode(100);
                break;
            case "2.CampButton":
				Global.mInterClient.ChangeAttackMode(105);
                break;
            case "1.EvilButton":
				Global.mInterClient.ChangeAttackMode(104);
                break;
            case "3.GuildButton":
				Global.mInterClient.ChangeAttackMode(103);
                break;
            case "5.PeaceButton":
				Global.mInterClient.ChangeAttackMode(101);
                break;
            case "4.TeamButton":
				Global.mInterClient.ChangeAttackMode(102);
                break;
            default: break;
        }
    }
    #endregion
    #region 头像点击
    private void Portrait_Click() {
        InterSource.Msgparam para = new InterSource.Msgparam();
        // Unlike the other click handlers, this sends to the _UIMsgReceive field rather than
        // Global.mUIReceive, with msgDirection 0.
        para.msgType = UIMsgType.SHORTCUTBAR;
        para.msgDirection = 0;
        _UIMsgReceive.SendMessage("uiToui", para);
    }
    #endregion
    #region 模式优先级判断
    public void AttackModePrompt(int SkillID) {
        // A warning needs both a main character and a current attack target.
        if (Global.mInterClient.mMainCharacter == null || DisplayMap.mTarget == null || DisplayMap.mTarget.AttackTarget == null) return;
        // Warns only when the character's mode is 101, the target's object type is 501 and
        // AllTarget rejects the skill.
        if (Global.mInterClient.mMainCharacter.mAttackMode == 101 && DisplayMap.mTarget.AttackTarget.mObjectType == 501 && !AllTarget(SkillID)) {
            // A new warning starts the flash coroutine. If one is already running, its time is
            // only reset to 3 seconds, so repeated failed attacks keep it flashing without
            // starting a second loop.
            if (AttackModePromptTime <= 0) {
                AttackModePromptTime = 3;
                StartCoroutine("AttackModePromptUpdate");
            } else {
                AttackModePromptTime = 3;
            }
        }
    }
    //模式不正确提示特效
    IEnumerator AttackModePromptUpdate() {
        // Each frame moves 0.05 of alpha between the two peace-mode backgrounds, reversing when
        // the first reaches 0.05 or 0.95, then yields false to wait one frame.
        bool alphaUp = false;
        while (AttackModePromptTime > 0) {
            AttackModePromptTime -= Time.deltaTime;
            if (alphaUp) {
                PeaceModeBg.alpha += 0.05f;
                PeaceModeBg2.alpha -= 0.05f;
            } else {
                PeaceModeBg.alpha -= 0.05f;
                PeaceModeBg2.alpha += 0.05f;
            }
            if (PeaceModeBg.alpha <= 0.05f) {
                alphaUp = true;
            } else if (PeaceModeBg.alpha >= 0.95f) {
                // Near the end (under 0.2 s left), the top of a swing ends the flash with the
                // first background fully shown.
                if (AttackModePromptTime < 0.2) {
                    AttackModePromptTime = 0;
                    PeaceModeBg.alpha = 1;
                    PeaceModeBg2.alpha = 0;
                } else {
                    alphaUp = false;
                }
            }
            // If time runs out mid-swing, it is extended by the frames needed to climb back to
            // alpha 1 at the current frame time, plus 20 more frames if the alpha is still
            // falling. Example: with the first background at 0.5 and rising, (1 - 0.5) / 0.05 = 10
            // frames are added.
            if (AttackModePromptTime <= 0 && PeaceModeBg.alpha != 1) {
                AttackModePromptTime = (1 - PeaceModeBg.alpha) / 0.05f * Time.deltaTime;
                if (!alphaUp) {
                    AttackModePromptTime += 20 * Time.deltaTime;
                }
            }
            yield return false;
        }
        yield return false;
    }
    #endregion
    #region 转生等级
    public void RebornlevelUp() {
        // The fade starts only while the reborn background isn't fully shown.
        if (mLeftTopBG2.alpha < 1) {
            StartCoroutine("RebornlevelUpUpdate");
        }
    }
    IEnumerator RebornlevelUpUpdate() {
        // After three seconds, the second background rises by 0.025 a frame, about 40 frames from
        // 0. When it reaches 1 it is held at 1 and the first background is hidden at once.
        yield return new WaitForSeconds(3f);
        bool alphaUp = true;
        while (alphaUp) {
            mLeftTopBG2.alpha = mLeftTopBG2.alpha + 0.025f;
            if (mLeftTopBG2.alpha >= 1) {
                alphaUp = false;
                mLeftTopBG2.alpha = 1;
                mLeftTopBG.alpha = 0;
            }
            yield return null;
        }
    }
    #endregion
    //攻击模式设置为添加的锁定目标
    public bool AllTarget(int SkillID) {
        switch (SkillID) {
			case 507:
			case 508:
			case 509:
			case 512:
			case 514:
			case 408:
			case 409:
			case 414:
                return true;
            default:
                return false;
        }
    }
    #region 隐藏界面
    public void HideRolePanel(bool Hide) {
        // Hiding destroys an open mode panel, slides RolePanel up to local y 250 and slides
        // BuffButton back to x 64. Showing slides RolePanel back to the origin, faster and with a
        // linear ease that has no overshoot.
        if (Hide) {
            if (ModePanel != null) {
                Destroy(ModePanel);
                ModePanelOver = false;
            }
            iTween.MoveTo(RolePanel, iTween.Hash("position", new Vector3(0, 250, 0), "time", 0.7f, "EaseType", iTween.EaseType.easeOutBack, "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "StopRolePanel"));
            iTween.MoveTo(BuffButton, iTween.Hash("position", new Vector3(64, BuffButton.transform.localPosition.y, BuffButton.transform.localPosition.z), "time", 0.5f, "EaseType", iTween.EaseType.easeInOutBack, "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "StopBuffButton"));
            RolePanelHide = true;
        } else {
            iTween.MoveTo(RolePanel, iTween.Hash("position", new Vector3(0, 0, 0), "time", 0.4f, "EaseType", iTween.EaseType.linear, "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "StopRolePanel"));
            RolePanelHide = false;
        }
    }
    #endregion
    #region 设置底部按钮显示状态
    //邮箱按钮
    public UILabel mEmailNumLab; //邮箱按钮数量
    public GameObject mEmailGo;
    //每日
    public GameObject mEveryDayButton;

    public UIGrid mActivityButtonList; //所有活动按钮放在这个容器下


    /// <summary>
    /// Acts only on the keys EMail and EveryDay, turning each button on or off, and ignores other
    /// keys. The grid is repositioned afterwards, even for an empty dictionary, so the layout
    /// follows the new visibility.
    /// </summary>
    public void SetButtonStatus(System.Collections.Generic.Dictionary<string, bool> param) {
        foreach (string key in param.Keys) {
            switch (key) {
                case "EMail":
                    if (param[key]) {
                        mEmailGo.SetActive(true);
                    } else {
                        mEmailGo.SetActive(false);
                    }
                    break;
                case "EveryDay":
                    if (param[key]) {
                        mEveryDayButton.SetActive(true);
                    } else {
                        mEveryDayButton.SetActive(false);
                    }
                    break;
            }

        }
        mActivityButtonList.Reposition();//根据布局,活动按钮重新排序
    }
    #endregion
    #region 根据当前职业，默认显示相应的人物头像
    private void SetPortrait() {
        // The portrait sprite is chosen by gender and job codes; any other combination leaves the
        // current sprite as it is.
        int MainCharJob = Global.mInterClient.mMainCharacter.mJob;
        int MainCharSex = Global.mInterClient.mMainCharacter.mGender;
        if (MainCharSex == 200) //角色是男
        {
            switch (MainCharJob) {
                case 100://如果是战士
                    Portrait.spriteName = "MaleSoldiers";
                    break;
                case 101: //如果是法师                    
                    Portrait.spriteName = "MaleMaster";
                    break;
                case 102://如果是道士
                    Portrait.spriteName = "MalePriests";
                    break;
            }
        } else if (MainCharSex == 201) {

            switch (MainCharJob) {
                case 100://如果是战士
                    Portrait.spriteName = "FemaleSoldiers";
                    break;
                case 101: //如果是法师                    
                    Portrait.spriteName = "FemaleMaster";
                    break;
                case 102://如果是道士
                    Portrait.spriteName = "FemalePriests";
                    break;
            }
        }
    }

    #endregion

    /// <summary>
    /// 打开邮件
    /// </summary>
    void OpenEmail() {
        // Sends SHOWEMAILPANEL to the UI receiver's uiToui handler; OpenEveyDay does the same with
        // SHOWEVERYDAYPANEL.
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = UIMsgType.SHOWEMAILPANEL;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    public void OpenEveyDay() {
        InterSource.Msgparam param = new InterSource.Msgparam();
        param.msgType = UIMsgType.SHOWEVERYDAYPANEL;
        Global.mUIReceive.SendMessage("uiToui", param);
    }
    void ClickSound() {
        Global.OpenCloseSound();
    }
}
