/*
 * Loads the terrain master asset from Resources, then one course asset per terrain entry, and
 * exposes both through the static instance that init sets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Master
{
		public static Master ist;
		public static int TerrainCount = 3;

		public void init (Master obj)
		{
				ist = obj;
				LoadData();
			
		}

		private void LoadData ()
		{
        TerrainData = Resources.Load<MasterTerrain> ("Master/MasterTerrain");
        TerrainCount = TerrainData.Count;

		    for (int i = 0; i < TerrainData.Count; i++) {
		        LoadCourseData(i);
		    }
		}

		private void LoadCourseData (int i)
		{

		    // Paths run Master/MasterCourse0, 1 and so on, and each call appends, so the list
		    // follows terrain order.
		    CourseData.Add (Resources.Load<MasterCourse> ("Master/MasterCourse" + i));
		}


		public MasterTerrain TerrainData;
		public List<MasterCourse> CourseData = new List<MasterCourse> ();
	
}
