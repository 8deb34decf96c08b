/*
 * Only holds a label reference set in the inspector; no behaviour.
 */
using UnityEngine;

public class ZengSong : MonoBehaviour
{
    public UILabel yuanbao;

}
