/*
 * Terrain asset holding a contour interval, a count and a list of names.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "MyGame/Create ParameterTable", fileName = "MasterTerrain")]
public class MasterTerrain : ScriptableObject
{
    public int ContourInterval;
    public int Count;
    public List<string> Name;
}
