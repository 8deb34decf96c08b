/*
 * A virtual joystick that turns drags of its knob (Target) into eight movement directions for the
 * controlled character. OnPress(true) clears automatic modes in DisplayMap and XmlDataParse, moves
 * the joystick under the touch and enlarges the ring. OnDrag keeps Target under the finger, within
 * radius. While dragging, Update turns Target's offset into a direction every frame and sends
 * MSG_CHARACTER_ACTION through sendMsg. OnPress(false) sends direction -1, springs Target back,
 * restores the rest position and sends MSG_CHARACTER_MOVE. The ring's scale, 180 when pressed and
 * 153 when released, doubles as the pressed state.
 */
using InterMsg;

using UnityEngine;

public class UIJoystick : MonoBehaviour 
{
    public Transform Target;
    public float radius;
    public GameObject JoystickRing;
    public UISprite joystickSprite;
    
    /// <summary>
    /// Set by OnDrag and cleared on release; Update sends directions only while it is true.
    /// </summary>
    private bool isDrag=false;
    /// <summary>
    /// While false, the next Update records the current local position as the rest position
    /// restored on release. GamePanelController clears it after moving the joystick.
    /// </summary>
    public bool isAnchorTran = false;

    private Transform MyTransform;
    private Vector3 MyPos;
    public Transform mTargetItem;
    /// <summary>
    /// One Msgparam is reused for direction, stop and move messages, so the stop sent in
    /// OnPress(false) keeps the msgType from its last use.
    /// </summary>
    InterSource.Msgparam param = new InterSource.Msgparam();

    private int angle_Num;

    public GameMsgReceive _GameMsgReceive;
    public UIMsgReceive _UIMsgReceive;
    void Update()
    {
        if (!isAnchorTran)
        {
            MyTransform = this.gameObject.transform;
            MyPos = MyTransform.localPosition;
            isAnchorTran = true;
        }
        // A ring scale above 175 means the joystick is still pressed; if no touches remain, the
        // press is ended here.
        if (Input.touchCount < 1 && JoystickRing.transform.localScale.x > 175)
        {
            OnPress(false);
            return;
        }
        if (isDrag)
        {
            // Atan2 gives -180..180 degrees, so the doubled value lies in -360..360. When y >= 0
            // the value is never positive (at y == 0, -y is -0 and the knob straight right gives
            // -360) and is remapped to 720 - |value|, so the result always lies in 0..720. Each
            // 90-unit band below is one 45-degree sector. For example, Target at (0, -10) gives
            // Atan2(10, 0) = 90, then 180, which falls in LEFT.
            angle_Num = (int)(Mathf.Atan2(-Target.localPosition.y, -Target.localPosition.x) * 180 / Mathf.PI) * 2;
            if (Target.localPosition.y >= 0)
            {
                angle_Num = 360 - Mathf.Abs(angle_Num) + 360;
            }
            param.msgType = (int)MsgType.MSG_CHARACTER_ACTION;
            // The RIGHT band wraps around, covering above 675 up to 720 and from 0 up to 45.
            if (angle_Num > 675 || angle_Num <= 45)
            {
                param.msgDirection = (int)DirType.RIGHT;
                sendMsg();
            }
            if (angle_Num > 45 && angle_Num <= 135)
            {
                param.msgDirection = (int)DirType.DOWN;
                sendMsg();
            }
            if (angle_Num > 135 && angle_Num <= 225)
            {
                param.msgDirection = (int)DirType.LEFT;
                sendMsg();
            }
            if (angle_Num > 225 && angle_Num <= 315)
            {
                param.msgDirection = (int)DirType.UP;
                sendMsg();
            }
            if (angle_Num > 315 && angle_Num <= 405)
            {
                param.msgDirection = (int)DirType.UP_RIGHT;
                sendMsg();
            }
            if (angle_Num > 405 && angle_Num <= 495)
            {
                param.msgDirection = (int)DirType.RIGHT_DOWN;
                sendMsg();
            }
            if (angle_Num > 495 && angle_Num <= 585)
            {
                param.msgDirection = (int)DirType.DOWN_LEFT;
                sendMsg();
            }
            if (angle_Num > 585 && angle_Num <= 675)
            {
                param.msgDirection = (int)DirType.LEFT_UP;
                sendMsg();
            }
        }
    }

