/*
 * Floats a damage number upward: it holds still for 0.75 s, then rises faster and faster, scaled
 * by screen height and a random factor from 0.5 to 3.5. After 4 s it hides itself and its parent,
 * then resets for reuse.
 */
using UnityEngine;

public class DamageNumEmitter : MonoBehaviour {
	[HideInInspector]public float PosY;
	float Timer;
	float MoveSpeed=0.3f;
	float MoveAccelerator= 0.1f;
	float RandSpeed;
	GameObject ParentBase;
	// Use this for initialization
	void Start () {
		RandmizeSpeed();
		ParentBase = transform.parent.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(Timer>0.75f){
			MoveSpeed += Time.deltaTime * MoveAccelerator*(Screen.height*0.01f);
			PosY += RandSpeed*MoveSpeed;
			transform.position = new Vector2(transform.position.x,PosY);
		}
		Timer += Time.deltaTime;
		if(Timer > 4.0f){
			gameObject.SetActive(false);
			ParentBase.SetActive(false);
			Timer =0;
			MoveSpeed = 0.3f;
			PosY = 0;
			RandmizeSpeed();
		}
	}

	void RandmizeSpeed(){
		RandSpeed = Random.Range(0.5f,3.5f);
	}
}
