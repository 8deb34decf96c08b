/*
 * On start, fixes the attached scroll bar's bar size, sets its Velvovan_IsChange flag and scales
 * its foreground.
 */
using UnityEngine;

public class JYScroll : MonoBehaviour
{
    UIScrollBar Scroll = null;//滚动条
    // Use this for initialization
    void Start ()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.1071f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foreground.transform.localScale = new Vector3(60f, 60f, 1f);
    }
}
