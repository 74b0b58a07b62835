/*
 * Accumulates elapsed seconds in time while counting is on. Another script must call timeUpdate
 * every frame, since this is not Unity's Update.
 */
using UnityEngine;

public class pTimer : MonoBehaviour
{
    public float time;//カウントする時間
    private bool isCount;//カウントする？
    private int count;//カウント回数をカウントするため変数宣言
    public void timeUpdate()
    {
        if (isCount == true)
        {
            this.time += Time.deltaTime;
        }
    }
    public void countStart()
    {
        isCount = true;
    }
    public void countStop()
    {
        isCount = false;
        // Stopping leaves time untouched; only countReset sets it back to zero.
        count = 0;
    }
    public void countReset()
    {
        time = 0;
    }
}
