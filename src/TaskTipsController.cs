/*
 * Animates a hint pointer with iTween in one of two ways: endless one-way moves from the local
 * origin to an offset, or a ping-pong swing between its position and that offset. Disabling the
 * object stops the tween, and enabling it runs Start again.
 */
using UnityEngine;

/*任务提示*/

public class TaskTipsController : MonoBehaviour {
    public GameObject mTarget; //任务提示手指目标
    public float mOffsetX; //目标左右偏移
    public float mOffsetY; //目标上下偏移
    public float mOffsetZ; //目标前后偏移
    public bool mLoopMoveBack; //点击之后回到原来位置
    protected void Start() {
        if (mTarget != null) {
            // mLoopMoveBack selects the one-way loop; otherwise the swing takes 0.5 s each way.
            if (mLoopMoveBack) {  
                SetTargetMove(new Vector3(mOffsetX, mOffsetY, mOffsetZ));//循环移动到目标
            } else {//以某个速度往返间隔移动
                iTween.MoveTo(mTarget, iTween.Hash("position", new Vector3(mOffsetX, mOffsetY, mOffsetZ), "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
            }
        }
    }
    //移动手指到目标位置
    public void SetTargetMove(Vector3 position) {
        if (mTarget != null) {
            LoopMove(position);
        }
    }


    public void LoopMove(Vector3 position) {
        // Stopping first keeps only one tween on mTarget. The position is passed along as
        // oncompleteparams so MoveOver can repeat the same move.
        iTween.Stop(mTarget);
        iTween.MoveTo(mTarget, iTween.Hash("position", position, "time", 0.8f, "EaseType", iTween.EaseType.linear, "islocal", true, "oncomplete", "MoveOver", "oncompleteparams", position, "oncompletetarget", this.gameObject));
    }

    protected void MoveOver(Vector3 position) {
        mTarget.transform.localPosition = Vector3.zero;
        LoopMove(position);
    }

    /// <summary>
    /// Starts the tween again when the object is enabled again after OnDisable stopped it.
    /// </summary>
    protected void OnEnable() {
        Start();
    }

    protected void OnDisable() {
        if (mTarget != null) {
            iTween.Stop(mTarget);
        }
    }
}
