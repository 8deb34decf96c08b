/*
 * Builds a scrollable task list from the task map held by the XmlDataParse component on the scene
 * object named "Game", and shows the selected task's description as HTML. Start hides the panel,
 * creates one row per task through GetTaskName, then reveals everything 0.1 s later in ShowPanel.
 * Selecting a row moves the marker, copies the task's description and name into this panel and
 * into the parse component's fields, and starts ShowButton. ShowButton waits 0.2 s and then
 * decides whether the go button appears. Closing the panel, following a link and going to a task
 * all post QUITTASKPANEL through the "uiToui" message on Global.mUIReceive.
 */
using UnityEngine;
using System.Collections;

public class TaskController : MonoBehaviour
{	
	public XmlDataParse  	_xmlDataParse;
	public GameObject		mNameTask;
	public GameObject		mTitleText;
	public GameObject		mNoTaskTips;
	public UILabel			mNmaeLabel;
	public NGUIHTML			mHtml;
	public GameObject		mTaskList;
	public GameObject		mTaskDescribeList;
	public GameObject		mTaskSelected;
	public GameObject		mGetTaskButton;
	public GameObject		mTaskTipsUp;		// 红袖添香的任务圆部分。
	
	public NGUIDemo			mNguiDemo;
	public UIPanel			mUIPanel;
	public GameObject		mLine;
	void Start()
	{
		mTaskList.SetActive(false);
		mTaskSelected.SetActive(false);
		mTaskList.SetActive(false);
		mGetTaskButton.SetActive(false);
		mLine.SetActive(false);
		
		_xmlDataParse 	= GameObject.Find("Game").GetComponent<XmlDataParse>();
		mHtml 			= mTaskDescribeList.GetComponent<NGUIHTML>();
		
		if(mHtml!=null)
		{
			mHtml.maxLineWidth = 500;
		}
		
		mNguiDemo = mTaskDescribeList.GetComponent<NGUIDemo>();
		
		if(mNguiDemo!=null)
		{
			mNguiDemo.mTarget = gameObject;
		}
		
		GetTaskName();
		
		mGetTaskButton.SetActive(false);
		
		// Invoked by method name, so renaming ShowPanel stops the call without any compile error.
		Invoke("ShowPanel",0.1f);
		
	}
	void Update()
	{
		
	}
	private void ShowPanel()
	{
		mTaskList.SetActive(true);
		mTaskSelected.SetActive(true);
		mTaskList.SetActive(true);
		mLine.SetActive(true);

		mNoTaskTips.SetActive(false);
		
		if(_xmlDataParse.mTaskCount == 0)
		{
			mGetTaskButton.SetActive(false);
			mTaskSelected.SetActive(false);
			mTitleText.SetActive(false);
			mNoTaskTips.SetActive(true);
		}
	}

	public void CloseTask()
	{
		InterSource.Msgparam _msgparam = new InterSource.Msgparam();
		_msgparam.msgType = UIMsgType.QUITTASKPANEL;
		
		Global.mUIReceive.SendMessage("uiToui", _msgparam);
	}

	public void GetTaskName()
	{
		int _taskCount = 0;
		string _name = string.Empty;
		GameObject firstSprite = null;
		bool _isOk = false;

		foreach (TaskData td in _xmlDataParse.mTaskMap.Values)
		{
			GameObject nameTask = (GameObject)Instantiate(mNameTask);
			UIDragPanelContents _uiContents = nameTask.GetComponent<UIDragPanelContents>();
			
			if( _uiContents!=null)
			{
				_uiContents.draggablePanel = mTaskList.GetComponent<UIDraggablePanel>();
			}
			
			nameTask.transform.parent = mTaskList.transform;
			
			// Rows are 75 units apart, starting at -19: index 0 sits at y -19 and index 2 at -169.
			nameTask.transform.localPosition = new Vector3(0,-19-75*_taskCount,-2);
			nameTask.transform.localScale = new Vector3(1,1,1);
			Task _task = nameTask.GetComponent<Task>();

			if(_task!=null)
			{
				_task.SetTaskData(td.mDesp,td.mName,td.mTaskID,
					td.mState,td.mParam_1,td.mParam_2,td.mParam_3,td.mParam_4);

				_task.mNameLabel.text = td.mName;

			}
			
			UIButtonMessage _uimsg = nameTask.GetComponent<UIButtonMessage>();
			
			if(_uimsg!=null)
			{
				_uimsg.target = gameObject;
			}

			// While isXytips is set, the row named by the fixed literal is selected and the flag
			// is cleared, so this branch selects at most once per setting of the flag. Otherwise
			// the row whose name equals the current left label text is selected, and a later match
			// in the same loop overwrites an earlier one.
			if (_xmlDataParse.isXytips)
			{
				if(_task.mName == "降妖除魔")
				{
					 _name = _task.mName;
					 
					 mTaskTipsUp.SetActive(true);
					 
					 mHtml.html = _xmlDataParse.mTaskHtml = _xmlDataParse.mCurTaskHtml.html = _task.mDesp;
					 mNmaeLabel.text  = _xmlDataParse.mLeftTaskLabel.text = _xmlDataParse.mTaskName = _task.mName;
					 // The marker sits 13 units above its row, so for the row at -169 it goes to y
					 // -156.
					 mTaskSelected.transform.localPosition = new Vector3(-2,nameTask.transform.localPosition.y+13,-1);
					 _xmlDataParse.isXytips = false;
					 _isOk = true;
				}
				
				
			}
			else
			{
				if(td.mName == _xmlDataParse.mLeftTaskLabel.text)
				{
					 _name = _task.mName;
					 
					 mHtml.html = _xmlDataParse.mTaskHtml = _xmlDataParse.mCurTaskHtml.html = td.mDesp;
					 mNmaeLabel.text  = _xmlDataParse.mLeftTaskLabel.text = _xmlDataParse.mTaskName = td.mName;
					 mTaskSelected.transform.localPosition = new Vector3(-2,nameTask.transform.localPosition.y+13,-1);
					 _isOk = true;
				}
				
				
				
			}
			
			
			if(_taskCount == 0)
			{
				firstSprite = nameTask;
			}
			
			_taskCount++;
		}
		// When no row matched, the first row is selected through the same method a click uses.
		if(!_isOk && firstSprite != null)
		{
			_name = firstSprite.GetComponent<Task>().mName;
			onBtnDemoClicked(firstSprite);
		}
		
		
		UIDraggablePanel _draggablePanle = mTaskList.GetComponent<UIDraggablePanel>();
		
		
		// Dragging is enabled only with six or more rows; with five rows the last one ends at y
		// -319.
		if(_taskCount<=5)
		{
			_draggablePanle.enabled = false;
			
		}else{
			_draggablePanle.enabled = true;
		}
		StartCoroutine(ShowButton(_name));
	}
	public void GotoGetTask()
	{
		InterSource.Msgparam _msgparam = new InterSource.Msgparam();
		_msgparam.msgType = UIMsgType.QUITTASKPANEL;
		Global.mUIReceive.SendMessage("uiToui", _msgparam);
		// Flying is chosen only when a client exists, the level is 10 or higher and VIPTIME is
		// above zero.
		if( Global.mInterClient != null && Global.mInterClient.mMainCharacter.mLevel >= 10 && UIMsgReceive.VIPTIME > 0)
		{
			FlyToTask();
		}
		else
		{
			_xmlDataParse.StartToGetTask();
		}
		
		
		
	}
	/// <summary>
	/// Destroy takes effect at the end of the frame, so the old rows still exist while GetTaskName
	/// adds the new ones from index 0.
	/// </summary>
	public void UpdateTaskUI()
	{
		foreach(Transform child in mTaskList.transform)
		{
			if(child.name != "0_TaskSelected")
			{
				Destroy(child.gameObject);
			}
				
		}
		
	
		GetTaskName();
	}
	
