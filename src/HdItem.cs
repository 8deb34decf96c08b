using UnityEngine;
using InterMsg;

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
        // Found by the object name "Game". Goto does nothing until this has been set.
        _xmlDataParse = GameObject.Find("Game").GetComponent<XmlDataParse>();
    }
    void Update () {
    
    }

    //参数 任务名称  任务等级 任务进度  活跃值  链接文字  是否完成
    public void SetData(string task_name, string task_level, string task_process, string liveness, string link_text, bool finish_flag ) {
        int level=0;
        float offSetLength =0;
        // If parsing fails, level stays 0, so the level label is never switched on here.
        int.TryParse(task_level, out level);
        if (((InterGhost)Global.mInterClient.mMainCharacter).mLevel < level) {
            mTaskLevelLab.gameObject.SetActive(true);
            mTaskLevelLab.text = "(" + task_level + "级)";
        }
        // Checks the label's own active state, so a label left on from an earlier call still
        // causes the shift.
        if (mTaskLevelLab.gameObject.activeSelf) { //判断级别图标是否开启
            offSetLength = 100;
        }
        // The shift is relative to the current position, so it adds up on every call while the
        // label is shown.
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
            // Hands the stored link text to the parser. Rows that were never given data pass an
            // empty string.
            _xmlDataParse.ParseLinkText(mLinkText, string.Empty, false, 0);
        }
    }

}
