/// <summary>
/// Codes of the shortcut bar's buttons, sent to "uiToui" (cast to int). They lie above every
/// UIMsgType and InterMsg.MsgType code.
/// </summary>
public enum UIMessageDef
{
	UI_ATTRIBUTE = 0x5000, // 角色
	UI_SKILL,
	UI_SMELTER,
	UI_RANKING,
	UI_SPIRIT,
	UI_SEET,
	UI_FRIEND_ENTRY,
	UI_TEAM,
	UI_GUILD_ENTRY,
	UI_EQUIP,
	UI_CHAT,
	UI_WING,
	UI_MOUNT,
	UI_DLG_CLOSE,
	UI_SPECIALDLG_DIALOG,
}
