/*
 * Holds a step counter, its previous value, a message window object and a play flag.
 */
using UnityEngine.UI;

using UnityEngine;
public class chutrialMgr
{
    public long chutrialStep;
    public GameObject messagewin;
    public long  befchutrialStep;
    public bool isPlay;


}
