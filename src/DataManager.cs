/*
 * Holds the save state in memory and keeps it in two binary files under
 * Application.persistentDataPath. ExtensionData.bin holds the version, AggressorProgression and
 * the GetOpeList/EXPList pairs. SaveData.bin holds the five teams, progress and settings. Awake
 * runs GameSetup, which checks which files exist and then loads, migrates or creates them. Menus
 * change the public fields and call DataSave, which rewrites both files in full. The load methods
 * read fields in exactly the order DataSave writes them, so any layout change must be made on both
 * sides.
 */
using UnityEngine;
using System.IO;

public class DataManager : MonoBehaviour {

	[HideInInspector]
	public string filePath;

	public int SelectTeam;
	public int AllProgression;

	public float CurrentVersion;
	public int AggressorProgression;
	public int[] GetOpeList;

	[HideInInspector]
	public int[] EXPList;

	public int[] Team0 = new int[5];
	public int[] Team1 = new int[5];
	public int[] Team2 = new int[5];
	public int[] Team3 = new int[5];
	public int[] Team4 = new int[5];

	public bool UseBGM = true;
	public bool UseSE = true;
	
	public float GameSpeed = 1.0f;

	public int[] DefaultTeam = new int[5];

	private OperatorManager OM;

	private bool FindBase;
	private bool FindExtension;

	void Awake () {
		GameSetup ();
	}

	/// <summary>
	/// Both Find flags must be set before any load, because BaseDataLoad uses them to spot the
	/// older single-file format. When only ExtensionData.bin exists, no branch runs and the
	/// inspector values stay as they are.
	/// </summary>
	public void GameSetup () {

		//シーンをまたぐことを禁じる
		DontDestroyOnLoad (this);
		
		//保存先を指定（Mac/Windows対応
		filePath = Application.persistentDataPath;
		
		//配列をかく
		EXPList = new int[GetOpeList.Length];

		//セーブデータがあるか探索する
		if (File.Exists (filePath + "/ExtensionData.bin")) {
			//データを見つけた時
			FindExtension = true;
		}

		if (File.Exists (filePath + "/SaveData.bin")) {
			//データを見つけた時
			FindBase = true;
		}

		//拡張データがないが旧データだけある場合は作り直す
		if (!FindExtension && FindBase) {

			//これまでのデータの復元
			BaseDataLoad ();

			//新しい形式で保存し直す
			DataSave();

			//セーブデータがない場合はスタートしてセーブ
		}else if (!FindExtension && !FindBase) {

			//データがなければ新規スタートでセーブ
			DataSave();

		}else if (FindExtension && FindBase) {
			//データがあれば読み込む
			ExtensionDataLoad ();
			BaseDataLoad();
		}

	}

	public void DataSave () {

		//保存済みのファイルが存在する場合削除する
		if (File.Exists (filePath + "/ExtensionData.bin")) {
			File.Delete(filePath + "/ExtensionData.bin");
		}

		//新規でファイルをつくる
		FileStream ExtensionData = new FileStream (filePath + "/ExtensionData.bin", FileMode.Create, FileAccess.Write);
		
		//書き出し
		BinaryWriter writer = new BinaryWriter (ExtensionData);
		
		//数字を書き出す
		writer.Write ((double)CurrentVersion);
		writer.Write (AggressorProgression);
		// One GetOpeList/EXPList pair per operator, interleaved. The loader reads up to
		// GetOpeList.Length pairs, so an older file with fewer pairs still loads.
		for (int i = 0;i < GetOpeList.Length;i++) {
			writer.Write (GetOpeList[i]);
			writer.Write (EXPList[i]);
		}

		//バイナリを閉じる
		writer.Close ();	

		//保存済みのファイルが存在する場合削除する
		if (File.Exists (filePath + "/SaveData.bin")) {
			File.Delete(filePath + "/SaveData.bin");
		}

		//新規でファイルをつくる
		FileStream SaveData = new FileStream (filePath + "/SaveData.bin", FileMode.Create, FileAccess.Write);

		//書き出し
		writer = new BinaryWriter (SaveData);
		
		//数字を書き出す
		for (int i = 0;i < 5;i++) {
			// Teams are written slot by slot rather than team by team: slot 0 of Team0 to Team4,
			// then slot 1, and so on, 25 ints in all. BaseDataLoad reads them back in the same
			// order.
			writer.Write (Team0[i]);
			writer.Write (Team1[i]);
			writer.Write (Team2[i]);
			writer.Write (Team3[i]);
			writer.Write (Team4[i]);
		}
		writer.Write (AllProgression);
		writer.Write (SelectTeam);
		writer.Write (UseBGM);
		writer.Write (UseSE);
		// GameSpeed and CurrentVersion are stored as doubles and cast back to float when read.
		writer.Write ((double)GameSpeed);

		//バイナリを閉じる
		writer.Close ();	
	}

	private void ExtensionDataLoad () {
		//データがあるか確認する
		if (File.Exists (filePath + "/ExtensionData.bin")) {
			
			//読み込みを開始する
			FileStream fileStream = new FileStream(filePath + "/ExtensionData.bin", FileMode.Open, FileAccess.Read);
			using BinaryReader reader = new BinaryReader (fileStream); 
			
			//読み込みに成功したら格納
			if (reader != null)
			{
				CurrentVersion = (float)reader.ReadDouble ();
				AggressorProgression = reader.ReadInt32 ();

				//数値を読み込む
				for (int i = 0;i < GetOpeList.Length && fileStream.Position < fileStream.Length;i++) {
					// The loop stops at GetOpeList.Length or at the end of the file, whichever
					// comes first. Entries past the file's last pair keep their current values.
					GetOpeList [i] = reader.ReadInt32 ();
					EXPList[i] = reader.ReadInt32();
				}

				//ファイルストリームを閉じる
				reader.Close ();
			}
		}
	}
		
	private void BaseDataLoad () {
		//データがあるか確認する
		if (File.Exists (filePath + "/SaveData.bin")) {
			
			//読み込みを開始する
			FileStream fileStream = new FileStream(filePath + "/SaveData.bin", FileMode.Open, FileAccess.Read);
			using BinaryReader reader = new BinaryReader (fileStream); 
			
			//読み込みに成功したら格納
			if (reader != null)
			{
				//旧セーブデータ
				if(!FindExtension && FindBase){
					// A legacy SaveData.bin starts with 30 GetOpeList/EXPList pairs ahead of the
					// team data, so this path needs GetOpeList and EXPList to hold at least 30
					// entries.
					for (int i = 0;i < 30;i++) {
						GetOpeList [i] = reader.ReadInt32 ();
						EXPList[i] = reader.ReadInt32();
					}
				}

				//数値を読み込む
				for (int i = 0;i < 5;i++) {
					Team0[i] = reader.ReadInt32();
					Team1[i] = reader.ReadInt32 ();
					Team2[i] = reader.ReadInt32 ();
					Team3[i] = reader.ReadInt32 ();
					Team4[i] = reader.ReadInt32 ();
				}
				AllProgression = reader.ReadInt32 ();
				SelectTeam = reader.ReadInt32 ();
				UseBGM = reader.ReadBoolean();
				UseSE = reader.ReadBoolean();
				GameSpeed = (float)reader.ReadDouble();

				//ファイルストリームを閉じる
				reader.Close ();
			}
		}
	}
}
