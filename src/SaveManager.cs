/*
 * Keeps one persistent save manager and the static SaveData behind it. Awake decrypts,
 * decompresses and parses the save file, then rewrites it, or writes defaults when no file exists.
 * Game code changes fields through the typed Get and Set methods and calls SaveDataWrite to store
 * them. An empty or foreign save file quits the application with an exit code.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json;

public class SaveManager : MonoBehaviour
{
    //アイテム名のenum
    public enum Item
    {
        APP_NAME,  //アプリ名
        RULE,  //ルール確認済みフラグ

        EASY_SCORE,  //イージーのハイスコア
        NORMAL_SCORE,  //ノーマルのハイスコア
        HARD_SCORE  //ハードのハイスコア
    }

	//定数宣言
	static readonly string saveFileName = "save.dat";  //保存ファイル名
	/// <summary>
	/// Must equal SaveData's default appName; a loaded file with any other name quits with code 2.
	/// </summary>
	static readonly string saveName = "multipleballroll";  //照合用のアプリ名

	static SaveData save;  //セーブデータ構造体の宣言
	/// <summary>
	/// Becomes true only after a successful load or default write; SaveDataWrite does nothing until
	/// then.
	/// </summary>
	static bool saveDataLoaded = false;

    // ゲーム開始時に実行
    void Awake()
    {
		//シーン中のオブジェクト数を取得(なぜか、シーンが変わってもDontDestroyOnLoadが機能しないため)
        var objCount = FindObjectsByType<SaveManager>(FindObjectsSortMode.None).Length;
        //シーンの開始時
        if (objCount == 1)
        {
			//DontDestroyOnLoadを設定
            DontDestroyOnLoad(gameObject);
        }
        //SaveManagerの二重設定を防止
        else if (objCount > 1)
        {
			//オブジェクトを削除
            Destroy(gameObject);
        }

		//Jsonの読み込み領域を取得
		save = new SaveData();

    	//保存ファイルが既にある場合
    	if(File.Exists(saveFileName))
		{
			//保存ファイルを読み込む
			SaveDataLoad();
    		//保存ファイルにデータを書き込む
    		SaveDataWrite();
		}
		//保存ファイルがまだない場合
		else
		{
    		//保存ファイルにデフォルト値を書く
    		SaveDataDefaultWrite();
		}
    }

	//保存ファイルからデータを読み出す関数
	static void SaveDataLoad()
	{
		byte[] encryptedBytes = null;

		using (FileStream reader = File.OpenRead(saveFileName))
		{
			encryptedBytes = new byte[reader.Length];
			reader.Read(encryptedBytes, 0, encryptedBytes.Length);
		}

		// Reverses the write path: Cryptor.Decrypt first, then Brotli decompression, then UTF-8
		// text.
		string jsonString = System.Text.Encoding.UTF8.GetString(Compressor.DeCompress(Cryptor.Decrypt(encryptedBytes)));

		//改造されたデータかどうか判別する
		if (jsonString == "")
		{
			//saveDataの中身が空であればコードは1
			SetSaveDataCode(1);
			return;
		}

		//Json形式のデータを構造体に格納
    	save = JsonConvert.DeserializeObject<SaveData>(jsonString);

		//アプリ名を照合して、その結果に基づいて処理を続行するかクラッシュさせる
		if(save.appName == saveName)
		{
			//saveDataLoadedをtrueに設定し、保存ファイルを読み込んだことを知らせる
			saveDataLoaded = true;
		}
		//そうでなければ
		else
		{
			//コードを2に設定
			SetSaveDataCode(2);
		}
	}

	//保存ファイルにデフォルト値を書く関数
	static void SaveDataDefaultWrite()
	{
		//Json形式で出力
		var jsonString = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(save));
		// Serializes the freshly created SaveData, so the file holds its defaults, such as 2000,
		// 4000 and 6000 for the high scores.
		jsonString = Cryptor.Encrypt(Compressor.Compress(jsonString));

		//指定ディレクトリに保存する
		using (FileStream writer = File.Create(saveFileName))
		{
			writer.Write(jsonString, 0, jsonString.Length);
		}

		//saveDataLoadedをtrueに設定し、保存ファイルを書き込んだことを知らせる
		saveDataLoaded = true;
	}

	//保存ファイルにデータを書き込む関数(デフォルト値も可)
	public static void SaveDataWrite()
	{
		//saveDataLoadedから、保存ファイルが存在していることを確認
		if (saveDataLoaded)
		{
			//Json形式で出力
			var jsonString = System.Text.Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(save));
			// Uses the same JSON, compress and encrypt pipeline as the default write, and
			// File.Create then replaces any existing file with the whole save.
			jsonString = Cryptor.Encrypt(Compressor.Compress(jsonString));

			//指定ディレクトリに保存する
			using (FileStream writer = File.Create(saveFileName))
			{
				writer.Write(jsonString, 0, jsonString.Length);
			}
		}
	}

	//アイテムの保存関数
	public static void SetInteger(Item item, int value)
	{
		GetSetValues(item, value, true);
	}

	public static void SetString(Item item, string value)
	{
		GetSetValues(item, value, true);
	}

	public static void SetDouble(Item item, double value)
	{
		GetSetValues(item, value, true);
	}

	//アイテムの呼び出し関数
	public static int GetInteger(Item item)
	{
		// The cast needs the item's own type: RULE and the scores use the integer accessors,
		// APP_NAME the string ones.
		return (int)GetSetValues(item, null, false);
	}

	public static string GetString(Item item)
	{
		return (string)GetSetValues(item, null, false);
	}

	public static double GetDouble(Item item)
	{
		return (double)GetSetValues(item, null, false);
	}

	//アイテムの保存と呼び出しをまとめた関数
	static object GetSetValues(Item item, object value, bool set)
	{
		// One switch serves both directions: with set true it stores value into the field,
		// otherwise it overwrites value with the field's content.
		switch (item)
		{
			case Item.APP_NAME:
				if (set) save.appName = (string)value;			else value = save.appName;
				break;
			case Item.RULE:
				if (set) save.rule = (int)value;						else value = save.rule;
				break;
			case Item.EASY_SCORE:
				if (set) save.easyScore = (int)value;				else value = save.easyScore;
				break;
			case Item.NORMAL_SCORE:
				if (set) save.normalScore = (int)value;			else value = save.normalScore;
				break;
			case Item.HARD_SCORE:
				if (set) save.hardScore = (int)value;			else value = save.hardScore;
				break;
		}
		return (set ? null : value);  //set=trueの場合は保存(戻り値:なし) ,set=falseの場合に呼び出し(戻り値:呼び出した値)
	}

	//保存ファイルの読み取り確認をして、その結果に基づいてクラッシュする
	public static void SetSaveDataCode(short code)
	{
		// Application.Quit ends the player with this exit code; every load and compression failure
		// path goes through here.
		Application.Quit(code);
	}
}
