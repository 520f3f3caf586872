/// <summary>
/// Fields serialized to JSON: app-name check value, rules-seen flag, default high scores.
/// </summary>
public class SaveData
{
	public string appName = "multipleballroll";  //アプリ名

    public int rule; //既存は見れないようにしてある

    public int easyScore = 2000;  //イージーのハイスコア
    public int normalScore = 4000;  //ノーマルのハイスコア
    public int hardScore = 6000;  //ハードのハイスコア
}
