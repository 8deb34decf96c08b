namespace InterMsg
{
	/// <summary>
	/// Message types sent to "uiToui" (UIMsgReceive) and "uiTogame". The panel-close members equal
	/// the UIMsgType quit codes of their panels, because GamePanelOut sends them to uiToui to close
	/// those panels. The others lie above every UIMsgType code.
	/// </summary>
	public enum MsgType
	{
		MSG_FIRST_GET_WELFARE = UIMsgType.QUITSHOUCHONGPANEL, // 首充
		MSG_EXCLUSIVE_SKILL = UIMsgType.QUITZJJNPANEL,
		MSG_RIDE_ROLL = UIMsgType.QUITQWFWPANEL, // 骑乘翻滚
		MSG_HORSE_SHADOW = UIMsgType.QUITZZHYPANEL, // 坐骑幻影
		MSG_FIRST_WING_BAT = UIMsgType.QUITZGBQPANEL, // 展翅冰弩
		MSG_SUPER_VALUE_ACTIVITY = UIMsgType.QUITCHAOZHIPANEL, // 超值活动
		MSG_MYSTERY_WEAPON = UIMsgType.QUITSHENQIPANEL, // 神秘武器
		MSG_IN = UIMsgType.QUIT7DAYPANEL, // 7天签到
		MSG_WELFARE_REWARD_IN = UIMsgType.QUITFULIPANEL, // 福利回馈
		MSG_CLOSE_BONUS = UIMsgType.CLOSEBONUS,
		MSG_OPEN_SERVER_ACTIVITY = UIMsgType.QUITKAIFU, // 开服活动
		MSG_CHARACTERISTIC_PLAY = UIMsgType.QUITTESEWANFAPANEL, // 特色玩法
		MSG_FUND = UIMsgType.QUITJIJINPANEL, // 基金
		MSG_RECHARGE_ACTIVITY = UIMsgType.QUITRECHARGEACTIVITY, // 充值活动
		MSG_EVERY_DAY_REWARD = UIMsgType.QUITEVERYDAYPANEL, // 每日奖励
		MSG_KOI = UIMsgType.QUITJYPANEL, // 锦鲤
		MSG_MOUNT_SYSTEM = UIMsgType.QUITMOUNT, // 坐骑
		MSG_SVIP = UIMsgType.QUITSVIPPANEL,
		MSG_FOUR_GOD_BEAST = UIMsgType.QUITSIHUOPANEL,
		MSG_SEVEN_DAY_CZ = UIMsgType.QUITSEVENDAYCZ, // 7日充值

		MSG_CHARACTER_ACTION = 0x4000, // uiTogame: walk in msgDirection (a DirType)
		MSG_CHARACTER_MOVE = 0x4001, // uiTogame: stop walking (msgDirection -1)
		MSG_BUBBLE = 0x4002, // uiToui: joystick pressed
		U3D_DOLOGIN = 0x4003, // uiToui: sign in with the channel SDK's uid and session
	}
}
