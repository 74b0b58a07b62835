/*
 * Keeps a stack of UI page objects and slides them horizontally as pages are opened and closed.
 * PushnewPage puts a page on top and slides it in while the previous top slides out. backPage pops
 * the top page and plays the slide in reverse; when only one page is left it hides `self` and
 * shows `top` instead. backTopFast empties the stack with no animation. `overlay` is shown for the
 * length of each slide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Backbutton : MonoBehaviour {
    public GameObject self;
    public GameObject top;
    public GameObject overlay;
    public Stack<GameObject> PageStack = new Stack<GameObject>();
    

	public void PushnewPage(GameObject obj){
        GameObject outob=null;

        if (PageStack.Count != 0) {
            outob = PageStack.Peek();
        }

        PageStack.Push(obj);
        obj.SetActive(true);
        PageSwapAnim(outob,obj);
        
    }

    public void backPage(){
        if (PageStack.Count == 1)
        {
            top.SetActive(true);
            self.gameObject.SetActive(false);
            PageStack.Pop();
            return;
        }

        // C# evaluates arguments left to right, so Pop runs first: the removed page slides out and
        // the new top slides in. With reverse, r is -1, so the incoming page starts on the right
        // and the outgoing one leaves to the left.
        PageSwapAnim(PageStack.Pop(),PageStack.Peek(),true);
    }

    public void backTopFast(){

        var count = PageStack.Count;
        // Pages above the bottom one are deactivated on the way down. The bottom page is only
        // popped, and `self` is hidden around it. An empty stack skips the loop.
        for(var i = count; i>0;i--){
            if (i == 1)
            {
                top.SetActive(true);
                self.gameObject.SetActive(false);
                PageStack.Pop();
                return;
            }
            
            PageStack.Pop().SetActive(false);

        }

    }


    private void PageSwapAnim(GameObject outob, GameObject inob, bool reverse=false)
    {
        overlay.SetActive(true);

        int r = 1;
        if (reverse) { r = -1; }

        // The extra 30% starts and ends pages fully off screen; on a 1000 px wide screen the
        // offset is 1300.
        float xw = Screen.width* 1.3f;

        inob.GetComponent<RectTransform>().localPosition = new Vector2(-xw * r, inob.GetComponent<RectTransform>().localPosition.y);
        inob.SetActive(true);
        inob.GetComponent<RectTransform>().MoveTo(
            new Vector2(0f, 0f), 0.5f, 0f, iTween.EaseType.easeInSine,
            () => { overlay.SetActive(false); });
        if (outob != null) {
            // The outgoing page's callback deactivates the page and resets its anchoredPosition to
            // zero, so it is centred the next time it is shown.
            outob.GetComponent<RectTransform>().MoveTo(
                new Vector2(xw*r, 0f), 0.5f, 0f, iTween.EaseType.easeInSine,
                () => { overlay.SetActive(false); outob.SetActive(false); outob.GetComponent<RectTransform>().anchoredPosition=new Vector2(0f,0f); });


        }

    }


}
