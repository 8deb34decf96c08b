/*
 * Handles one shortcut button: OnClick maps mKey to a UIMessageDef value and sends it to
 * Global.mUIReceive's uiToui handler. ItemActive removes the locked look that
 * ShortcutBarController.Init applies, and that controller sets and clears ReadyStat during an
 * unlock announcement.
 */
using UnityEngine;

public class ShortcutSendMsg : MonoBehaviour {
		private UISettingPanel _Set;
		private Chat _Chat;
		public string mKey;
		/// <summary>
		/// While true, ShortcutBarController.ItemPosHander gives this button a slot even if its
		/// object is inactive.
		/// </summary>
		public bool ReadyStat = false;
		public UISprite ItemIcon;
		public UISprite ItemIconForeground;
		public UISprite ItemIconBG;
		/// <summary>
		/// Seconds left before another Mall click is accepted; Update counts it down each frame.
		/// </summary>
		private float mOpenMallTime = 0;
		// Use this for initialization
		void Start()
		{				
		}
		
		// Update is called once per frame
	void Update () 
		{
			if(mOpenMallTime>0)
			{
				mOpenMallTime -= Time.deltaTime;
			}
		}
		
		
		public void ItemActive()
		{
			// Re-enables clicks, whitens the background and icon, hides the foreground and shows
			// the icon.
			gameObject.collider.enabled = true;
			if(ItemIconBG!=null)
			{
				ItemIconBG.color = Color.white;
			}
			if(ItemIcon!=null)
			{
				ItemIcon.color = Color.white;
			}
			
			if(ItemIconForeground!=null)
			{
				ItemIconForeground.gameObject.SetActive(false);
			}
			ItemIcon.gameObject.SetActive(true);
		}
		
		void OnClick()
		{
			InterSource.Msgparam _msgparam=new InterSource.Msgparam();
			// A key with no case still sends the message, with msgType left at its default value.
			switch(mKey)
			{
				case "Role":
					_msgparam.msgType=(int) UIMessageDef.UI_ATTRIBUTE;
		  		break;
			case "Skill":
					_msgparam.msgType=(int) UIMessageDef.UI_SKILL;
		  		break;
			case "Furnace":
					_msgparam.msgType=(int)UIMessageDef.UI_SMELTER;
		  		break;
			case "Ranking":
					_msgparam.msgType=(int)UIMessageDef.UI_RANKING;
		  		break;
			case "Spirit":
				_msgparam.msgType=(int)UIMessageDef.UI_SPIRIT;
			break;
			case "Mall":
				// Mall requests the shop list directly and returns without sending a UI message.
				// Clicks within 2 s of an accepted one are dropped.
				if(mOpenMallTime>0)
					{
					return;
					}else
					{
					mOpenMallTime = 2f;
					Global.mInterClient.VcoinShopList(0,0);
					}
				return;
			case "Set":
					_msgparam.msgType=(int)UIMessageDef.UI_SEET;
					// Restores the UI camera size when DisplayMap.ChangeCameraSize is set.
					if(DisplayMap.ChangeCameraSize)
					{
						LoginController.startChange = false;
						UICamera.mainCamera.orthographicSize = DisplayMap.UICameraSize;
					}
		  		break;
			case "Friends":
					_msgparam.msgType=(int)UIMessageDef.UI_FRIEND_ENTRY;
		  		break;
			case "Team":
					_msgparam.msgType=(int)UIMessageDef.UI_TEAM;
		  		break;
			case "Guild":
					_msgparam.msgType=(int)UIMessageDef.UI_GUILD_ENTRY;
		  		break;
			case "Equip":
					_msgparam.msgType=(int)UIMessageDef.UI_EQUIP;
		  		break;
			case "Chatting":
					_msgparam.msgType=(int)UIMessageDef.UI_CHAT;
		  		break;
			case "Chat":
					_msgparam.msgType=(int)UIMessageDef.UI_CHAT;
		  		break;
			case "Wing":
            		_msgparam.msgType = (int)UIMessageDef.UI_WING;
                break;
			case "Mount":
            		_msgparam.msgType = (int)UIMessageDef.UI_MOUNT;
        		break;
			}

            
			
			Global.mUIReceive.gameObject.SendMessage("uiToui", _msgparam);
		}
}
