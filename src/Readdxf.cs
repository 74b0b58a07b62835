/*
 * Parses a DXF text asset into polylines and points and reads the map bounds from it. setData runs
 * the steps in order, because each later step reads the value list that the first one fills.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class Readdxf:MonoBehaviour
{
		private List<string> dxfValues  = new List<string>();
		public List<List<Vector3>> polyVector = new List<List<Vector3>>();
		public  List<Vector3> pointVector  = new List<Vector3>();

		public float min_h;
		public float max_h;
		public float min_w;
		public float max_w;
		public int width;
		public int height;


	
		public void setData(int no){
				TextAsset textObj = Resources.Load("Map/sample"+no ) as TextAsset;
		
				dxfConvtoList (textObj.text);
				createObj ();
				loadmapsize ();
		}

		/// <summary>
		/// Loads the values of the DXF file's code/value pairs into a list.
		/// </summary>
		void dxfConvtoList(string st){

				
				StringReader reader  = new StringReader (st);
				while (reader.Peek () > -1) {
						reader.ReadLine ();  

						// The code line of each pair is read and dropped, so every list entry is
						// one value line, in file order.
						dxfValues.Add (reader.ReadLine ());
				}
		}

		void loadmapsize(){
				min_w = float.Parse (dxfValues [3]);
				min_h = float.Parse (dxfValues [4]);
				max_w = float.Parse (dxfValues [6]);
				max_h = float.Parse (dxfValues [7]);
				// Sizes are truncated to whole units: min_w 0 and max_w 250.7 give width 250.
				width = (int)(max_w -  min_w);
				height = (int)(max_h -  min_h);
		}

		void createObj(){
				
		for (int i=0;i< dxfValues.Count;i++) {
						
						string val = dxfValues[i];
						if(val == "POLYLINE"){
								polyVector.Add (new List<Vector3>());
								while(dxfValues[++i] != "VERTEX"){}
								while(dxfValues[i] == "VERTEX"){
										// With VERTEX at index v, i becomes v + 4 and x and y are
										// read from v + 2 and v + 3. The loop repeats while entry
										// v + 4 is another VERTEX.
										i+=4;
										polyVector[polyVector.Count-1]. Add (new Vector3 (float.Parse(dxfValues[i-2]),float.Parse(dxfValues[i-1]),0.0f));
								}
						}
						if(val == "POINT"){
						
								i+=4;
								pointVector. Add (new Vector3 (float.Parse(dxfValues[i-2]),float.Parse(dxfValues[i-1]),0.0f));
						}		
				}
		}

}
