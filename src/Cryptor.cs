/*
 * AES-encrypts and decrypts byte arrays for the save file with the fixed key and IV held here; any
 * failure quits the application through SaveManager.SetSaveDataCode with a code naming the failed
 * step, and the method then returns null.
 */
using System.Security.Cryptography;

public static class Cryptor
{
	//暗号化キー(256ビット)
	static readonly byte[] key = {
		0x6d, 0x62, 0x72, 0x2d, 0x73, 0x61, 0x76, 0x65, 0x2d, 0x6b, 0x65, 0x79, 0x2d, 0x30, 0x31, 0x21,
		0x4a, 0x91, 0x07, 0xc3, 0x5e, 0x28, 0xb6, 0x1f, 0xd4, 0x83, 0x6a, 0x39, 0xf0, 0x12, 0xae, 0x75
	};
	//初期化ベクトル(128ビット)
	static readonly byte[] iv = {
		0x2c, 0xe8, 0x51, 0x9b, 0x03, 0x7d, 0xc6, 0x44, 0xa9, 0x16, 0x5f, 0xe2, 0x38, 0x8b, 0xd0, 0x67
	};

	public static byte[] Encrypt(byte[] raw)
	{
		byte[] return_value = null;
		try
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform encryptor = aes.CreateEncryptor(key, iv))
			{
				return_value = encryptor.TransformFinalBlock(raw, 0, raw.Length);
			}
		}
		catch (System.Exception)
		{
			//データの暗号化に失敗した場合はコードを16に設定
			SaveManager.SetSaveDataCode(16);
		}
		return (return_value);
	}

	public static byte[] Decrypt(byte[] encryptedData)
	{
		byte[] return_value = null;
		try
		{
			// An empty array decrypts to an empty array, so an empty save file reaches
			// SaveManager's own check.
			using (Aes aes = Aes.Create())
			using (ICryptoTransform decryptor = aes.CreateDecryptor(key, iv))
			{
				return_value = decryptor.TransformFinalBlock(encryptedData, 0, encryptedData.Length);
			}
		}
		catch (System.Exception)
		{
			//保存データを復号できない(保存データではない)場合はコードを32に設定
			SaveManager.SetSaveDataCode(32);
		}
		return (return_value);
	}
}
