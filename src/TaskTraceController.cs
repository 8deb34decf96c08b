/*
 * Swings mIndicate between its local position and (0, 78, 0), 0.5 s each way, and stops the tween
 * when disabled.
 */
using UnityEngine;

public class TaskTraceController : MonoBehaviour
{
    public GameObject mIndicate;
    protected void Start()
    {
        iTween.MoveTo(mIndicate, iTween.Hash("position", new Vector3(0, 78, 0), "time", 0.5f, "EaseType", iTween.EaseType.linear, "loopType", iTween.LoopType.pingPong,"islocal",true));
    }

    protected void OnDisable()
    {
        if (mIndicate != null)
        { 
            iTween.Stop(mIndicate);
        }
    }
}
