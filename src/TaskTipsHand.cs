/*
 * Swings mHandPoint between its local position and (-140, 0, 0), 0.7 s each way, and stops the
 * tween when disabled.
 */
using UnityEngine;

public class TaskTipsHand : MonoBehaviour {
    public GameObject mHandPoint;

    // Use this for initialization
    void Start() {
        iTween.MoveTo(mHandPoint, iTween.Hash("position", new Vector3(-140, 0, 0), "time", 0.7f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong, "islocal", true));
    }

    void OnDisable() {
        if (mHandPoint != null) {
            iTween.Stop(mHandPoint);
        }
    }
}
