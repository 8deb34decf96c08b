/*
 * Turns a click on its UI object into a message to Global.mUIReceive, sent with
 * SendMessage("uiToui"). OutTarget picks the MsgType placed in a new Msgparam. For QUITOTHERPANEL
 * no type is set; instead _UIMSG.PanelOut(true) is called, and the message is still sent
 * afterwards.
 */
using UnityEngine;
using InterMsg;
/// <summary>
/// UI退出: 
///New 此类用于面板 退出时请直接调用
/// </summary>
public class GamePanelOut : MonoBehaviour
{
    public enum PanelName
    {
        QUITSHOUCHONGPANEL,//首充
        QUITHJWQPANEL,
        QUITZJJNPANEL,
        QUITQWFWPANEL,//骑乘翻滚
        QUITZZHYPANEL,//坐骑幻影
        QUITZGBQPANEL,//展翅冰弩
        QUITOTHERPANEL,//【其他面板统一面板】
        QUITCHAOZHIPANEL,//超值活动
        QUITSHENQIPANEL,//神秘武器面板
        QUIT7DAYPANEL,//7天签到面板
        QUITFULIPANEL,//福利回馈面板
        CLOSEBONUS,//关闭动态图
        QUITKAIFU,//开服活动面板
        QUITTESEWANFAPANEL,//特色玩法面板退出
        QUITJIJINPANEL,//基金面板退出
        QUITRECHARGEACTIVITY,//充值活动
        QUITEVERYDAYPANEL,//每日奖励
        QUITJYPANEL,//锦鲤面板退出
        QUITMOUNT,//坐骑界面
        QUITSVIP,//sVip面板
        QUITSIHUO,//寺活动面板
        QUITSEVENDAYCZ,//7日吊带充值界面
    }
    public UIMsgReceive _UIMSG;
    /// <summary>
    /// The default is QUITOTHERPANEL, so a component left at its default calls _UIMSG.PanelOut and
    /// needs _UIMSG assigned. Unity serializes this public field, so each button can pick its
    /// target in the inspector.
    /// </summary>
    public PanelName OutTarget = PanelName.QUITOTHERPANEL;

    /// <summary>
    /// NGUI sends OnClick to this object when it is clicked.
    /// </summary>
    void OnClick()
    {
        // A fresh Msgparam is made on each click, so nothing carries over from an earlier click.
        InterSource.Msgparam msgparam = new InterSource.Msgparam();


        // The mapping from OutTarget to a MsgType is written out case by case, so the order of the
        // enum's members does not affect which message is sent. Example: QUITKAIFU sends
        // MSG_OPEN_SERVER_ACTIVITY.
        switch (OutTarget)
        {
            case PanelName.QUITSHOUCHONGPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_FIRST_GET_WELFARE;
                break;
            case PanelName.QUITZJJNPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_EXCLUSIVE_SKILL;
                break;
            case PanelName.QUITQWFWPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_RIDE_ROLL;
                break;
            case PanelName.QUITZZHYPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_HORSE_SHADOW;
                break;
            case PanelName.QUITZGBQPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_FIRST_WING_BAT;
                break;
            case PanelName.QUITCHAOZHIPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_SUPER_VALUE_ACTIVITY;
                break;
            case PanelName.QUITSHENQIPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_MYSTERY_WEAPON;
                break;
            case PanelName.QUIT7DAYPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_IN;
                break;
            case PanelName.QUITFULIPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_WELFARE_REWARD_IN;
                break;
            case PanelName.CLOSEBONUS:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_CLOSE_BONUS;
                break;
            case PanelName.QUITKAIFU:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_OPEN_SERVER_ACTIVITY;
                break;
            case PanelName.QUITTESEWANFAPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_CHARACTERISTIC_PLAY;
                break;
            case PanelName.QUITJIJINPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_FUND;
                break;
            case PanelName.QUITRECHARGEACTIVITY:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_RECHARGE_ACTIVITY;
                break;
            case PanelName.QUITEVERYDAYPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_EVERY_DAY_REWARD;
                break;
            case PanelName.QUITJYPANEL:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_KOI;
                break;
            case PanelName.QUITMOUNT:
                msgparam.msgType = (int)InterMsg.MsgType.MSG_MOUNT_SYSTEM;
                break;
            case PanelName.QUITSVIP:
                msgparam.msgType = (int)MsgType.MSG_SVIP;
                break;
            case PanelName.QUITSIHUO:
                msgparam.msgType = (int)MsgType.MSG_FOUR_GOD_BEAST;
                break;
            case PanelName.QUITSEVENDAYCZ:
                msgparam.msgType = (int)MsgType.MSG_SEVEN_DAY_CZ;
                break;
            // This is the only case that acts directly instead of only setting msgType.
            case PanelName.QUITOTHERPANEL:
                {
                    _UIMSG.PanelOut(true);
                    break;
                }
        }
        // Sent after the switch for every target, including QUITOTHERPANEL, whose msgType was left
        // unset.
        Global.mUIReceive.SendMessage("uiToui", msgparam);
    }
}
