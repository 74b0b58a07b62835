/*
 * Turns tilt and touch into two input values, moves the character across the terrain with them,
 * and drives its running and face animations. GetPlayerInput writes inputHorizontal and
 * inputVertical, other code such as the tutorial may overwrite them, and Move turns them into a
 * step bounded by the map size. The static instance is set in Start.
 */
using UnityEngine;
using System.Collections;
using System;

public class unityPlayerMove : MonoBehaviour
{
		public AnimationClip[] animations;
		private float Screenwidth = Screen.width;  // 画面幅
		private float Screenheight = Screen.height; // 画面高さ

		private Animator anim; //表情変化用
		private float current;
		public bool isKeepFace = false;
		public float delayWeight = 3.0f; //スピード調整用係数

		public float inputHorizontal = 0;
		public float inputVertical = 0;
		private Animator animator;
		public static unityPlayerMove instance;
		private bool isTurn = false;
		private Rigidbody charaRigidbody;
		private Vector3 nextPos;
		private float moveSpeed = 0.15f;
		private Vector3 charaForward = new Vector3();
		private Vector3 moveForward = new Vector3();
		/// <summary>
		/// Drops the y part of the facing so movement stays on the ground plane.
		/// </summary>
		private static Vector3 subForwardVector = new Vector3(1, 0, 1);

		// Use this for initialization
		void Start ()
		{
			anim = GetComponent<Animator> ();
			instance = GetComponent<unityPlayerMove> ();
			animator = GetComponent<Animator> ();
			Invoke ("Move", 0.05f);
			charaRigidbody = GetComponent<Rigidbody> ();
		}

		public void GetPlayerInput ()
		{
				
				inputHorizontal = Input.GetAxisRaw ("Horizontal");
				inputVertical = Input.GetAxisRaw ("Vertical");

				Vector3 acce = Input_Acceration.instance.accerlate ();
		        // Tilt is measured from the saved baseline and clamped to 0 to 1, so tilting back
		        // past the baseline gives no reverse.
		        acce.y -= UserData.sensor_y_Default_inclination ;
		        if (acce.y >= 1.0F)
		        {
		            acce.y = 1.0F;
		        }
		        if (acce.y <= 0.0f)
		        {
		            acce.y = 0.0f;
		        }

		        // Sideways tilt is capped at twice the forward tilt: with y 0.15, an x of 0.5
		        // becomes 0.3. When y is 0 no cap applies.
		        if (acce.y > 0)
		        {
		            if (acce.x > acce.y * 2 && acce.x >= 0)
		            {
		                acce.x = acce.y * 2;
		            }
		            if (-acce.x > acce.y * 2 && acce.x <= 0)
		            {
		                acce.x = -acce.y * 2;
		            }
		        }
		        else
		        {}

				inputHorizontal = acce.x * UserData.sensor_x_sensibility;
				// Forward tilt is tripled before the clamp, so at sensitivity 1 a tilt of 0.15
				// gives 0.45 and about 0.34 or more gives the full 1.
				inputVertical = acce.y * 3 * UserData.sensor_y_sensibility;

				if (inputVertical >= 1.0F) {
						inputVertical = 1.0F;
				}
		        if (inputVertical <= 0.0f)
		        {
		            inputVertical = 0.0f;
		        }
		        
		        // Sideways tilt with no forward tilt becomes a turn on the spot: horizontal 0.5
		        // becomes 0.02 and vertical becomes 0.01, so vertical is not zero. Sideways tilt
		        // of 0.1 or less is dropped.
		        if (inputHorizontal != 0 && inputVertical == 0){

		            if(Mathf.Abs(inputHorizontal) > 0.1f)
		            {
		                inputHorizontal *= 0.04f;
		                inputVertical = 0.01f;
		            }else{
		                inputHorizontal = 0;
		            }        
		        }

				TouchInfo touchInfo = TapTrigger.GetTouch ();
		
				// While a touch is held, y from 0.1 to 0.7 sets forward input, which reaches 1 at
				// y 0.2 (y 0.15 gives 0.5). The outer 30% at each side steers, capped at 0.3
				// scaled by forward input: x 0.1 at full forward gives max(-0.3, -0.4) = -0.3.
				// Touches at y 0.7 or above change nothing.
				if (touchInfo == TouchInfo.Moved || touchInfo == TouchInfo.Stationary) {
						Vector3 pos = TapTrigger.GetTouchPosition ();
						float x = pos.x / Screen.width;
						float y = pos.y / Screen.height;

						if (y > 0.1f && y < 0.7f) {
								inputVertical = Mathf.Min (1.0F, (y - 0.1f) * 10);
						}
						if (x < 0.3f && y<0.7f) {
								inputHorizontal = Mathf.Max (-0.3F * Mathf.Min (inputVertical * 3, 1f), (x - 0.3f) * 2);
						}
						if (x > 0.7f && y<0.7f) {
								
								inputHorizontal = Mathf.Min (0.3f * Mathf.Min (inputVertical * 3, 1f), (x - 0.7f) * 2);
						}
				}
		
				// This is applied after every clamp, so forward input ends between 0 and 1.3, the
				// range that isPlayerStop and isPlayerSlowMove test.
				inputVertical *= 1.3f;
		}

