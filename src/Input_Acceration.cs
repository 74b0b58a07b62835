/*
 * Returns the device accelerometer reading through a static instance that Start assigns.
 */
using UnityEngine;

public class Input_Acceration : MonoBehaviour {


		public static Input_Acceration instance;

		// Use this for initialization
		void Start () {
				instance = GetComponent<Input_Acceration>();
		}
	
		public Vector3 accerlate()
		{
				return Input.acceleration;
		}
	 
}
