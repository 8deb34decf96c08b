using System.Collections.Generic;
using InterMsg;

/// <summary>
/// The client session (Global.mInterClient): the player's state and the requests to the game
/// server. Readers lock mItemDesp2, since the session fills it.
/// </summary>
public class InterClient
{
	public InterGhost mMainCharacter;

	/// <summary>
	/// Item definitions by type id.
	/// </summary>
	public Dictionary<int, InterItemDef> mItemDesp2 = new Dictionary<int, InterItemDef>();

	/// <summary>
	/// The map the player is on.
	/// </summary>
	public InterMap mMap = new InterMap();

	/// <summary>
	/// Runs a feature command of the server script, e.g. ("AchieveWindow", "", "100") when the
	/// achievement window opens.
	/// </summary>
	public void IconTalk(string name, string param, string code)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Asks for the definition of an item, by type id or (type id 0) by name.
	/// </summary>
	public void GetItemDesp(int typeId, string name)
	{
		// filled by the client-session issue
	}

	public void CreateCharacter(string name, int job, int sex, string extra)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Sets the PK mode, 100..105.
	/// </summary>
	public void ChangeAttackMode(int mode)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Asks for the ingot shop list.
	/// </summary>
	public void VcoinShopList(int param1, int param2)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// The tooltip text of an item, compared with another one.
	/// </summary>
	public string ItemTip(InterItem item, InterItemDef itemDef, InterItem otherItem, InterItemDef otherDef, bool flag1, bool flag2, bool flag3, int value, int job, int targetId)
	{
		// filled by the client-session issue
		return string.Empty;
	}

	/// <summary>
	/// Claims the reward of an achievement.
	/// </summary>
	public void ReqAchGift(int achId)
	{
		// filled by the client-session issue
	}

	public void ReqWingRefine()
	{
		// filled by the client-session issue
	}

	public void ReqComposeRefineStone(int targetItemId, int useLucky)
	{
		// filled by the client-session issue
	}

	public void OpenMail()
	{
		// filled by the client-session issue
	}

	public void GetMailTitle(int index)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Claims the attachment of a mail.
	/// </summary>
	public void GetMailItem(int index)
	{
		// filled by the client-session issue
	}

	public void GetMailData(int index)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Uses or wears the bag item at pos.
	/// </summary>
	public void BagUseItem(int pos, int typeId, int count)
	{
		// filled by the client-session issue
	}

	/// <summary>
	/// Runs an "event:" link of a dialog or panel on the server.
	/// </summary>
	public void Talk(string link)
	{
		// filled by the client-session issue
	}
}
