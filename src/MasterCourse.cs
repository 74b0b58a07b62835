/*
 * Course asset data: a terrain number, course names, and, per course, a difficulty value and its
 * list of post positions.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[CreateAssetMenu(menuName = "MyGame/Create Cource", fileName = "MasterCourse")]
public class MasterCourse : ScriptableObject
{
    public int TerrainNo;
    public int CourceNum;
    public string[] Coursename;
    [SerializeField] public List<posList> CorsePostLis = new List<posList>();

}
[Serializable]
public class posList
{
    public int hard;
    public List<Vector2> postPos = new List<Vector2>();
}
