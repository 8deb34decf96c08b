/*
 * Fills one task row with its name, level requirement, progress, liveness value and completion
 * state, and keeps the row's link text so Goto can pass it to XmlDataParse.ParseLinkText. Start
 * must first have found XmlDataParse on the Game object; if it didn't, Goto does nothing.
 */
using UnityEngine;

public class HdItem : MonoBehaviour {
    public GameObject mFinishFlagButton;
    public UILabel mTaskNameLab;
    public UILabel mJinduLab;
    public UILabel mLivenessLab;
    public UILabel mTaskLevelLab; //任务等级
    public bool mFinishFlag;  //任务完成状态
    public XmlDataParse _xmlDataParse;
    public string mLinkText = string.Empty;
    void Start()
    {
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }
    void Update () {
    
    }

    //参数 任务名称  任务等级 任务进度  活跃值  链接文字  是否完成
    public void SetData(string task_name, string task_level, string task_process, string liveness, string link_text, bool finish_flag ) {
        int level=0;
        float offSetLength =0;
        // A task_level that isn't a number leaves level at 0, so the level label stays hidden.
        // With character level 30 and task_level "40", the label shows "(40级)".
        int.TryParse(task_level, out level);
        // Holds the label's visibility from before this call, so the name is moved only when that
        // visibility changes.
        bool levelShown = mTaskLevelLab.gameObject.activeSelf;
        if (Global.mInterClient.mMainCharacter.mLevel < level) {
            mTaskLevelLab.gameObject.SetActive(true);
            mTaskLevelLab.text = "(" + task_level + "级)";
        } else {
            mTaskLevelLab.gameObject.SetActive(false);
        }
        // The name moves 100 right when the level label comes on and back when it goes off, so a
        // row given data again keeps its place.
        if (mTaskLevelLab.gameObject.activeSelf != levelShown) { //判断级别图标是否开启
            offSetLength = levelShown ? -100 : 100;
        }
        mTaskNameLab.transform.localPosition = new Vector3(mTaskNameLab.transform.localPosition.x + offSetLength, mTaskNameLab.transform.localPosition.y, mTaskNameLab.transform.localPosition.z);
        mTaskNameLab.text = task_name;
        mJinduLab.text = task_process;
        mLivenessLab.text = liveness;
        mLinkText = link_text;
        mFinishFlag = finish_flag; //任务完成状态
        if (finish_flag) {
            mFinishFlagButton.SetActive(true);
        } else {
            mFinishFlagButton.SetActive(false);
        }
    }

    void Goto() {
        if (_xmlDataParse != null) {
            _xmlDataParse.ParseLinkText(mLinkText, string.Empty, false, 0);
        }
    }

}
