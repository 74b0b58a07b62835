/*
 * Stage start point and post count; the post list is the caller's list, kept by reference.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageData
{
    public int startx;
    public int starty;
    public List<Vector2> pos;
    public int postnum;  

    public StageData(List<Vector2> postpos)
    {
        pos = postpos;
    }   
}
