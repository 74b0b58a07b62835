/*
 * Plain helper class that builds a clickable list by cloning a template element num times under
 * the template's own parent. Each clone gets its index in ButtonMgr.id, and its click stores that
 * index in selectid and then runs the caller's action, which reads selectid. The fill methods then
 * write texts, colours and ranks to the clones by index. RemoveContentList destroys every sibling
 * after the first child, so the template must be the parent's first child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollContentMgr {

    UnityAction action;

    public int selectid;
    Transform parentobj;

    List<GameObject> elObj;


    public void GenerateContentList(GameObject originalElement, int num, UnityAction actionfunc,bool isNewPop) {

        // Only the delegate is kept; isNewPop does not affect how the list is built.
        action = ()=>{actionfunc();};

        parentobj = originalElement.transform.parent;
        elObj = new List<GameObject>();
        for (var i = 0; i < num; i++){
            var obj= Object.Instantiate(originalElement, originalElement.transform.parent) as GameObject;
            obj.SetActive(true);
            obj.GetComponent<ButtonMgr>().id = i;
            // The id is read from the clone's own ButtonMgr at click time, so each button reports
            // its own index.
            obj.GetComponent<Button>().onClick.AddListener(()=> { click(obj.GetComponent<ButtonMgr>().id); });
            elObj.Add(obj);
        }

    }

    /// <summary>
    /// Each item becomes a string by concatenation, for example the float 123 becomes "123".
    /// textarray needs at least as many items as there are clones; any extra items are ignored.
    /// </summary>
    public void SetTextToObj<T>(List<T> textarray,int childNo) {


        List<string> strl = new List<string>();
        for (var i = 0; i < textarray.Count; i++){
            strl.Add("" + textarray[i]);
        }






        for (var i = 0; i < elObj.Count; i++) {

            elObj[i].GetComponent<Transform>().GetChild(childNo).GetComponent<Text>().text = strl[i];

        }
    }

    /// <summary>
    /// Recolours clones from index lb to the end, so a later call with a higher lb overrides part
    /// of an earlier one.
    /// </summary>
    public void SetColor(Color color,int lb){
        for(var i=lb;i<elObj.Count;i++){
            
            elObj[i].GetComponent<Image>().color = color;
        }
    }

    /// <summary>
    /// Maps 0 to "-" and 1 to 8 to F, E, D, C, B, A, S and X, then applies the gradient asset
    /// "TextMeshColor/Color" plus the number to child 3. For example, 7 gives "S" with Color7. A
    /// value outside 0 to 8 adds no string, so later entries shift.
    /// </summary>
    public void SetRank(List<int> textarray) {


        List<string> strl = new List<string>();
        for (var i = 0; i < textarray.Count; i++)
        {
            if (textarray[i] == 0) {strl.Add("-");}
            if (textarray[i] == 1) { strl.Add("F"); }
            if (textarray[i] == 2) { strl.Add("E"); }
            if (textarray[i] == 3) { strl.Add("D"); }
            if (textarray[i] == 4) { strl.Add("C"); }
            if (textarray[i] == 5) { strl.Add("B"); }
            if (textarray[i] == 6) { strl.Add("A"); }
            if (textarray[i] == 7) { strl.Add("S"); }
            if (textarray[i] == 8) { strl.Add("X"); }
        }




        for (var i = 0; i < elObj.Count; i++) {

            elObj[i].GetComponent<Transform>().GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().text = strl[i];
            elObj[i].GetComponent<Transform>().GetChild(3).GetComponent<TMPro.TextMeshProUGUI>().colorGradientPreset= Resources.Load("TextMeshColor/Color" + textarray[i]) as TMPro.TMP_ColorGradient;

        }
    }




    public void RemoveContentList() {

        if (parentobj == null)
        {
            return;
        }
        if (parentobj.GetChildCount() <= 1)
        {
            return;
        }

        // Index 0, the template, is kept. Object.Destroy takes effect at the end of the frame, so
        // the child count does not shrink during this loop.
        for (var i = 1; i < parentobj.GetChildCount(); i++){
            

            Object.Destroy(parentobj.GetChild(i).gameObject);


        }

    }








    public void click(int i) {
        selectid = i;
        action();
    }














}
