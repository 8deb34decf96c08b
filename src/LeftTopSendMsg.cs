/*
 * Relays NGUI click or press events on its object to Target through Unity SendMessage, calling
 * FunctionName with the object's name, the object itself or SendNumber, depending on sendMode.
 * trigger decides which single event fires it.
 */
using UnityEngine;

public class LeftTopSendMsg : MonoBehaviour {
    public enum SendMode {
        Number,
        Name,
        gameObject,
    }
    public enum Trigger {
        OnClick,
        OnPressUp,
        OnPressDown,
    }
    public GameObject Target;
    public SendMode sendMode = SendMode.Number; //发送值类型 数值，名字，游戏物体
    public float SendNumber;
    public string FunctionName = string.Empty; //发送的方法名
    public Trigger trigger = Trigger.OnClick; //触发条件
    void Start()
    {
    }
    void Update()
    { 
    }

    void  OnClick() {
        // Ignored unless trigger is OnClick, so one button never sends on both click and press.
        if (trigger != Trigger.OnClick) return;
        if (sendMode == SendMode.Name) {
            Target.SendMessage(FunctionName, gameObject.name);
        } else if (sendMode == SendMode.gameObject) {
            Target.SendMessage(FunctionName, gameObject);
        } else if (sendMode == SendMode.Number) {
            Target.SendMessage(FunctionName, SendNumber);
        }
    }

    void OnPress(bool isDown) {
        // OnPressUp sends on release (isDown false) and OnPressDown on press. With SendMessage's
        // default options, Unity logs an error if no component on Target has FunctionName.
        if (trigger != Trigger.OnPressUp && trigger != Trigger.OnPressDown) return;
        if (trigger == Trigger.OnPressUp && !isDown) {
            if (sendMode == SendMode.Name) {
                Target.SendMessage(FunctionName, gameObject.name);
            } else if (sendMode == SendMode.gameObject) {
                Target.SendMessage(FunctionName, gameObject);
            } else if (sendMode == SendMode.Number) {
                Target.SendMessage(FunctionName, SendNumber);
            }
        } else if (trigger == Trigger.OnPressDown && isDown) {
            if (sendMode == SendMode.Name) {
                Target.SendMessage(FunctionName, gameObject.name);
            } else if (sendMode == SendMode.gameObject) {
                Target.SendMessage(FunctionName, gameObject);
            } else if (sendMode == SendMode.Number) {
                Target.SendMessage(FunctionName, SendNumber);
            }
        }
    }
}
