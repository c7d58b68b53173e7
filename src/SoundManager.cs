/*
 * Plays effects and background music according to DataManager's UseSE and UseBGM. Effects go
 * through a ring of 50 child AudioSources so several can overlap. Music uses this object's own
 * AudioSource, and SetBGM starts a fade that Update drives each frame.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public AudioClip[] BGMList;
	public AudioClip[] SEList;
	public DataManager DM;
	
	private int USENum;
	private AudioSource[] SESource = new AudioSource[50];
	private float CurrentVolume = 1.0f;
	private AudioSource MasterBGM;

	private int nextBGM;
	private bool Fading;
	private bool BGMChanged;

	void Awake () {
		MasterBGM = GetComponent<AudioSource> ();
	}

	void Start () {
		DM = GlobalManager.Singleton.Data;
		
		// The SE pool is built only when DataManager is found, and PlaySE indexes into that pool.
		if (DM != null) {
			SetAudio ();
		}
	}
	
	// Update is called once per frame
	void Update () {
		BGMChangeFade ();
	}
	
	private void SetAudio () {
		//SE用のオーディオソースを生成する
		for (int i = 0; i < SESource.Length; i++) {
			GameObject SEObject = new GameObject ("SEObject" + i);
			SEObject.transform.parent = gameObject.transform;
			SEObject.AddComponent<AudioSource> ();
			SESource [i] = SEObject.GetComponent<AudioSource> ();
			SESource [i].playOnAwake = false;
			// 256 is the lowest priority on Unity's 0 to 256 scale.
			SESource [i].priority = 256;
			SESource [i].loop = false;
		}
	}
	
	public void PlaySE (int SENum,float Pitch = 1) {

		if(!DM.UseSE){
			return;
		}

		SetSE (SENum, Pitch);
		SESource [USENum].Play ();
		CountSE ();
	}

	//遅延実行
	public void PlayDelaySE (int SENum,float Pitch,float DelayTime) {
		
		if(!DM.UseSE){
			return;
		}

		SetSE (SENum, Pitch);
		SESource [USENum].PlayDelayed (DelayTime);
		CountSE ();
	}
	
	private void SetSE (int SENum,float Pitch) {
		SESource[USENum].clip = SEList [SENum];
		SESource [USENum].pitch = Pitch;
	}
	
	private void CountSE () {
		//SE取得番号がSEグループの総数になった場合は0に戻す
		if (SESource.Length - 1 <= USENum) {
			USENum = 0;
		} else {
			USENum++;
		}
	}
	
	public void SetBGM (int BGMNum) {
		if (DM == null) {
			return;
		}
		nextBGM = BGMNum;
		if (DM.UseBGM) {
			BGMChanged = false;
			Fading = true;
		} else {
			// With music off, the new clip is only stored. A later PlayBGM starts it.
			MasterBGM.clip = BGMList [nextBGM];
			
		}
	}
	
	private void BGMChangeFade () {
		
		//フェードしてなければ処理しない
		if (!Fading) {
			return;
		}
		
		//旋律変更前の動き
		if (!BGMChanged) {
			// Volume falls and then rises at 1 per second, so a full change takes about two
			// seconds.
			CurrentVolume -= 1 * Time.deltaTime;
			//音量が０になったならBGMを入れ替える
			if (CurrentVolume <= 0) {
				BGMChanged = true;
				MasterBGM.clip = BGMList [nextBGM];
				if (DM.UseBGM) {
					PlayBGM ();
				}
			}
		}
		
		
		//旋律変更後の動き
		if (BGMChanged) {
			CurrentVolume += 1 * Time.deltaTime;
			if (CurrentVolume >= 1) {
				Fading = false;
			}
		}
		
		//音量を設定
		MasterBGM.volume = CurrentVolume;
	}
	
	public void PlayBGM () {
		if (MasterBGM.isPlaying) {
			return;
		}

		if (MasterBGM) {
			MasterBGM.Play ();
		}
	}

	public void StopBGM () {
		MasterBGM.Stop ();
	}
}
