/*
 * State for one run: position, timer, course and terrain ids, the next post number (starting at 1)
 * and a stop time (starting at 4).
 */
using UnityEngine;

public class RealTimeData
{
    public int x;
    public int y;
    public pTimer playtime;
    public int courceid;
    public int terrainid;
    public int nextpostNo=1;
    public float stoptime = 4f;

    public RealTimeData(int c, int t)
    {
        playtime = new pTimer();
        courceid = c;
        terrainid = t;
    }
}