	public void OtherClick()
	{
		
		InterSource.Msgparam _msgparam = new InterSource.Msgparam();
		_msgparam.msgType = UIMsgType.CHANGEUIDEPTH;
		_msgparam.param = gameObject;
		
		
		Global.mUIReceive.SendMessage("uiToui", _msgparam);
		 
	}
	
	public void onBtnDemoClicked (GameObject sender)
	{
		// NGUI reads clipRange as a center of 275,-120 and a size of 580 by 280.
		mUIPanel.transform.localPosition = new Vector3(-25,-39,-2);
		mUIPanel.clipRange = new Vector4(275, -120, 580, 280);
		Task _task = sender.GetComponent<Task>();
		if(_task!=null)
		{
		  if(mHtml!=null)
		  {
			 
			
			 if(mTaskTipsUp.activeSelf)
			 {
			 	if(_task.mName !=  "降妖除魔")
			 	{
					mTaskTipsUp.SetActive(false);
				}
			 }	
			
			 
			 mHtml.html = _xmlDataParse.mTaskHtml = _task.mDesp;
			
			
			 NGUIHTML _html = _xmlDataParse.taskBar.GetComponent<NGUIHTML>();
			 
			_html.html = _task.mDesp;
			
			
			 _xmlDataParse.mLeftTaskLabel.text  = mNmaeLabel.text = _task.mName;
			 
			 mTaskSelected.transform.localPosition = new Vector3(-2,sender.transform.localPosition.y+13,-1);
			 
			 
			 StartCoroutine(ShowButton(_task.mName));
			 
			 
		  }
		}
	}
	
	
	/// <summary>
	/// 显示前往按钮协成
	/// </summary>
	private IEnumerator ShowButton(string task_name)
	{
		 yield return new WaitForSeconds(0.2f);
		 
		 // The button shows only when at least one direct child of the description list has
		 // NGUILinkText, and each such child is reactivated.
		 bool showflag = false;
		 
		 foreach(Transform child in mTaskDescribeList.transform)
		 {
			NGUILinkText links = child.gameObject.GetComponent<NGUILinkText>();
			
			if(links!=null)
			{
				links.gameObject.SetActive(true);
				showflag = true;
			}
		 }
		 
		 mGetTaskButton.SetActive(showflag);
		 
		 // A name containing either literal keeps the button hidden, whatever the link check
		 // found.
		 if(task_name.Contains("每日玩法") || task_name.Contains("武器栏强化"))
		 {
		 	 mGetTaskButton.SetActive(false);
		 }
	}
	
	public void onLinkClicked (GameObject sender)
	{
		
		InterSource.Msgparam _msgparam = new InterSource.Msgparam();
		_msgparam.msgType = UIMsgType.QUITTASKPANEL;
		Global.mUIReceive.SendMessage("uiToui", _msgparam);
		
	  NGUILinkText _nguiLinkText = sender.GetComponent<NGUILinkText>();
		
	  if(_nguiLinkText!=null)
	  {
		_xmlDataParse.GotoTheTarget(_nguiLinkText.linkText);
	   }
	}
	/// <summary>
	/// 飞行任务
	/// </summary>
	private void FlyToTask()
	{
		InterSource.Msgparam _msgparam = new InterSource.Msgparam();
		_msgparam.msgType = UIMsgType.QUITTASKPANEL;
		Global.mUIReceive.SendMessage("uiToui", _msgparam);
		
		_xmlDataParse.mFlyButtonState = 0;
		
		_xmlDataParse.Click_FlyButton();
	}
	
	
	
	private void PlaySound()
	{
		Global.OpenCloseSound();
	}
}
