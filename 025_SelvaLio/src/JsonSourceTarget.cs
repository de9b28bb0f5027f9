/*
 * Reads the file a subclass names, XORs its bytes back into UTF-8 JSON through Utils, and
 * deserializes it with JsonUtility. Load awaits GetJsonString, which fills the _jsonString field;
 * a missing file or empty text yields a default T.
 */
using System.IO;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;

namespace SelvaLio
{
  public abstract class JsonSourceTarget<T> where T : new()
  {
    private static readonly byte[] _xorKey = Encoding.UTF8.GetBytes("XOR_KEY_PLACEHOLDER");

    private string _jsonString = "";

    public abstract string TargetPath { get; }

    public async Task<T> Load()
    {
      await GetJsonString();

      return !string.IsNullOrEmpty(_jsonString) ? JsonUtility.FromJson<T>(_jsonString) : new T();
    }

    private async Task GetJsonString()
    {
      // Reset first so a missing file leaves no text from an earlier load.
      _jsonString = "";
      if (File.Exists(TargetPath))
      {
        byte[] contentBytes = await ReadBytesAsync(TargetPath);
        _jsonString = Utils.GetStringFromByteArray(ref contentBytes, _xorKey);
      }
    }

    private async Task<byte[]> ReadBytesAsync(string filePath)
    {
      using FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read);

      byte[] result = new byte[stream.Length];
      await stream.ReadAsync(result, 0, (int)stream.Length);
      stream.Close();

      return result;
    }
  }
}