    private void sendMsg()
    {
        // Nothing is sent without a target, or while the target is petrified; this includes the
        // stop sent on release.
        if (DisplayMap.mTarget != null && !DisplayMap.mTarget.mPetrifaction)
        {
            _GameMsgReceive.SendMessage("uiTogame", param);
        }
    }

    /// <summary>
    /// Each drag event destroys every child of mTargetItem and moves Target to the last touch
    /// point, found from the UI camera's ray origin at z 0.
    /// </summary>
    void OnDrag()
    {
        isDrag = true;

        foreach (Transform t in mTargetItem)
        {
            Destroy(t.gameObject);
        }
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        Vector3 point = ray.origin;
        point.z = 0;
        Target.position = point;

        float magnitude = Target.localPosition.magnitude;
        if (magnitude > radius)
        {
            // Clamps the knob to radius. Example: radius 60 and local (80, 60), magnitude 100,
            // scale by 0.6 to (48, 36).
            Target.localPosition *= radius / magnitude;
        }
    }

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            // These assignments hand control back to manual input.
            DisplayMap.mIsOutHookPoint = false;
            iTween.Stop(Target.gameObject);
            if (DisplayMap.mTarget != null)
            {
                DisplayMap.mTarget.StopMove();
            }
            //取消自动
            DisplayMap.mAutoFightState = 0;
            DisplayMap.mIsDoingTask = false;
            DisplayMap.mIsCrossAuto = false;
            XmlDataParse.PointerStatus = false;
            XmlDataParse.JoystickDown = true;
            XmlDataParse.BeginPickUp = false;
            XmlDataParse.mIsGetTask = false;
            DisplayMap.mIsPickUpItem = 0;

            // Moves the whole joystick under the touch, which is why release restores MyPos.
            location();
            JoystickRing.transform.localScale = new Vector3(180, 180, 1);

            // A local Msgparam is used here, so the shared param field is left unchanged.
            InterSource.Msgparam param = new InterSource.Msgparam();
            param.msgType = (int)MsgType.MSG_BUBBLE;
            param.msgDirection = 1;
            _UIMsgReceive.SendMessage("uiToui",param);
        }
        else
        {
            
            param.msgDirection = -1;
            sendMsg();
            XmlDataParse.JoystickDown = false;
            JoystickRing.transform.localScale = new Vector3(153, 153, 1);

            isDrag = false;
            // Target is first set to zero, then tweened to zero with easeOutBack. On completion,
            // iTween calls OnDisable, which stops Target's tweens.
            Target.localPosition = Vector3.zero;
            iTween.MoveTo(Target.gameObject, iTween.Hash(
                "position", Vector3.zero,
                "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack,
                "islocal", true, "oncompleteTarget", this.gameObject, "oncomplete", "OnDisable"));
            MyTransform.localPosition = MyPos;

            // Sent directly rather than through sendMsg, so it goes out even without a target or
            // while the target is petrified.
            param.msgType = (int)MsgType.MSG_CHARACTER_MOVE;
            _GameMsgReceive.SendMessage("uiTogame", param);
        }
    }
    private void location()
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastTouchPosition);
        Vector3 point = ray.origin;
        point.z = 0;
        MyTransform.position = point;
        JoystickRing.transform.localScale = new Vector3(180, 180, 1);
    }

    /// <summary>
    /// Called by the tween's oncomplete and also by Unity when the component is disabled; the null
    /// check covers a missing Target.
    /// </summary>
    void OnDisable()
    {
        if (Target != null)
        {
            iTween.Stop(Target.gameObject);
        }
    }
    
    
}
