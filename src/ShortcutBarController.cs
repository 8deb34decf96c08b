/*
 * Runs the bottom shortcut bar, which slides in and out, and the animated announcement shown when
 * a feature unlocks. The static PanelStatus is the shared flag: it is 1 after InPanel and 0 after
 * OutPanel, and the offset coroutines read it to stop when the direction reverses. An unlock runs
 * ShowNewFunction, which grows a background. Click_NewFunctionEffect shrinks it, then
 * CloseNewFunctionBg flies the cloned icon to a button or the VIP button. FuncShowOver then
 * activates the button and resumes the task or opens the smelter. Item_Hander carries the chosen
 * button through these steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShortcutBarController : MonoBehaviour
{

		public UIMsgReceive _UiMsgReceive ;
        public GameObject gameController;
        public GameObject Items;
        /// <summary>
        /// Buttons in bar order; ItemPosHander assigns slots by walking this list from first to
        /// last.
        /// </summary>
        public List<ShortcutSendMsg> ItemButton = new List<ShortcutSendMsg>();
		public UIAnchor ShortcutAnchor;
		public UIAnchor RotaryPanel;
		public UIAnchor mJoystickAnchor;
		public BoxCollider mJoystickCollider;
		public ShortcutSendMsg Item_GuildButton;
		public ShortcutSendMsg Item_RankingButton;
		public ShortcutSendMsg Item_AttributeButton;
		public ShortcutSendMsg Item_SkillButton;
		public ShortcutSendMsg Item_WingButton;
		public ShortcutSendMsg Item_FurnaceButton;
		
		public ShortcutSendMsg Item_SpiritButton;
		
		public ShortcutSendMsg Item_MountButton;
		
		/// <summary>
		/// Target button of the current announcement, set in ShowNewFunction and read by each later
		/// step; null sends the icon to the VIP button instead and passes ContinueTask false.
		/// </summary>
		private ShortcutSendMsg Item_Hander;
		
		public Transform CenterAnchor;
		/// <summary>
		/// Static, so every instance shares it, and every coroutine below checks it each frame.
		/// </summary>
		public static int PanelStatus = 0;
		public NewFunctionTip NewFunctionTip;
		public NewFunctionEffect NewFunctionEffectPanel;
		public GameObject NewFunctionBg;
		private GameObject NewFunctionEffectIcon;
		public GameObject NewFunctionParticle ;
		/// <summary>
		/// True from ShowNewFunction until FuncShowOver; while set, ConfirmNewFunction leaves the
		/// layout alone.
		/// </summary>
		public static bool ShowNewFunctionEffect = false;
		
		/// <summary>
		/// Set only by the furnace unlock; FuncShowOver then opens the smelter instead of resuming
		/// the task, and clears it.
		/// </summary>
		private bool mIsOpenSmelter=false;
		public Transform ShortcutBarTag ;
		
		public void Init()
 {
	 // ShowPanel(1) only acts when PanelStatus is 1, so the bar ends up lowered either way.
	 ShowPanel(1);
	 NewFunctionParticle.SetActive(false);
	
	 	for(int i=0;i<ItemButton.Count;i++)
	 	{	
			// Matching is by GameObject name, so renaming one of these objects in the scene drops
			// it from the lock list.
			switch(ItemButton[i].name)
			{
				case "3.SkillButton":
				case "6.GuildButton":
				case "7.RankingButton":
				case "9.WingButton":
				case "8.FurnaceButton":
				case "10.MountButton":
				case "11.SpiritButton":
					// Locked look: red background, foreground shown, icon hidden and collider off
					// so clicks never reach it; ShortcutSendMsg.ItemActive undoes each of these.
					ItemButton[i].ItemIconBG.color = new Color(1,0,0);
					ItemButton[i].ItemIconForeground.gameObject.SetActive(true);
					ItemButton[i].ItemIcon.gameObject.SetActive(false);
					ItemButton[i].gameObject.collider.enabled = false;
				break;	
			}
		}
		
		  // Locked buttons stay active, so they still take slots in the layout.
		  ItemPosHander();
		
		if(Global.mInterClient.mMainCharacter!=null)
		{
			// The effect panel is created under the bar's parent at z -290. At level 38 exactly,
			// neither branch runs and any existing panel is kept.
			if(NewFunctionEffectPanel==null&&Global.mInterClient.mMainCharacter.mLevel<38)
			{
				GameObject NewFunctionEffectOb=(GameObject)Instantiate(Resources.Load("NewFunction/NewFunctionEffect"));
				NewFunctionEffectOb.transform.parent=transform.parent;
				NewFunctionEffectOb.transform.localPosition=new Vector3(0f,0f,-290f);
				NewFunctionEffectOb.transform.localScale=Vector3.one;
				NewFunctionEffectPanel=NewFunctionEffectOb.GetComponent<NewFunctionEffect>();
				
				
			}
			else if(Global.mInterClient.mMainCharacter.mLevel>38&&NewFunctionEffectPanel!=null)
			{
				// A destroyed Unity object compares equal to null, so ShowNewFunction will create
				// a fresh panel if one is needed later.
				Destroy(NewFunctionEffectPanel.gameObject);
			}
		}
 }
		
		public void ReadyNewFunction(string Icon,string msg,string msgDetail)
		{
			NewFunctionTip.Init(Icon,msg,msgDetail);
			
			UpdateLocalButtonActive();
		}
		
		public void UpdateLocalButtonActive()
		{
			// Any rebirth unlocks both buttons regardless of level. For example, level 10 unlocks
			// guild (above 9) but not ranking (above 29). Repeat calls just set the same state
			// again.
			if(Global.mInterClient.mMainCharacter.mRebornLevel>0||Global.mInterClient.mMainCharacter.mLevel>9)
			{
				Item_GuildButton.ItemActive();
			}
			
			if(Global.mInterClient.mMainCharacter.mRebornLevel>0||Global.mInterClient.mMainCharacter.mLevel>29)
			{
				Item_RankingButton.ItemActive();
			}
		}
		
		public void ShowNewFunction(string Icon)
		{
			// Any open dialog is closed through the uiToui message first, so the announcement is
			// not shown beneath it.
			if(_UiMsgReceive._dialogController.gameObject.activeSelf||_UiMsgReceive._dialogControllerSpecial.gameObject.activeSelf)
			{
				InterSource.Msgparam _msgparam=new InterSource.Msgparam();
				_msgparam.msgType = (int)UIMessageDef.UI_DLG_CLOSE;
				Global.mUIReceive.SendMessage ("uiToui", _msgparam);
			}
			
			if (NewFunctionEffectPanel==null)
			{
				GameObject NewFunctionEffectOb=(GameObject)Instantiate(Resources.Load("NewFunction/NewFunctionEffect"));
				NewFunctionEffectOb.transform.parent=transform.parent;
				NewFunctionEffectOb.transform.localPosition=new Vector3(0f,0f,-290f);
				NewFunctionEffectOb.transform.localScale=Vector3.one;
				NewFunctionEffectPanel=NewFunctionEffectOb.GetComponent<NewFunctionEffect>();
			}
			
			ShowNewFunctionEffect = true;
			NewFunctionBg.SetActive(true);
			// The effect icon is a clone of the tip's icon, parented to the effect panel, placed
			// at the world origin and then pushed to local z -10.
			NewFunctionEffectIcon=(GameObject)Instantiate(NewFunctionTip.Icon);
			NewFunctionEffectIcon.AddComponent<UIPanel>();
			NewFunctionEffectIcon.transform.parent=NewFunctionEffectPanel.transform;
			NewFunctionEffectIcon.transform.position  =Vector3.zero;
			NewFunctionEffectIcon.transform.localPosition = new Vector3(NewFunctionEffectIcon.transform.localPosition.x, NewFunctionEffectIcon.transform.localPosition.y, -10f);
			NewFunctionEffectIcon.transform.localScale = NewFunctionTip.Icon.transform.localScale;
			NewFunctionEffectIcon.SetActive(true);
			NewFunctionEffectPanel.gameObject.SetActive(true);
			
			// The clone must have children named Icon_Sprite, IconName and Icon_Bg, or Find
			// returns null and the .gameObject access throws.
			NewFunctionEffectPanel.Effect_Icon=NewFunctionEffectIcon.transform.Find("Icon_Sprite").gameObject.GetComponent<UISprite>();
			NewFunctionEffectPanel.Effect_IconName=NewFunctionEffectIcon.transform.Find("IconName").gameObject.GetComponent<UISprite>();
			NewFunctionEffectPanel.Effect_IconBG=NewFunctionEffectIcon.transform.Find("Icon_Bg").gameObject.GetComponent<UISprite>();
			
			NewFunctionEffectPanel.InitIconName(Icon);
			 NewFunctionEffectPanel.InitIcon(NewFunctionEffectIcon);
			 
			// Strings with no case leave Item_Hander null, as "VIP" does, so no earlier
			// announcement's button is reused.
			Item_Hander = null;
			switch(Icon)
			{
				case "炼器系统":
					Item_Hander = Item_AttributeButton;
				break;
				
				case "技能系统":
					Item_Hander = Item_SkillButton;
				break;
				
				case "翅膀系统":
					Item_Hander = Item_WingButton;
				break;
				
				case "翅膀炼化":
					Item_Hander = Item_WingButton;
				break;
				
				case "装备强化":
					Item_Hander = Item_FurnaceButton;
					mIsOpenSmelter=true;
				break;
				
				case "元神系统":
					Item_Hander = Item_SpiritButton;
				break;
				
				case "勋章系统":
					Item_Hander = Item_SkillButton;
				break;
				
				case "坐骑系统":
					Item_Hander = Item_MountButton;
					// These features also switch the tip to its Out state, as the shared cases
					// below do.
					NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.Out;
				break;
				
				case "VIP":
					Item_Hander = null;
				break;
				case "神识之塔":
				case "降妖除魔":
				case "篝火系统":
				case "三足鼎立":
				case "VIP功能":
				case "屠魔战场":
				case "经验副本":
				case "五行轮回":
				case "BOSS挑战":
						NewFunctionTip.NewFunctionStat = NewFunctionTip.MyEnum.Out;
				break;
				
			}
			
			if(Item_Hander!=null)
			{
				// ReadyStat makes ItemPosHander give the button a slot even while its object is
				// inactive.
				Item_Hander.ReadyStat = true;
				// Grows the background to twice the screen size over 0.7 s. On completion
				// ShowShortcutBar raises the bar so the flying icon has a visible target.
				iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(Screen.width*2,Screen.height*2,1), "time", 0.7f,"islocal" , true,"EaseType",iTween.EaseType.linear,"oncomplete", "ShowShortcutBar", "oncompleteTarget", this.gameObject));
			}
			else
			{
				iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(Screen.width*2,Screen.height*2,1), "time", 0.7f,"islocal" , true,"EaseType",iTween.EaseType.linear));
			}
		}
		
		void Click_NewFunctionEffect()
		{
			// Shrinks the background back to scale 1 over 0.7 s and chains CloseNewFunctionBg. The
			// bar is also raised at once when there is a target button.
			NewFunctionEffectPanel.PanelStat = NewFunctionEffect.MyEnum.Out;
			iTween.ScaleTo(NewFunctionBg, iTween.Hash("Scale", new Vector3(1,1,1), "time", 0.7f,"islocal" , true,"EaseType",iTween.EaseType.linear,"oncomplete", "CloseNewFunctionBg", "oncompleteTarget", this.gameObject));
			
			if(Item_Hander!=null)
			{
				ShowShortcutBar();
			}
		}
		
		
		void CloseNewFunctionBg()
		{
			iTween.Stop(NewFunctionBg);
			
			// Plays the panel's sound at half volume and hides the background before the icon
			// flight starts.
			audio.clip=NewFunctionEffectPanel.NewFunctionAudio;
			audio.volume=0.5f;
			audio.Play();
			NewFunctionBg.SetActive(false);
			if(NewFunctionEffectIcon!=null)
			{
				iTween.Stop(NewFunctionEffectIcon);
				
				if(Item_Hander!=null)
				{
					// The icon flies to the button's world position over 0.7 s. The
					// oncompleteparams value becomes FuncShowOver's ContinueTask: true here, false
					// for the VIP target.
					iTween.MoveTo (NewFunctionEffectIcon, iTween.Hash ("position", Item_Hander.transform.position, "time", 0.7f,"EaseType",iTween.EaseType.linear,"oncomplete","FuncShowOver","oncompleteparams",true,"oncompleteTarget",this.gameObject));
				}
				else
				{
					iTween.MoveTo (NewFunctionEffectIcon, iTween.Hash ("position",_UiMsgReceive._DisplayGround._LeftTopController.VipButtonBg.transform.position, "time", 0.7f,"EaseType",iTween.EaseType.linear,"oncomplete","FuncShowOver","oncompleteparams",false,"oncompleteTarget",this.gameObject));
				}
			}
			else
			{
				// With no icon to fly, the finish step runs at once as if a button target had been
				// reached.
				FuncShowOver(true);
			}
		}
		
		
		void FuncShowOver(bool ContinueTask)
		{
			// Clears ReadyStat after activation, so later layouts count the button only by its
			// active state.
			if(Item_Hander!=null)
			{
				Item_Hander.ItemActive();
				Item_Hander.ReadyStat = false;
			}
			
			ShowNewFunctionEffect = false;
			// This reads NewFunctionEffectIcon, so it must run before the icon is destroyed a few
			// lines below. With no icon (CloseNewFunctionBg's fallback) there is nothing to burst at.
			if(NewFunctionEffectIcon!=null)
			{
				NewFunctionParticle.transform.position = NewFunctionEffectIcon.transform.position;
				NewFunctionParticle.SetActive(true);
				StartCoroutine(ParticleTime());
				
				iTween.Stop(NewFunctionEffectIcon);
				Destroy(NewFunctionEffectIcon);
			}
			// Resets the panel to hidden, In state and zero alpha, ready for the next
			// ShowNewFunction.
			NewFunctionEffectPanel.gameObject.SetActive(false);
			NewFunctionEffectPanel.PanelStat = NewFunctionEffect.MyEnum.In;
			NewFunctionEffectPanel.MyPanel.alpha = 0;
            // The task resumes only if one was in progress, a button was targeted and it was not
            // the furnace unlock. The VIP path (ContinueTask false) instead sends the special
            // dialog message and clears both task flags.
            if (DisplayMap.mIsDoingTask && ContinueTask && !mIsOpenSmelter)
            {
                _UiMsgReceive._xmlDataParse.StartToGetTask();
			}
			else if(!ContinueTask)
			{
				InterSource.Msgparam _msgparam=new InterSource.Msgparam();
				_msgparam.msgType = (int)UIMessageDef.UI_SPECIALDLG_DIALOG;
				_msgparam.param = true;
				Global.mUIReceive.SendMessage ("uiToui", _msgparam);
				DisplayMap.mIsDoingTask=false;
				DisplayMap.mIsDoTask=false;
			}
			
			
			if(Item_Hander!=null&&!mIsOpenSmelter)
			{
				// Started by name so that ShowPanel's StopCoroutine("CloseShortcutBar") can cancel
				// it; the string overload only stops coroutines started by name.
				StartCoroutine("CloseShortcutBar");
			}
			
			if(mIsOpenSmelter)
			{
				// The furnace unlock lowers the bar at once and opens the smelter through uiToui.
				OutPanel();
				PanelStatus = 0;
				InterSource.Msgparam _msgparam=new InterSource.Msgparam();
				_msgparam.msgType = (int)UIMessageDef.UI_SMELTER;
				Global.mUIReceive.SendMessage ("uiToui", _msgparam);
				mIsOpenSmelter = false;
			}
		}
		
		IEnumerator CloseShortcutBar()
		{
			// Lowers the bar after 5 s unless a ShowPanel call cancels the wait first.
			yield return new WaitForSeconds(5f);
			ShowPanel(1);
		}
		
		IEnumerator ParticleTime()
		{
			yield return new WaitForSeconds(3f);
			NewFunctionParticle.SetActive(false);
		}
		
		void ShowShortcutBar()
		{
			// Relayout first, so the ReadyStat button has a slot. PanelStatus must be 1 before
			// InPanel, because the Up coroutines stop at once when it reads 0.
			ItemPosHander();
			PanelStatus = 1;
			InPanel();
		}
		
		public void ConfirmNewFunction(string Icon)
		{
			// Activates the matching button with no animation; strings with no case activate
			// nothing, but the guild and ranking checks below still run.
			switch(Icon)
			{
				case "技能系统":
					Item_SkillButton.ItemActive();
				break;
				case "翅膀系统":
					Item_WingButton.ItemActive();
				break;
				case "装备强化":
					Item_FurnaceButton.ItemActive();
				break;
				case "元神系统":
					Item_SpiritButton.ItemActive();
				break;
				case "坐骑系统":
					Item_MountButton.ItemActive();
				break;
			}
			
			if(ShowNewFunctionEffect == false)
			{
				ItemPosHander();
			}
			UpdateLocalButtonActive();
		}
		
		/// <summary>
		/// Places each active or ReadyStat button left to right from x -495, 90 apart. The first
		/// slot sits at y 79 and the middle slots at y 97. The last slot is also at 79, but only
		/// when every button is counted. Example with four buttons all counted: x -495, -405, -315,
		/// -225 and y 79, 97, 97, 79. With one of them skipped: -495 (79), -405 (97), -315 (97).
		/// </summary>
		void ItemPosHander()
		{
			 	int _mIconIndex = 0;
				float ShortcutActiveStartPositionX = -495f;
				float IconMargin = 90f;
				for(int j=0;j<ItemButton.Count;j++)
			 {	
				if(ItemButton[j].gameObject.activeSelf||ItemButton[j].ReadyStat)
				{
					if(_mIconIndex==0)
					{
						ItemButton[j].transform.localPosition = new Vector3(ShortcutActiveStartPositionX,79,0);
					}
					else if(_mIconIndex==ItemButton.Count-1)
					{
						ItemButton[j].transform.localPosition = new Vector3(ShortcutActiveStartPositionX+_mIconIndex*IconMargin,79,0);
					}
					else
					{
						ItemButton[j].transform.localPosition = new Vector3(ShortcutActiveStartPositionX+_mIconIndex*IconMargin,97,0);
					}
					_mIconIndex++;
				}
			}
		}
		
		/// <summary>
		/// 0 toggles the bar and any other value only lowers it. A pending auto-close is cancelled
		/// either way.
		/// </summary>
		public void ShowPanel(int _num)
		{
			StopCoroutine("CloseShortcutBar");
			if(_num==0)
			{
				if(PanelStatus==0)
				{
					// Raising needs the rotary offset to be back at zero, so a tap during the
					// lowering animation is ignored.
					if(RotaryPanel.relativeOffset==Vector2.zero)
					{
						PanelStatus ++ ;
						InPanel();
					}
				}
				else if(PanelStatus==1)
				{

						OutPanel();
						PanelStatus -- ;
					
				}
					
			}
			else
			{
				if(PanelStatus==1)
				{
					OutPanel();
					PanelStatus = 0;
				}	
			}
			
			_UiMsgReceive._ChatMessage.UpdateIfChatButtonChange();
		}
		
		
		private void InPanel()
		{
			// Slides Items to local 0 over 0.6 s with an overshoot ease, then shrinks the joystick
			// collider to 150 centred.
			iTween.MoveTo(Items, iTween.Hash("position", new Vector3(0f,0,0),"time", 0.6f,"islocal" , true,"EaseType",iTween.EaseType.easeOutBack,"oncomplete", "StopiTween", "oncompleteTarget", this.gameObject));
			
			mJoystickCollider.center = Vector3.zero;
			mJoystickCollider.size = new Vector3(150,150,0);
			
       		// Stops the reverse animations first so two coroutines never drive the same offset.
       		// The offset animations are started by name, so that they can be stopped by name.
       		StopCoroutine("RotaryPanelyDown");
			StopCoroutine("JoystickDown");
			StopCoroutine("ShortcutBarTagUp");
			
       		StartCoroutine("RotaryPanelyUp");
			StartCoroutine("JoystickUp");
			StartCoroutine("ShortcutBarTagUp");
		}
		
		private void OutPanel()
		{
			// Slides Items down to -178 and widens and shifts the joystick collider to 300.
			iTween.MoveTo(Items, iTween.Hash("position", new Vector3(0f,-178f,0),"time", 0.6f,"islocal" , true,"EaseType",iTween.EaseType.easeInBack,"oncomplete", "StopiTween", "oncompleteTarget", this.gameObject));
			mJoystickCollider.center = new Vector3(-39.3f,-53f,0);
			mJoystickCollider.size = new Vector3(300,300,0);
			
			StopCoroutine("RotaryPanelyUp");
			StopCoroutine("JoystickUp");
			StopCoroutine("ShortcutBarTagUp");
			
			if(gameController.activeSelf)
			{
       			// The Down animations wait 0.4 s. When gameController is inactive, the offsets and
       			// tag are snapped to their resting values instead.
       			StartCoroutine("RotaryPanelyDown", 0.4f);
				StartCoroutine("JoystickDown", 0.4f);
				// Started with an IEnumerator, not by name, so it cannot be stopped by name; it
				// ends itself once PanelStatus reads 1.
				StartCoroutine(ShortcutBarTagDown(0.4f));
			}
			else
			{
				RotaryPanel.relativeOffset = Vector2.zero;
				mJoystickAnchor.relativeOffset = Vector2.zero;
				
				ShortcutBarTag.localEulerAngles = Vector3.zero;
				ShortcutBarTag.localScale = new Vector3(32,32,1);
			}
		}
		
		void StopiTween()
		{
			if(Items!=null)
			{
				iTween.Stop(Items);
			}
		}
		
		IEnumerator ShortcutBarTagUp()
		{
			// Three phases, one step per frame: shrink by 1.4 from 32 to 25, rotate by -30 to
			// -180, then grow back to 32. The PanelStatus check still lets the current step run
			// before stopping.
			int ShortcutBarTagStat = 0;
			bool Move = true;
			while(Move)
			{
				if(PanelStatus == 0)
				{
					Move = false;
				}
				
				switch(ShortcutBarTagStat)
				{
					case 0:
						ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x - 1.4f,ShortcutBarTag.localScale.y - 1.4f,1);
						if(ShortcutBarTag.localScale.x<=25f)
						{
							ShortcutBarTag.localScale = new Vector3( 25f ,25f,1);
							ShortcutBarTagStat = 1;
						}
					break;
					
					case 1:
						ShortcutBarTag.localEulerAngles = new Vector3(0,0,ShortcutBarTag.localEulerAngles.z - 30f);
						// localEulerAngles reads back in 0..360, so starting from 0 the first step
						// reads 330. It then goes 300, 270, 240, 210, 180, which makes six steps
						// before it clamps to -180.
						if(ShortcutBarTag.localEulerAngles.z<=180)
						{
							ShortcutBarTag.localEulerAngles = new Vector3( 0,0,-180 );
							ShortcutBarTagStat = 2;
						}
					break;
					
					case 2:
						ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x + 1.4f,ShortcutBarTag.localScale.y + 1.4f,1);
						if(ShortcutBarTag.localScale.x>=32f)
						{
							ShortcutBarTag.localScale = new Vector3( 32f ,32f,1);
							Move = false;
						}
					break;
				}
				
				// Any value that is not a yield instruction resumes the coroutine next frame.
				yield return false;
			}
		}
		
		IEnumerator ShortcutBarTagDown(float WaitTime)
		{
			yield return new WaitForSeconds(WaitTime);
			
			int ShortcutBarTagStat = 0;
			bool Move = true;
			while(Move)
			{
				if(PanelStatus == 1)
				{
					Move = false;
				}
				
				switch(ShortcutBarTagStat)
				{
					case 0:
						ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x - 1.4f,ShortcutBarTag.localScale.y - 1.4f,1);
						if(ShortcutBarTag.localScale.x<=25f)
						{
							ShortcutBarTag.localScale = new Vector3( 25f ,25f,1);
							ShortcutBarTagStat = 1;
						}
					break;
					
					case 1:
						ShortcutBarTag.localEulerAngles = new Vector3(0,0,ShortcutBarTag.localEulerAngles.z - 30f);
						// Starting from 180, six steps of -30 reach 0, which passes the <=1 test
						// and is clamped.
						if(ShortcutBarTag.localEulerAngles.z<=1)
						{
							ShortcutBarTag.localEulerAngles = new Vector3( 0,0,0 );
							ShortcutBarTagStat = 2;
						}
					break;
					
					case 2:
						ShortcutBarTag.localScale = new Vector3(ShortcutBarTag.localScale.x + 1.4f,ShortcutBarTag.localScale.y + 1.4f,1);
						if(ShortcutBarTag.localScale.x>=32f)
						{
							ShortcutBarTag.localScale = new Vector3( 32f ,32f,1);
							Move = false;
						}
					break;
				}
				
				yield return false;
			}
		}
		IEnumerator RotaryPanelyUp()
		{
			bool Move = true;
			// Started while lowered, it snaps to 0 and exits. Otherwise it rises 0.017 per frame:
			// after 8 steps it reads 0.136, which is clamped to 0.13.
			if(PanelStatus == 0)
			{
				Move = false;
				RotaryPanel.relativeOffset = Vector2.zero;
			}
			while(Move)
			{
				RotaryPanel.relativeOffset = new Vector2(0,RotaryPanel.relativeOffset.y+0.017f);
				if(RotaryPanel.relativeOffset.y>0.13f)
				{
					RotaryPanel.relativeOffset = new Vector2(0,0.13f);
					Move = false;
				}
				
			yield return false;
			}
			
		}
		
		IEnumerator RotaryPanelyDown(float WaitTime)
		{
			yield return new WaitForSeconds(WaitTime);
			bool Move = true;
			// If the bar was raised during the 0.4 s wait, the offset snaps to 0.13 and the loop
			// never runs.
			if(PanelStatus == 1)
			{
				Move = false;
				RotaryPanel.relativeOffset = new Vector2(0,0.13f);
			}
			while(Move)
			{
				RotaryPanel.relativeOffset = new Vector2(0,RotaryPanel.relativeOffset.y-0.017f);
				if(RotaryPanel.relativeOffset.y<0f)
				{
					RotaryPanel.relativeOffset = Vector2.zero;
					Move = false;
				}
				
			yield return false;
			}
			
		}
		
		IEnumerator JoystickUp()
		{
			bool Move = true;
			// Unlike RotaryPanelyUp, this exits without snapping. Otherwise 7 steps reach 0.119,
			// which is clamped to 0.11.
			if(PanelStatus == 0)
			{
				Move = false;
			}
			while(Move)
			{
				mJoystickAnchor.relativeOffset = new Vector2(0,mJoystickAnchor.relativeOffset.y+0.017f);
				if(mJoystickAnchor.relativeOffset.y>0.11f)
				{
					mJoystickAnchor.relativeOffset = new Vector2(0,0.11f);
					Move = false;
				}
				
				yield return false;
			}
			
		}
		IEnumerator JoystickDown(float WaitTime)
		{
			yield return new WaitForSeconds(WaitTime);
			bool Move = true;
			if(PanelStatus == 1)
			{
				Move = false;
			}
			while(Move)
			{
				// Falls 0.017 per frame until below zero, then clamps to 0.
				mJoystickAnchor.relativeOffset = new Vector2(0,mJoystickAnchor.relativeOffset.y-0.017f);
				if(mJoystickAnchor.relativeOffset.y<0f)
				{
					mJoystickAnchor.relativeOffset = Vector2.zero;
					Move = false;
				}
				
				yield return false;
			}
			
		}
		
		void ClickSound()
		{
			// Plays Global's shared open/close sound; no state here is touched.
			Global.OpenCloseSound();
		}
}
