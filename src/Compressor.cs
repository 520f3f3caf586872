/*
 * Brotli-compresses and decompresses byte arrays for the save file; any failure quits the
 * application through SaveManager.SetSaveDataCode with a code naming the failed step.
 */
using System.IO;
using System.IO.Compression;

public static class Compressor
{
	public static byte[] Compress(byte[] raw)
	{
		byte[] return_value = null;
		using (MemoryStream memory = new MemoryStream())
		{
			try
			{
				BrotliStream writer = new BrotliStream(memory, CompressionMode.Compress);
				try
				{
					writer.Write(raw, 0, raw.Length);
				}
				catch (System.Exception)
				{
					//データの圧縮(暗号化)に失敗した場合はコードを48に設定
					SaveManager.SetSaveDataCode(48);
				}
				finally
				{
					// Disposing the Brotli stream writes its final block into memory, so ToArray
					// must come after it; after a write failure the partial output is still
					// returned.
					writer?.Dispose();
					return_value = memory.ToArray();
				}
			}
			catch (System.Exception)
			{
				//圧縮ストリームの生成に失敗した場合はコードを49に設定
				SaveManager.SetSaveDataCode(49);
			}
		}
		return (return_value);
	}

	public static byte[] DeCompress(byte[] compressedData)
	{
		byte[] return_value = null;
		using (MemoryStream memory = new MemoryStream(compressedData))
		{
			try
			{
				MemoryStream plainStream = new MemoryStream();
				try
				{
					BrotliStream reader = new BrotliStream(memory, CompressionMode.Decompress);
					try
					{
						reader.CopyTo(plainStream);
					}
					catch (System.Exception)
					{
						//圧縮データを解凍(暗号化)できない場合はコードを64に設定
						SaveManager.SetSaveDataCode(64);
					}
					finally
					{
						reader?.Dispose();
						// Whatever was decoded before an error is returned, and plainStream is
						// disposed only after ToArray has copied it.
						return_value = plainStream.ToArray();
					}
				}
				catch (System.Exception)
				{
					//データの解凍(解読)ストリームの生成に失敗した場合は、コードを65に設定
					SaveManager.SetSaveDataCode(65);
				}
				finally
				{
					plainStream?.Dispose();
				}
			}
			catch (System.Exception)
			{
				//解凍先ストリームの生成に失敗した場合は、コードを66に設定
				SaveManager.SetSaveDataCode(66);
			}
		}
		return (return_value);
	}
}
