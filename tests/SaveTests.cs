// The save file: its byte pipeline, first and later starts, and the quit codes of bad saves.
using System.IO;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

// ゲームは静的な状態を持ち、save.dat を今のフォルダに書くので、テストは 1 つずつ走らせる
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveTests
{
	internal static void WriteSave(SaveData data)
	{
		// The file is built as JSON, then UTF-8 bytes, then compressed, then encrypted. ReadSave
		// undoes the same steps in reverse order.
		File.WriteAllBytes("save.dat", Cryptor.Encrypt(Compressor.Compress(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)))));
	}

	internal static SaveData ReadSave()
	{
		return JsonConvert.DeserializeObject<SaveData>(Encoding.UTF8.GetString(Compressor.DeCompress(Cryptor.Decrypt(File.ReadAllBytes("save.dat")))));
	}

	[Fact]
	public void SaveBytesComeBackThroughCompressorAndCryptor()
	{
		Engine.Reset();
		byte[] raw = Encoding.UTF8.GetBytes("{\"appName\":\"multipleballroll\",\"rule\":1}");
		Assert.Equal(raw, Compressor.DeCompress(Cryptor.Decrypt(Cryptor.Encrypt(Compressor.Compress(raw)))));
		// No exit code shows that none of the four steps reported a failure.
		Assert.Null(Application.exitCode);
	}

	[Fact]
	public void BytesThatAreNotASaveQuitWithTheFailedStepsCode()
	{
		Engine.Reset();
		Assert.Null(Cryptor.Decrypt(Encoding.ASCII.GetBytes("not a save file")));
		Assert.Equal(32, Application.exitCode);
		// The engine is reset between the two checks because Application.Quit keeps the first
		// code. Without the reset, the second check would still see 32.
		Engine.Reset();
		Compressor.DeCompress(Encoding.ASCII.GetBytes("not brotli data at all"));
		Assert.Equal(64, Application.exitCode);
	}

	[Fact]
	public void FirstStartWritesDefaultsAndALaterStartLoadsTheSave()
	{
		// Deleting the file makes the game write the default high scores, which are then read back
		// from disk.
		File.Delete("save.dat");
		string screen = Host.Start();
		Assert.Contains("easy_hiscore: 2000", screen);
		Assert.Contains("normal_hiscore: 4000", screen);
		Assert.Contains("hard_hiscore: 6000", screen);
		Assert.Equal(6000, ReadSave().hardScore);

		WriteSave(new SaveData { easyScore = 12345 });
		Assert.Contains("easy_hiscore: 12345", Host.Start());
		Assert.Null(Application.exitCode);
		Assert.Equal(12345, ReadSave().easyScore);
	}

	[Fact]
	public void BadSaveFilesQuitWithTheirCodes()
	{
		// An empty file decrypts to empty bytes, and SaveManager's own check quits with 1. Each
		// Host.Start resets the exit code, so every case reports only its own code.
		File.WriteAllBytes("save.dat", new byte[0]);
		Host.Start();
		Assert.Equal(1, Application.exitCode);

		// A save that is readable but has another appName quits with 2.
		WriteSave(new SaveData { appName = "anotherapp" });
		Host.Start();
		Assert.Equal(2, Application.exitCode);

		// Plain text cannot be decrypted, so the decrypt step quits with 32.
		File.WriteAllText("save.dat", "not a save file");
		Host.Start();
		Assert.Equal(32, Application.exitCode);
	}
}