		public void Move (float mapwidth, float mapheight)
		{ 	      

		        //ターン中はコントローラ無効にする
		        if (inputVertical != 0 || Mathf.Abs (inputHorizontal) != 1) {
		                isTurn = false;
		        }

		        if (isTurn) {
		                inputHorizontal = 0;
		        }

		        // A full sideways input with no forward input acts on one call only. While it is
		        // held, later calls zero the horizontal input, and any other input clears the
		        // flag.
		        if (inputVertical == 0 && Mathf.Abs (inputHorizontal) == 1) {
		                isTurn = true;
		        }

		        if (inputVertical < 0) {
		                inputVertical = 0;
		        }

				charaForward = GetplayerForVector();
				moveForward = charaForward * inputVertical + transform.right * inputHorizontal * 0.1f;
				// GameMgr sets the speed from a base of 0.15 and a point 1.5 units ahead along the
				// ground facing.
				moveSpeed = GameMgr.instance.calcMoveSpeed(0.15f, transform.position + charaForward * 1.5f, transform.position);

		        nextPos = transform.position + moveForward * moveSpeed;
		        // The step is taken only if it stays within 0 to mapwidth - 2 in x and 0 to
		        // mapheight - 2 in z. Otherwise the character stays put, but the facing and
		        // animation below still update.
		        if (nextPos.x >= 0 && nextPos.x < mapwidth - 2 && nextPos.z >= 0 && nextPos.z < mapheight - 2) {
		                transform.position += moveForward * moveSpeed;
		                transform.position = new Vector3(transform.position.x, Terrain.activeTerrain.SampleHeight(transform.position), transform.position.z);
		                transform.rotation = new Quaternion(0, transform.rotation.y, 0, transform.rotation.w); //傾き防止
		                UserData._RuntotalDistance +=  moveForward.magnitude * moveSpeed;
		        }

		        //移動中は向きを補正する
				if (moveForward != Vector3.zero) {
		                transform.rotation = Quaternion.LookRotation (moveForward);

		                animator.SetBool ("isRunning", true);
		        } else {
		                animator.SetBool ("isRunning", false);
		        }

				//横移動中は移動方向に向かせる
				if (inputHorizontal > 0) {
					transform.rotation = Quaternion.LookRotation(moveForward);
        		}


				// Clears the physics velocity on every call, so only the scripted step moves the
				// character.
				charaRigidbody.velocity = Vector3.zero;
		}

		public void StopRunningAnim(){
				animator.SetBool("isRunning",false);
		}
		public void stopInput(){
				inputHorizontal = 0;
				inputVertical = 0;
		}

		public void Playerlaugh ()
		{
	
				// Smiles now and returns to the default face 2 seconds later through DelayMethod.
				ChangeFaceStandard ("smile2@sd_generic",0.05f);
				
				StartCoroutine (DelayMethod (2, delegate() {
				ChangeFaceStandard ("default@sd_generic",0.05f );
				}));
		}

		public void FinishGame ()
		{

				ChangeFace ("smile2@sd_generic");
				animator.SetBool ("isPleasuring", true);
				animator.SetBool ("isRunning", false);
		}

		public void returnMenue ()
		{
				transform.rotation = Quaternion.Euler (0, 45, 0);
				transform.position =new Vector3 (5.0F, 0.0F, 5.0F);
				ChangeFace ("default@sd_generic");
				animator.SetBool ("isPleasuring", false);
		}

		public Vector3 GetplayerForVector ()
		{
		        // A forward of (0, 0.6, 0.8) becomes (0, 0, 0.8) and then (0, 0, 1).
		        return Vector3.Scale(transform.forward, subForwardVector).normalized;
		}
		public Quaternion GetPlayerQuaterion()
		{
				return transform.rotation;
		}
		public Vector3 GetPlayerPosVector()
		{
				return transform.position;
		}
		public void leftTurn()
		{
				transform.Rotate(0, -90, 0);
		}
		public void rightTurn()
		{
				transform.Rotate(0, 90, 0);
		}

		void OnCollisionEnter (Collision collision)
		{ //ぶつかった瞬間
				
				string name = collision.gameObject.name;

				if (name == "Enemy") {
						Debug.Log ("OnCollisionEnter(Player)");
				}
		}
	
		IEnumerator DelayMethod (float waitTime, Action action)
		{ 
		        yield return new WaitForSeconds (waitTime); 
		        action (); 
		}
		public void OnCallChangeFace (string str)
		{
		}
	    public bool isPlayerStop()
	    {
	        return inputVertical <= 0;
	    }
	    public bool isPlayerSlowMove()
	    {
	        return inputVertical <= 0.6;
	    }
		/// ここからが基本処理
		private void ChangeFaceStandard (string str,float fadetime)
		{  //Fadetime:0-1
				
				isKeepFace = true;
				current = 1;
				// Blends to the named face state and gives layer 1 full weight; ChangeFace does
				// the same with a transition of 1 instead of the value passed here.
				anim.CrossFade ( str, fadetime );
				anim.SetLayerWeight (1, 1);

				
		}
		private void ChangeFace (string str)
		{
				
				isKeepFace = true;
				current = 1;
				anim.CrossFade ( str, 1 );
				anim.SetLayerWeight (1, 1);
				
				
		}
}
