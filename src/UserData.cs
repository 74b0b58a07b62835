/*
 * Player progress and settings kept in public static fields. Save and Load walk every public
 * static field by reflection and store it in PlayerPrefs under the key "FieldName:index". Arrays
 * use one key per element and scalars use index 0. Load uses each field's current value as the
 * default, so the initializers act as defaults for missing keys. calcDistance and CalcRank turn a
 * course path and time into a rank from 0 to 8.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

public class UserData : MonoBehaviour {
    public static int _PlayTimes;
    /// <summary>
    /// Both arrays use ten slots per terrain, at terrain*10+course. Their lengths set how many keys
    /// are written and read.
    /// </summary>
    public static float[] StageBestTime = new float[100];
    public static int[] PlayCourseLog = new int[110];

    public static float _FirstPlayTime;

    public static float _RunDistance = 0;
    public static float _RuntotalDistance = 0;

    public static int _Launchtimes=0;

    public static int _isLowQuality=0;

    public static float sensor_x_sensibility=1;
    public static float sensor_y_sensibility=1;
    public static float sensor_y_Default_inclination=0;

    public static int UniqueId;
    public static string UserName=string.Empty;

    public static void Save() {
        Type tp = typeof(UserData);
        FieldInfo[] fi = tp.GetFields(BindingFlags.Static | BindingFlags.Public);

        foreach(FieldInfo record in fi ) {
            // For a static field the object argument is ignored.
            object value = record.GetValue(tp);

            // Only int and float elements are stored; for example, element 23 of PlayCourseLog
            // goes under "PlayCourseLog:23".
            if (value.GetType().IsArray)
            {
                int i = 0;
                foreach (object v in (Array)value)
                {
                    string key = record.Name + ":" + i++;
                    if (v.GetType() == typeof(int)) { PlayerPrefs.SetInt(key, (int)v); }
                    if (v.GetType() == typeof(float)) { PlayerPrefs.SetFloat(key, (float)v); }
                }
            }

            else {
                // Scalars are stored only when they are int, float or string; other types are
                // skipped.
                string key = record.Name + ":" + 0;
                if (value.GetType() == typeof(int)) { PlayerPrefs.SetInt(key, (int)value); }
                if (value.GetType() == typeof(float)) { PlayerPrefs.SetFloat(key, (float)value); }
                if (value.GetType() == typeof(string)) { PlayerPrefs.SetString(key, (string)value); }
            }

        }
    }


    public static void Load() {
        Debug.Log("Load:+value");
        Type tp = typeof(UserData);
        FieldInfo[] fi = tp.GetFields(BindingFlags.Static | BindingFlags.Public);

        foreach (FieldInfo record in fi)
        {
            object value = record.GetValue(tp);
            // Builds a new array of the same length from stored values, using the current elements
            // as defaults, and replaces the field. References held elsewhere to the old array do
            // not see the loaded values.
            if(value.GetType() == typeof(int[]))
            {
                var list = new List<int>();
                int n = 0;
                foreach (object v in (Array)value)
                {
                    string key = record.Name + ":" + n++;
                    if (v.GetType() == typeof(int))
                    {
                        list.Add(PlayerPrefs.GetInt(key, (int)v));
                    }
                }
                record.SetValue(typeof(UserData), list.ToArray());
            }

            if (value.GetType() == typeof(float[]))
            {
                var l_list = new List<float>();
                int f = 0;
                foreach (object fl in (Array)value)
                {
                    string key = record.Name + ":" + f++;
                    if (fl.GetType() == typeof(float))
                    {
                        l_list.Add(PlayerPrefs.GetFloat(key, (float)fl));
                    }
                }
                record.SetValue(typeof(UserData), l_list.ToArray());
            }

            if (value.GetType() == typeof(int))
            {
                string key = record.Name + ":" + 0;
                // A missing key keeps the field's current value, as the arrays do (strings load as
                // empty).
                int intval = PlayerPrefs.GetInt(key, (int)value);
                record.SetValue(typeof(UserData), intval);
                Debug.Log("Load:"+record.Name+":" + intval);
            }
            if (value.GetType() == typeof(float))
            {
                string key = record.Name + ":" + 0;
                float fvalue = PlayerPrefs.GetFloat(key, (float)value);
                record.SetValue(typeof(UserData), fvalue);
                Debug.Log("Load:" + record.Name + ":" + fvalue);
            }
            if (value.GetType() == typeof(string))
            {
                string key = record.Name + ":" + 0;
                string sValue = PlayerPrefs.GetString(key, string.Empty);
                record.SetValue(typeof(UserData), sValue);
                Debug.Log("Load:" + record.Name + ":" + sValue);
            }

        }
    }

    


    /// <summary>
    /// 走行距離の取得
    /// </summary>
    /// <returns>The distance.</returns>
    /// <param name="postPos">Post position.</param>
    public static float calcDistance(List<Vector2> postPos) {

        // Sums the lengths of the path's segments. Fewer than two points gives 0; for example
        // (0,0), (3,4), (3,10) gives 5 + 6 = 11.
        float dist= 0f;

        for (int i = 1; i < postPos.Count; i++){
            Vector2 prev = postPos[i - 1];
            Vector2 next = postPos[i];
            dist += Vector2.Distance(prev, next);
        }

        return dist;
    }






    /// <summary>
    /// The thresholds run from loosest to strictest, and each one that passes overwrites the rank,
    /// so the strictest one passed wins. For distance 100 and time 50, 50 is under 51 but not 47,
    /// so the rank is 6. A time of 0 means no record and gives 0.
    /// </summary>
    public static int CalcRank(float distance,float time) {
        Debug.Log("dist:" + distance + ": time:" + time);
        int rank = 1;

        if (time < distance * 1.8f) { rank = 1; }
        if (time < distance * 1.35f) { rank = 2; }
        if (time < distance * 0.91f) { rank = 3; }
        if (time < distance * 0.69f) { rank = 4; }
        if (time < distance * 0.59f) { rank = 5; }
        if (time < distance * 0.51f) { rank = 6; }
        if (time < distance * 0.47f) { rank = 7; }
        if (time < distance * 0.44f) { rank = 8; }
        if (time == 0) { rank = 0; }

        return rank;
    }
}
