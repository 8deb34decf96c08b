/*
 * At start, sets up this object's UIScrollBar: bar size one eighth, Velvovan_IsChange set,
 * foreground scaled to 60.
 */
using UnityEngine;

public class EveryDayScroll : MonoBehaviour
{
    private UIScrollBar Scroll;
    void Start()
    {
        Scroll = GetComponent<UIScrollBar>();
        Scroll.barSize = 0.125f;
        Scroll.Velvovan_IsChange = true;
        Scroll.foreground.transform.localScale = new Vector3(60, 60, 1);
    }
}
